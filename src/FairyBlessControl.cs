/*
 * Runs the bless countdown. The remaining seconds come from GameData.BlessRemainTime, drop by one
 * each second, are written back on every tick and are shown as mm:ss on a label supplied through
 * SetText. Setting nowCooltime raises FairyBlessStart when true and FairyBlessEnd when false, so
 * other code learns when the bless begins and when it runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FairyBlessControl : MonoBehaviour
{
    public static event FairyBlessEvent FairyBlessStart;
    public static event FairyBlessEvent FairyBlessEnd;

    bool _nowCooltime;

    int displayRestSec;
    int roundedRestSeconds;
    int displaySeconds;
    int displayMinutes;

    int restSec;
    private float startTime;

    private Text SubTextLabel;

    public static FairyBlessControl current;

    /// <summary>
    /// Fires its event on every assignment, even when the value is unchanged; a true value also
    /// restarts startTime.
    /// </summary>
    bool nowCooltime
    {
        get
        {
            return _nowCooltime;
        }
        set
        {
            _nowCooltime = value;
            if (_nowCooltime == true)
            {
                startTime = Time.time;
                if (FairyBlessStart != null)
                {
                    FairyBlessStart();
                }
            }
            else
            {
                if (FairyBlessEnd != null)
                {
                    FairyBlessEnd();
                }
            }
        }
    }

    void Awake()
    {
        current = this;
    }

    // Use this for initialization
    void Start()
    {
        displayRestSec = GameData.BlessRemainTime;
        if (displayRestSec > 0)
        {
            nowCooltime = true;
            ShowRestSec();
            StartCoroutine(CoolTimeStart());
        }
    }


    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator CoolTimeStart()
    {
        // Writing the value back each second lets the remaining time survive a restart, because
        // Start resumes from it.
        while (displayRestSec > 0)
        {
            yield return new WaitForSeconds(1);
            displayRestSec--;
            GameData.BlessRemainTime = displayRestSec;
            ShowRestSec();
        }

        if (displayRestSec < 1)
        {
            nowCooltime = false;
        }
    }

    void ShowRestSec()
    {
        // Example: 125 seconds gives 2 minutes and 5 seconds, shown as 02:05.
        roundedRestSeconds = Mathf.CeilToInt(displayRestSec);
        displaySeconds = roundedRestSeconds % 60;
        displayMinutes = roundedRestSeconds / 60;
        if (SubTextLabel != null)
        {
            SubTextLabel.text = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
        }
    }

    public void SetText(Text Label)
    {
        SubTextLabel = Label;
    }

    /// <summary>
    /// Reads the remaining time from GameData, not the argument; callers must store it there first.
    /// A second call while running stops the running countdown and starts it again.
    /// </summary>
    public void setTime(int sec)
    {
        nowCooltime = true;
        displayRestSec = GameData.BlessRemainTime;
        ShowRestSec();
        // Stops every coroutine on this component; with a stored time of 0, the new loop ends at
        // once and FairyBlessEnd follows the start event.
        StopAllCoroutines();
        StartCoroutine(CoolTimeStart());
        restSec = sec;
    }

    public delegate void FairyBlessEvent();
}
