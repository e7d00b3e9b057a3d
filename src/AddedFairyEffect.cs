using UnityEngine;

public class AddedFairyEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Hides this object after the given delay in seconds.
    /// </summary>
    public void Deactive(float time)
    {
        Invoke("deactive", time);
    }

    void deactive()
    {
        gameObject.SetActive(false);
    }
}
