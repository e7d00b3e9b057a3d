/*
 * Runs the time-travel reset: a popup lists the time stones the player will earn, then a timed
 * sequence wipes progress and grants them. BtnClicked opens the popup only past stage 100, and
 * only while neither an equipment change nor a fairy reward is flagged through the subscribed
 * events. Opening the popup pauses the game and computes addedTimestone. GoBtn then schedules
 * ResetData, which in turn schedules DataDelete, AddTimeStone and ShowNews with increasing delays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeTravel : MonoBehaviour
{

    public Text Bonus1;
    public Text Bonus2;
    public Text Bonus3;
    public Text Bonus4;
    public Text Bonus5;
    public Text Total;

    public Text TimetravelTitle;
    public Text TimeTravelExplain;
    public Text TimeTravelExplainGoBtnText;
    public Text TImeTravelExplainStopBtnText;

    public Text TimetravelTitleBtn;
    public Text TimeTravelExplainBtn;
    public Text TimeTravelGoBtn;
    public GameObject TimeTravelUI;

    /// <summary>
    /// Computed in Settting when the popup opens and reused by ResetData, AddTimeStone and
    /// ShowNews, so the amount granted matches the total shown.
    /// </summary>
    int addedTimestone;
    /// <summary>
    /// Both flags are cleared on enable and on disable, so a true value left from before cannot
    /// block the button.
    /// </summary>
    bool NowGetFairyCoin = false;
    bool NowEquipChange = false;

    public GameObject Cover;

    // Use this for initialization
    void Start()
    {
        SetBtnText();
        // Subscribed once in Start and removed in OnDestroy, so the labels follow language changes
        // even while this object is disabled.
        LanguageSelect.languageChangeEvent += SetBtnText;

    }

    void OnDestroy()
    {
        LanguageSelect.languageChangeEvent -= SetBtnText;
    }


    void SetBtnText()
    {
        Debug.Log("setBtnText");
        TimetravelTitleBtn.text = TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelTitle);
        TimeTravelExplainBtn.text = TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelExplain);
        TimeTravelGoBtn.text = TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelYes);
        TimeTravelExplainGoBtnText.text = TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelYes);
        TImeTravelExplainStopBtnText.text = LocalizedString.val(LocalizedString.TextKey.No);

    }

    void OnEnable()
    {
        NowGetFairyCoin = false;
        NowEquipChange = false;
        FariyRewardControl.getFairyGoldEvent += getFairyGold;
        EquipUpgradeCell.equipChangeEvent += equipChangeMotion;
    }

    void OnDisable()
    {
        NowGetFairyCoin = false;
        NowEquipChange = false;
        FariyRewardControl.getFairyGoldEvent -= getFairyGold;
        EquipUpgradeCell.equipChangeEvent -= equipChangeMotion;
    }

    void getFairyGold(bool get)
    {
        NowGetFairyCoin = get;
    }

    void equipChangeMotion(bool change)
    {
        NowEquipChange = change;
    }


    public void BtnClicked()
    {
        int stage = GameData.CurrentStage;
        // At stage 100 or below, only an info popup appears. Above that, a running equipment
        // change or fairy reward makes the press do nothing.
        if (stage > 100)
        {
            if (!NowEquipChange)
            {
                if (!NowGetFairyCoin)
                {
                    ShowUIView(true);
                }
            }
        }
        else
        {
            PopUpControl.Show(TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelTitle), TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravel), LocalizedString.val(LocalizedString.TextKey.OK));

        }
    }

    void ShowUIView(bool show)
    {
        Vector3 targetScale = Vector3.zero;
        iTween.EaseType easeType = iTween.EaseType.linear;

        // timeScale is set back to 1 before branching, so closing resumes the game. This also lets
        // the Invoke delays from CancelBtn and GoBtn run, since they count scaled time.
        Time.timeScale = 1;

        if (show)
        {
            TimeTravelUI.SetActive(true);
            Settting();
            targetScale = Vector3.one;
            easeType = iTween.EaseType.easeOutBack;
            // Opening pauses the game, and the tween uses ignoretimescale so it still animates.
            Time.timeScale = 0;
        }
        iTween.Stop(TimeTravelUI);
        iTween.ScaleTo(TimeTravelUI, iTween.Hash(
            "scale", targetScale
            , "time", .3f
            , "easetype", easeType
            , "ignoretimescale", true));
    }


    void Settting()
    {
        TimetravelTitle.text = TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelTitle);
        TimeTravelExplain.text = TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelShow);
        // Every multiplier grows by 0.001 per stage past 100. At stage 200 the weight is 0.1, so
        // equipment index 4 gives (int)(4 * 5.1) = 20 and the stage term gives 200 * 0.6 = 120.
        float StageWeight = (GameData.CurrentStage - 100) * 0.001f;

        int equipBonus = (int)((int)EquipData.Instance.getCurrentEquip()
                               * (5 + StageWeight)); // 장비레벨 * 5
        int stageBonus = (int)(GameData.CurrentStage * (0.5f + StageWeight));    //현재 스테이지 * 0.5

        // Each term is truncated on its own before the sum, so low levels can add 0.
        int heroBonus = (int)(GameData.HeroHpLv * (0.1f + StageWeight)) + (int)(GameData.HeroAttackLV * (0.1f + StageWeight)); //영웅레벨 *0.1
        int bagBonus = (int)(ItemData.Instance.currentBagLv() * (0.1f + StageWeight)); //가방레벨 * 0.1
        int fairyBonus = (int)(FairyAttackData.FairyAttackLv * (0.1f + StageWeight));	// 요정공격레벨 * 0.1
        addedTimestone = equipBonus + stageBonus + heroBonus + bagBonus + fairyBonus;
        Bonus1.text = string.Format(TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelStage), stageBonus); ;
        Bonus2.text = string.Format(TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelEquip), equipBonus);
        Bonus3.text = string.Format(TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelHeroLV), heroBonus);
        Bonus4.text = string.Format(TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelFairy), fairyBonus);
        Bonus5.text = string.Format(TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelBag), bagBonus);
        Total.text = string.Format(TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimeTravelTotal), addedTimestone);
    }

    public void CancelBtn()
    {
        ShowUIView(false);
        // Waits for the 0.3-second shrink to finish before the UI object is turned off.
        Invoke("DeactiveTimeTravelUI", .3f);
    }

    public void GoBtn()
    {
        // Stays true until AddTimeStone runs, which covers the whole reset.
        TimeStoneData.NowTimeTrevelEvent = true;
        ShowUIView(false);
        // The cover stays up until ResetData runs, after the popup has finished shrinking.
        Cover.SetActive(true);
        Invoke("ResetData", .3f);
    }

    void DeactiveTimeTravelUI()
    {
        TimeTravelUI.SetActive(false);
    }

    void ResetData()
    {
        Cover.SetActive(false);
        TimeTravelUI.SetActive(false);

        // The later delays count from here: DataDelete at 1 second, AddTimeStone at 2 seconds so
        // the stones come after the wipe, and ShowNews, which also saves to the server, at 5
        // seconds.
        TimeStoneData.TimeTravelTime++;
        BSAnalytics.TimeTrevel(addedTimestone);
        Invoke("ShowNews", 5);
        StageControl.TimeTravel();
        Invoke("DataDelete", 1f);
        Invoke("AddTimeStone", 2f);

    }

    void AddTimeStone()
    {
        // This runs after DataDelete, and DataDelete's loop skips sort index 0.
        ItemData.Instance.addItem(addedTimestone, ItemData.ItemSort.TimeStone.ToString());
        TimeStoneData.NowTimeTrevelEvent = false;
    }

    void ShowNews()
    {
        string news = string.Format(TimestoneText.GetTimestoneText(TimestoneText.TimestoneTextSort.TimetravelReward), addedTimestone.ToString());
        CommunicationControl.ShowNews(news);
        BackupData.SavedataToBSServer();
    }

    void DataDelete()
    {
        ItemThrowPool.ItemReset();
        EquipData.EquipDataReset();
        GameData.GameDataReset();
        // StageControl.TimeTravel runs a second time here, after the data resets; ResetData
        // already called it once.
        StageControl.TimeTravel();


        int max = Enum.GetNames(typeof(ItemData.ItemSort)).Length;
        for (int i = 1; i < max; i++)   //타임스톤은 아이템순서에서 첫번째
        {
            ItemData.ItemSort sort = (ItemData.ItemSort)i;
            // For each sort from index 1 onward, the amount removed is 1000 more than the count
            // held.
            int count = ItemData.Instance.getOwnedItemCount(sort.ToString()) + 1000;
            ItemData.Instance.addItem(-count, sort.ToString());
        }
        // Gold is likewise reduced by a million more than the amount held.
        long goldCount = ItemData.CurrentGold + 1000000;
        ItemData.ReduceGold(goldCount);
        // The bag level returns to 1 and item lock states return to their defaults.
        ItemData.Instance.SetBagLv(1);
        ItemData.SetItemLockedDefaluts();
    }

}
