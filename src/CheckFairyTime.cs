/*
 * Works out the gold earned while the game was away, using server time. After login it requests
 * the current time, converts it to seconds and compares it with the timestamp kept in SaveData. A
 * gap of more than an hour shows a collect button with the offline amount; otherwise a coroutine
 * keeps moving the saved timestamp forward. The GetFairyGold flag decides whether the running
 * clock, pause and quit may overwrite that saved timestamp, and collecting the reward turns it
 * back on.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CheckFairyTime : WebAccess
{
    static readonly string timeStamp_key = "timeStamp";
    static readonly string savedTimeStamp_key = "savedTimeStamp";
    static readonly string checkTimeUrl = "gettime";

    long timeStampTemp;
    bool nowTimerOn;
    bool GetFairyGold;

    public Transform AddedFairyGold;
    public Transform OriginalFairyGold;

    public UnityEngine.UI.Text AddedFairyAmountText;

    Vector3 bounceScale = new Vector3(1.2f, 1.2f, 1.2f);

    // Use this for initialization
    void Start()
    {
        BackupData.loginCompleteEvent += getTimeStampEvent;
    }

    public static long savedTimeStamp
    {
        get
        {
            long value = 0;
            // A missing entry reads as 0, which GetTimeStampEnd treats as no earlier visit.
            if (SaveData.data[timeStamp_key][savedTimeStamp_key] != null)
            {
                value = Convert.ToInt64(SaveData.data[timeStamp_key][savedTimeStamp_key].Value);
            }
            return value;
        }
        set
        {
            SaveData.data[timeStamp_key][savedTimeStamp_key] = value.ToString();
        }
    }

    void GetCurrentTimeStamp()
    {
        RequestEnd = new WebDataDelegate(GetTimeStampEnd);
        response = GET(checkTimeUrl);

    }

    void GetTimeStampEnd()
    {
        Debug.Log("savedTimeStamp : " + savedTimeStamp);
        // The server value is divided by 1000 so that the gap below is in seconds, matching the
        // 3600 and seven-day limits.
        long timestamp = Convert.ToInt64(response.text) / 1000;
        Debug.Log("timestamp : " + timestamp);
        timeStampTemp = timestamp;
        if (savedTimeStamp > 0)
        {
            long delTime = timestamp - savedTimeStamp;

            if (delTime > 3600)
            {
                AddedFairyGold.gameObject.SetActive(true);
                
                int fairyCount = GameData.FairyCount;
                long basicAmount = fairyCount * UpgradeData.FairyRewardGoldBaseAmount * GameData.FairyRewardLv;

                int sevenDays = 7 * 24 * 60 * 60;

                if (delTime > sevenDays)
                {
                    delTime = sevenDays;
                }

                // The gap is capped at seven days, then paid per whole 10 seconds with integer
                // division: a basicAmount of 6 and a gap of 7205 s give 6 * 720 = 4320.
                addedAmount = basicAmount * (delTime / 10);
                SetData();
                // Freezes the saved timestamp, so the offline amount stays tied to the old time
                // until the button is pressed.
                GetFairyGold = false;
            }
            else
            {
                AddedFairyGold.gameObject.SetActive(false);
                setTimestamp();
                GetFairyGold = true;
            }
        }
        else
        {
            GetFairyGold = true;
            setTimestamp();
        }
    }

    void setTimestamp()
    {
        // nowTimerOn is never cleared, so later calls reuse the single running clock.
        if (!nowTimerOn)
        {
            nowTimerOn = true;
            StartCoroutine(TimeGoOn());
        }
    }

    IEnumerator TimeGoOn()
    {
        while (true)
        {
            // Advances the local copy of server time by the same 5 seconds it waits, so no further
            // request is needed.
            timeStampTemp += 5;            

            if (GetFairyGold)
            {
                savedTimeStamp = timeStampTemp;
            }

            yield return new WaitForSeconds(5);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.Log("pause checkTime");
            if (GetFairyGold)
            {
                savedTimeStamp = timeStampTemp;
            }
        }
        else
        {
            Debug.Log("get reward");
            GetCurrentTimeStamp();
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("quit checkTime");
        // Keeps the old timestamp while offline gold is still uncollected, as on pause.
        if (GetFairyGold)
        {
            savedTimeStamp = timeStampTemp;
        }
    }

    void getTimeStampEvent()
    {
        // Unsubscribes at once, so only the first login completion fetches the time; later fetches
        // come through OnApplicationPause on resume.
        BackupData.loginCompleteEvent -= getTimeStampEvent;
        GetCurrentTimeStamp();
    }

    void SetData()
    {
        BounceBtn();
        AddedFairyAmountText.text = string.Format("{0:#,##0}", addedAmount);
    }

    void BounceBtn()
    {
        AddedFairyGold.DOScale(bounceScale, 0.3f).SetLoops(-1, LoopType.Yoyo);
    }

    long addedAmount;
    public void AddedFariyGoldGetBtnClicked()
    {
        SoundControl.GetFairyCoin();
        OriginalFairyGold.DOScale(bounceScale, 0.3f).SetLoops(2, LoopType.Yoyo);
        GameData.FairyRewardAmount += addedAmount;
        AddedFairyGold.gameObject.SetActive(false);

        GetFairyGold = true;
        setTimestamp();
    }
}
