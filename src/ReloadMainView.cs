/*
 * Starts the slave's move animation and immediately loads the MainView scene.
 */
using UnityEngine;

public class ReloadMainView : MonoBehaviour {

	public Animator SlaveAnim;

	void Start() {
		SlaveAnim.SetFloat("Move", 1.5f);
		Application.LoadLevel("MainView");
	}

	void Update() {
	
	}

}
