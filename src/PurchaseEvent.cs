/*
 * Shows a popup for special offers in two modes: a purchase mode with Cancel and Purchase buttons
 * that runs a caller's action, and an advertise mode with only OK. From stage 10 on, Start may
 * offer the fairy stone double event. The persisted flags fairystoneDoubleEventGo,
 * addedBossticketGo and FairyStoneDoubleSend gate the offers and stop the double event from
 * returning once fairyDoubleEventFired has marked it sent. Hiding shrinks the popup before
 * switching it off.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class PurchaseEvent : MonoBehaviour
{

    public static readonly string fairystoneDoubleEventGo_key = "fairystoneDoubleEventGo";
    public static readonly string addedBossticketGo_key = "addedBossticketGo";
    static readonly string EventData_key = "EventData";
    static readonly string FairyStoneDoubleSend_key = "FairyStoneDoubleSend";

    public Transform PurchaseBtn;
    public Transform EventView;
    public Transform EventObject;
    public GameObject OKBtn;
    public GameObject CancelBtn;

    public Text TitleText;
    public Text Context;
    public Text CancelBtnText;
    public Text PurchaseBtnText;
    public Text OKBtnText;

    private Action PurchaseBtnAction;

    public enum EventSort
    {
        fairystoneDouble,
        addedBossticket
    }

    public static PurchaseEvent current;

    void Awake()
    {
        current = this;        
    }


    void Start()
    {
        SetStaticText();

        // Re-applies button labels whenever the language changes; removed again in OnDestroy.
        LanguageSelect.languageChangeEvent += SetStaticText;

        // The language listener is attached before this early return, so labels still update below
        // stage 10.
        if (GameData.CurrentStage < 10)
        {
            return;
        }

        if (FairyStoneDoubleSend == false)
        {
            if (ChanceCalculate.Chance(40f))
            {
                // Cleared whenever the chance passes, even when no time travel time is left and
                // nothing is shown.
                addedBossticketGo = false;
                if (TimeStoneData.TimeTravelTime > 0)
                {
                    // ShowEvent still checks the flags, which is why addedBossticketGo is cleared
                    // just above.
                    ShowEvent(EventSort.fairystoneDouble);
                }
            }
        }
    }

    void OnDestroy()
    {
        LanguageSelect.languageChangeEvent -= SetStaticText;
    }

    void SetStaticText()
    {
        CancelBtnText.text = LocalizedString.val(LocalizedString.TextKey.No);
        PurchaseBtnText.text = LocalizedString.val(LocalizedString.TextKey.Purchase);
        OKBtnText.text = LocalizedString.val(LocalizedString.TextKey.OK);
    }

    public static bool fairystoneDoubleEventGo
    {
        get
        {
            // Kept in PlayerPrefsX, separate from the SaveData entry behind FairyStoneDoubleSend.
            bool value = PlayerPrefsX.GetBool(fairystoneDoubleEventGo_key);

            return value;
        }
        set
        {
            PlayerPrefsX.SetBool(fairystoneDoubleEventGo_key, value);
        }
    }

    public static bool addedBossticketGo
    {
        get
        {            
            bool value = PlayerPrefsX.GetBool(addedBossticketGo_key);

            return value;
        }
        set
        {
            PlayerPrefsX.SetBool(addedBossticketGo_key, value);
        }
    }

    /// <summary>
    /// Both kinds need addedBossticketGo and FairyStoneDoubleSend to be false, so once the boss
    /// ticket offer is shown neither appears again until addedBossticketGo is cleared, as Start
    /// does before its offer; fairystoneDoubleEventGo is only set here, never checked.
    /// </summary>
    public void ShowEvent(EventSort sort)
    {
        if (sort == EventSort.fairystoneDouble)
        {
            if (FairyStoneDoubleSend == false)
            {
                if (addedBossticketGo == false)
                {
                    string title = LocalizedString.val(LocalizedString.TextKey.DoubleChanceTitle);
                    string context = LocalizedString.val(LocalizedString.TextKey.DoubleChanceContext);
                    AdvertiseEventViewShow(title, context);
                    fairystoneDoubleEventGo = true;
                }
            }
        }
        if (sort == EventSort.addedBossticket)
        {            
            if (addedBossticketGo == false)
            {
                if (FairyStoneDoubleSend == false)
                {
                    string title = LocalizedString.val(LocalizedString.TextKey.PurchaseEventTitle);
                    string context = LocalizedString.val(LocalizedString.TextKey.PurchaseEventContext);
                    AdvertiseEventViewShow(title, context);
                    addedBossticketGo = true;
                }
            }            
        }

    }

    public void fairyDoubleEventFired()
    {
        // Acts only if the double offer was shown and not yet used, so repeat calls do nothing.
        if (fairystoneDoubleEventGo)
        {
            fairystoneDoubleEventGo = false;
            FairyPanelControl.current.SetScrollView();
            // Saved right away, so Start and ShowEvent never offer the double event again.
            FairyStoneDoubleSend = true;
        }
    }

    public static bool FairyStoneDoubleSend
    {
        get
        {
            bool value = false;
            // A missing entry reads as false; values are stored as bool text and read back with
            // AsBool.
            if (SaveData.data[EventData_key][FairyStoneDoubleSend_key] != null)
            {
                value = SaveData.data[EventData_key][FairyStoneDoubleSend_key].AsBool;
            }
            return value;
        }
        set
        {
            SaveData.data[EventData_key][FairyStoneDoubleSend_key] = value.ToString();
            SaveData.save();
        }
    }


    public void PuchaseEventViewShow(string title, string context, Action purchaseBtnAction)
    {
        // The action is kept for PurchaseBtnClicked and replaced by each call; a null action would
        // throw there.
        PurchaseBtnAction = purchaseBtnAction;
        EventView.gameObject.SetActive(true);
        OKBtn.SetActive(false);
        CancelBtn.SetActive(true);
        PurchaseBtn.gameObject.SetActive(true);
        SetViews(title, context);
    }

    public void AdvertiseEventViewShow(string title, string context)
    {
        EventView.gameObject.SetActive(true);
        OKBtn.SetActive(true);
        CancelBtn.SetActive(false);
        PurchaseBtn.gameObject.SetActive(false);
        SetViews(title, context);
    }

    void SetViews(string title, string context)
    {
        TitleText.text = title;
        Context.text = context;

        EventView.DOScale(1, 0.3f).SetEase(Ease.OutQuint);
        // Both pulses repeat without end (-1 loops), growing to 1.2 and back.
        PurchaseBtn.DOScale(1.2f, 0.3f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
        EventObject.DOScale(1.2f, 0.3f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
    }

    void EventViewHide()
    {
        // SetActive(false) waits for OnComplete, so the shrink is seen before the view is switched
        // off.
        EventView.DOScale(0f, 0.3f).SetEase(Ease.OutQuint).OnComplete(() => { EventView.gameObject.SetActive(false); });
    }

    public void CancelBtnClicked()
    {
        EventViewHide();
    }

    public void PurchaseBtnClicked()
    {
        // The caller's action runs before the popup starts hiding.
        PurchaseBtnAction();
        EventViewHide();
    }

    public void OKBtnClicked()
    {
        EventViewHide();
    }
}
