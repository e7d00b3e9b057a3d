/*
 * Static Log and Log2 setters write text into two labels on the most recently awakened instance,
 * and do nothing while no instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevLog : MonoBehaviour {

	public Text LogLabel;
	public Text LogLabel2;
	
	public static DevLog current;

	void Awake() {
		current = this;
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

	public static string Log
	{
		set
		{
			if(current != null)
			{
				current.LogLabel.text = value;
			}
		}
	}
	public static string Log2
	{
		set
		{
			if(current != null)
			{
				current.LogLabel2.text = value;
			}
		}
	}

}
