/*
 * Shows the logo scene. It picks the frame rate from a stored battery-mode flag, starts the slave
 * animation, and enables the logo animation after 3 seconds. GoNextView loads MainView only when
 * the level is fully streamed.
 */
using UnityEngine;

public class Logo : MonoBehaviour {

    public Animator SlaveAnim;
    public Animator LogoAnim;


    /// <summary>
    /// PlayerPrefsX stores the battery-mode flag under this key.
    /// </summary>
    private readonly string batteryMode_key = "BatterMode";
    public bool BatterMode
    {
        get
        {
            return PlayerPrefsX.GetBool(batteryMode_key);
                
        }
        set
        {
            PlayerPrefsX.SetBool(batteryMode_key, value);
        }

    }
	void Awake () {
        // Runs in Awake so the frame rate cap applies from the first frame: 30 in battery mode,
        // otherwise 50.
        if (BatterMode)
        {
            Application.targetFrameRate = 30;
        }
        else
        {
            Application.targetFrameRate = 50;
        }
	}
	

	void Start () {
        SlaveAnim.SetFloat("Move", 1.5f);
        Invoke("AnimStart", 3.0f);
	}

    private void Login()
    {
        NativeControl.GameCenterLogin();
    }

    private void AnimStart()
    {
        LogoAnim.enabled = true;
    }

    private void GoNextView()
    {
        // Nothing happens until streaming reports 1, so this must be called again later to load
        // the level.
        if (Application.GetStreamProgressForLevel("MainView") == 1.0f)
        {
            Application.LoadLevel("MainView");
        }
           
    }

    // Update is called once per frame
    void Update () {

    }
}
