/*
 * Shows a fairy with a speech balloon that bobs up and down and says one of six random lines. On
 * Catch it swaps in one of five screams and hides both objects one second later. Its static
 * members all go through current, which is set in Awake, so they need this component to have woken
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FariyEffectControl : MonoBehaviour
{
    public static FariyEffectControl current;

    public GameObject FairyImage;
    public GameObject TalkBallon;
    public Text FairyTalkLabel;

    float up;

    void Awake()
    {
        current = this;
    }

    public static bool fairyShow
    {
        get
        {
            bool value = false;
            // activeInHierarchy is also false when a parent is inactive, not only when FairyImage
            // itself is switched off.
            if (current.FairyImage.activeInHierarchy)
            {
                value = true;
            }
            return value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The target height is fixed once, 0.2 above the start, so the ping-pong move in FairyShow
        // swings toward that height and back.
        up = transform.position.y + 0.2f;
        FairyImage.SetActive(false);
        TalkBallon.SetActive(false);
    }

    public static void FairyShow()
    {
        current.FairyImage.SetActive(true);
        current.TalkBallon.SetActive(true);

        iTween.MoveTo(current.gameObject, iTween.Hash("y", current.up, "time", 2f, "easetype", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong));

        // Integer Random.Range excludes the upper bound, giving 0 to 5, one value per talk line.
        int talk = Random.Range(0, 6);

        string talkText = string.Empty;

        if (talk == 0)
        {
            talkText = FairyText.GetFairyText(FairyText.FairyTextSort.FairyTalk1);
        }

        if (talk == 1)
        {
            talkText = FairyText.GetFairyText(FairyText.FairyTextSort.FairyTalk2);
        }

        if (talk == 2)
        {
            talkText = FairyText.GetFairyText(FairyText.FairyTextSort.FairyTalk3);
        }

        if (talk == 3)
        {
            talkText = FairyText.GetFairyText(FairyText.FairyTextSort.FairyTalk4);
        }

        if (talk == 4)
        {
            talkText = FairyText.GetFairyText(FairyText.FairyTextSort.FairyTalk5);
        }

        if (talk == 5)
        {
            talkText = FairyText.GetFairyText(FairyText.FairyTextSort.FairyTalk6);
        }

        current.FairyTalkLabel.text = talkText;
    }

    public static void Catch()
    {
        // Gives 0 to 4, matching the five scream texts.
        int scream = Random.Range(0, 5);

        string screamText = string.Empty;

        if (scream == 0)
        {
            screamText = FairyText.GetFairyText(FairyText.FairyTextSort.Scream);
        }

        if (scream == 1)
        {
            screamText = FairyText.GetFairyText(FairyText.FairyTextSort.Scream2);
        }

        if (scream == 2)
        {
            screamText = FairyText.GetFairyText(FairyText.FairyTextSort.Scream3);
        }

        if (scream == 3)
        {
            screamText = FairyText.GetFairyText(FairyText.FairyTextSort.Scream4);
        }

        if (scream == 4)
        {
            screamText = FairyText.GetFairyText(FairyText.FairyTextSort.Scream5);
        }

        current.FairyTalkLabel.text = screamText;
        // Invoked by method name, so renaming Deactive silently stops the hide after one second.
        current.Invoke("Deactive", 1);
    }

    public void Deactive()
    {
        FairyImage.SetActive(false);
        TalkBallon.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
