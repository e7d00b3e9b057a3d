/*
 * Runs a rewarded-ad panel whose reward is fairy stones. On start it initializes Unity Ads,
 * restores the cooldown saved in GameData.AdCoolTime and fills the localized texts. A button press
 * shows an ad only outside cooldown. A finished ad, through Unity Ads or the ADCController
 * fallback, grants fairy stones, sets an 1800-second cooldown and schedules a server backup one
 * second later. The CountDown coroutine ticks once per second, writes the remaining seconds back
 * to GameData and shows them as mm:ss on the button until they reach zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ADControl : MonoBehaviour {
    /// <summary>
    /// True while a cooldown is running; BtnClicked ignores presses while it is set.
    /// </summary>
    bool nowCooltime = false;
    int displayRestSec;
    int roundedRestSeconds;
    int displaySeconds;
    int displayMinutes;
    int restSec;
    float startTime;

    public Text Title;
    public Text Explain;
    public Text BtnText;

    bool enableTestMode = false;

    const int itemAmount = 10;
    const int cooltimeSec = 1800; //30min

    public string reward_zoneId = "rewardedVideo";
    public string video_zoneId = "video";
    
    /// <summary>
    /// Set to the last instance that ran Awake, so other classes reach the panel through it.
    /// </summary>
    public static ADControl current;
    void Awake() { current = this; }

    private IEnumerator CountDownCourutine;
    void Start()
    {
        // Dev mode shortens the saved cooldown to 10 seconds, before findCoolTime reads it further
        // down in Start.
        if(GameControl.isDevMode)
        {
            GameData.AdCoolTime = 10;
        }

        string gameId = "UNITY_ADS_ANDROID_GAME_ID";
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            gameId = "UNITY_ADS_IOS_GAME_ID";
        }
        // Initialization is skipped, with a log message, when the ID is empty, when the platform
        // is unsupported, or when the SDK is already initialized.
        if (string.IsNullOrEmpty(gameId)) {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
        }
        else if (!Advertisement.isSupported) {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized) {
            Debug.Log("Unity Ads is already initialized.");
        }
        else {
            var modeName = enableTestMode ? "enabled" : "disabled";
            var message = string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, modeName);
            Debug.Log(message);
            Advertisement.Initialize(gameId, enableTestMode);
        }

        findCoolTime();

        Setting();
        // Subscribed here and removed in OnDestroy, so a destroyed panel no longer receives
        // language events.
        LanguageSelect.languageChangeEvent += LanguageChange;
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

    void LanguageChange()
    {
        Setting();
        // Rerunning findCoolTime relocalizes the button label when no cooldown is running; during
        // a cooldown it restarts the countdown from the saved value.
        findCoolTime();
    }

    /// <summary>
    /// Reads the saved cooldown. A positive value stops any running countdown and starts a fresh
    /// one, so only one CountDown runs at a time; zero or less shows the ad label instead.
    /// </summary>
    void findCoolTime()
    {
        restSec = GameData.AdCoolTime;
        if (restSec > 0)
        {
            nowCooltime = true;
            DevLog.Log2 = "countdown start";
            if (CountDownCourutine != null)
            {
                StopCoroutine(CountDownCourutine);
            }
            CountDownCourutine = CountDown();
            StartCoroutine(CountDownCourutine);
        }
        else
        {
            nowCooltime = false;
            BtnText.text = LocalizedString.val(LocalizedString.TextKey.AdShow);
        }
    }

    IEnumerator CountDown()
    {
        // Each pass shows restSec, then decrements it and saves it, so progress survives a restart
        // to within a second.
        while (true)
        {
            if (restSec > 0)
            {
                DevLog.Log2 = restSec.ToString();
                if (BtnText != null)
                {
                    // Example: restSec 125 shows 02:05, and 1800 shows 30:00.
                    roundedRestSeconds = Mathf.CeilToInt(restSec);
                    displaySeconds = roundedRestSeconds % 60;
                    displayMinutes = roundedRestSeconds / 60;

                    BtnText.text = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
                }
                restSec -= 1;
                GameData.AdCoolTime = restSec;
                
            }
            else
            {
                // At zero the cooldown is cleared in GameData, the button returns to the ad label
                // and the coroutine is stopped.
                restSec = 0;
                DevLog.Log2 = "countDownEnd";
                GameData.AdCoolTime = restSec;
                nowCooltime = false;
                BtnText.text = LocalizedString.val(LocalizedString.TextKey.AdShow);
                StopCoroutine(CountDownCourutine);
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
    void Setting()
    {
        Title.text = LocalizedString.val(LocalizedString.TextKey.AdTitle);
        Explain.text = LocalizedString.val(LocalizedString.TextKey.AdContext);
    }

    public void BtnClicked()
    {
        if (nowCooltime == false)
        {
            AdShow();
        }
    }
    void AdShow()
    {
        string myPlacementId = null;

        // The rewarded placement is preferred over the plain video placement. When neither is
        // ready, the ADCController fallback is used, and its failure callback shows a wait popup.
        if (Advertisement.IsReady(reward_zoneId))
        {
            myPlacementId = reward_zoneId;
        }
        else if (Advertisement.IsReady(video_zoneId))
        {
            myPlacementId = video_zoneId;
        }

        if (Advertisement.IsReady(myPlacementId))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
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
    /// Only a Finished result grants the reward; skipped and failed views are only logged.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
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
        // The full cooldown is saved first because findCoolTime reads it back; 10 fairy stones are
        // granted afterwards.
        GameData.AdCoolTime = cooltimeSec;
        nowCooltime = true;
        findCoolTime();
        addFariyStone();

    }
    void addFariyStone()
    {
        ItemData.AddFairyStone(itemAmount);
        // The server backup runs one second after the stones are added, through Invoke by method
        // name, so renaming backupData breaks it.
        Invoke("backupData", 1.0f);
    }
    void backupData()
    {
        BackupData.SavedataToBSServer();
    }
}
