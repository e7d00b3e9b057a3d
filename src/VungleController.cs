/*
 * Runs a second rewarded-ad panel whose reward is gold. Half a second after Start, PrepareAds
 * restores the cooldown saved in GameData.vungleAdCoolTime and computes the gold amount. A button
 * press outside cooldown shows a Unity Ads placement or the ADCController fallback; a completed
 * view grants the stored gold and sets an 1800-second cooldown. The countDownGoOn flag keeps at
 * most one CountDown coroutine running: findCoolTime starts one only when the flag is clear, and
 * CountDown and OnDisable clear it when they stop one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class VungleController : MonoBehaviour {

    bool nowCooltime = false;
    public static VungleController current;
    void Awake() { current = this; }

    void PrepareAds()
    {

        findCoolTime();
        getGoldAmount();

    }

    public Text TitleText;
    public Text ExplainText;
    public Text BtnText;

    int displayRestSec;
    int roundedRestSeconds;
    int displaySeconds;
    int displayMinutes;
    int restSec;
    float startTime;
     const int cooltimeSec = 1800; //30min

    int addedGoldAmount;

    public string reward_zoneId = "rewardedVideo";
    public string video_zoneId = "video";

	// Use this for initialization
	void Start () {
        // Dev mode shortens the saved cooldown to 10 seconds before PrepareAds reads it.
        if(GameControl.isDevMode)
        {
            GameData.vungleAdCoolTime = 10;
        }

        LanguageSelect.languageChangeEvent += LanguageChange;
        TextSetting();

        // PrepareAds is called by name after 0.5 seconds, so renaming it breaks the call.
        Invoke("PrepareAds",0.5f);
    }

    void OnDestroy()
    {
        LanguageSelect.languageChangeEvent -= LanguageChange;
    }

    /// <summary>
    /// A countdown stopped with the panel starts again from the saved cooldown when it shows.
    /// </summary>
    void OnEnable()
    {
        if (nowCooltime)
        {
            findCoolTime();
        }
    }

    /// <summary>
    /// Stops the countdown and clears the flag, so that OnEnable, through findCoolTime, can start a
    /// new one.
    /// </summary>
    void OnDisable()
    {
        if (countDownGoOn)
        {
            StopCoroutine(CountDownCourutine);
            countDownGoOn = false;
        }
    }

    void TextSetting()
    {
        TitleText.text = LocalizedString.val(LocalizedString.TextKey.VungleTitle);
    }

    private IEnumerator CountDownCourutine;
    bool countDownGoOn = false;

    /// <summary>
    /// restSec is always refreshed from GameData. A countdown that is already running is not
    /// restarted; it keeps ticking from the refreshed value.
    /// </summary>
    void findCoolTime()
    {
        restSec = GameData.vungleAdCoolTime;
        if (restSec > 0)
        {
            nowCooltime = true;
            if(countDownGoOn == false)
            {
                countDownGoOn = true;
                CountDownCourutine = CountDown();
                StartCoroutine(CountDownCourutine);
            }
            
        }
        else
        {
            nowCooltime = false;
            BtnText.text = LocalizedString.val(LocalizedString.TextKey.AdShow);
        }
    }

    IEnumerator CountDown()
    {
        
        while(true)
        {
            if(restSec > 0)
            {
                if (BtnText != null)
                {
                    roundedRestSeconds = Mathf.CeilToInt(restSec);
                    displaySeconds = roundedRestSeconds % 60;
                    displayMinutes = roundedRestSeconds / 60;

                    BtnText.text = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
                }
                restSec -= 1;
                GameData.vungleAdCoolTime = restSec;
            }
            else
            {
                restSec = 0;
                DevLog.Log2 = "countDownEnd";
                GameData.vungleAdCoolTime = restSec;
                nowCooltime = false;
                BtnText.text = LocalizedString.val(LocalizedString.TextKey.AdShow);

                countDownGoOn = false;
                StopCoroutine(CountDownCourutine);
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    void LanguageChange()
    {
        TextSetting();
        getGoldAmount();
        findCoolTime();
    }

    public void AdShowBtnClicked()
    {
        if (nowCooltime == false)
        {
            AdShow();
        }
    }

    public void getGoldAmount()
    {
        // Twenty percent of FairyCell.PurchaseGold, truncated: 12345 gives 2469, shown as "2,469".
        addedGoldAmount = (int)(FairyCell.PurchaseGold * 0.2f);
        ExplainText.text = string.Format("{0:#,##0}", addedGoldAmount) + " " + LocalizedString.val(LocalizedString.TextKey.GetGold);
    }

    void AdShow()
    {
        string myPlacementId = null;

        // The rewarded placement is tried first, then the plain video placement; if neither is
        // ready, the ADCController fallback is used.
        if (Advertisement.IsReady(reward_zoneId))
        {
            myPlacementId = reward_zoneId;
        }
        else if (Advertisement.IsReady(video_zoneId))
        {
            myPlacementId = video_zoneId;
        }
        Debug.Log("zone id : " + myPlacementId);
        if (Advertisement.IsReady(myPlacementId))
        {
            var options = new ShowOptions { resultCallback = HandleAdShowResult };
            Advertisement.Show(myPlacementId, options);
        }
        else
        {
            ADCController.current.ShowAd(
                //재화지급
                AdShowComplete,
                //광고 불러오기 실패
                () => { PopUpControl.Show(string.Empty, LocalizedString.val(LocalizedString.TextKey.AdShowWait), LocalizedString.val(LocalizedString.TextKey.OK)); }
            );
        }
    }

    /// <summary>
    /// Only Finished grants gold; skipped and failed views are only logged.
    /// </summary>
    void HandleAdShowResult(ShowResult result)
    {
        Debug.Log("result : " + result);
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded ");
                DevLog.Log2 = "Video completed. User rewarded ";
                AdShowComplete();

                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }
    void AdShowComplete()
    {
        // Saved before findCoolTime runs, because findCoolTime reads this value back into restSec
        // and then starts or continues the countdown.
        GameData.vungleAdCoolTime = cooltimeSec;
        restSec = cooltimeSec;
        nowCooltime = true;
        findCoolTime();

        // Grants the amount computed by getGoldAmount during preparation or at the last language
        // change, not a freshly computed value.
        ItemData.AddGold(addedGoldAmount);

    }
}
