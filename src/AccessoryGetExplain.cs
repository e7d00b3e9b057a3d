/*
 * Confirms a box purchase. ShowAndSetExplainView takes the box sort, derives the unit cost,
 * currency and box grade, and shows a text with the total cost and count. The plus and minus
 * buttons, which also repeat while held, change the count between 1 and 10 within the player's
 * balance. OK rechecks the balance, closes the view and, once the internet check succeeds, makes
 * one accessory per count before deducting the total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AccessoryGetExplain : MonoBehaviour {

    public GameObject ExplainView;
    public Text ExplainText;


    public Text CancelBtnText;
    public Text OKBtnText;

	/// <summary>
	/// Set to 1 by AccessoryGetBtn before each show; MakeAccessoryAction counts it down to 0.
	/// </summary>
	[HideInInspector] public int getCount = 1;
    /// <summary>
    /// Upper bound for getCount in PlusBtn.
    /// </summary>
    int maxVal = 10;
    [HideInInspector] public int BasicAmount;
    /// <summary>
    /// BasicAmount times getCount, updated by SetExplainText and read by OKBtnClicked.
    /// </summary>
    int actucalCost = 0;

    public AccessoryGetBtn.BtnSort btnSort;

    public static AccessoryGetExplain current;

    bool FairyStoneUse = false;
    bool isHighBox = false;

    private void Awake()
    {
        current = this;
    }

    void Start () {
        OKBtnText.text = LocalizedString.val(LocalizedString.TextKey.OK);
        CancelBtnText.text = LocalizedString.val(LocalizedString.TextKey.Close);
        DOTween.Init();
        LanguageSelect.languageChangeEvent += LanguageChange;
	}

    void OnDestroy()
    {
        LanguageSelect.languageChangeEvent -= LanguageChange;
    }

    void LanguageChange()
    {
        OKBtnText.text = LocalizedString.val(LocalizedString.TextKey.OK);
        CancelBtnText.text = LocalizedString.val(LocalizedString.TextKey.Close);
    }

    public void ShowAndSetExplainView(AccessoryGetBtn.BtnSort sort)
    {
        btnSort = sort;
        SetExplainText();
        ShowExplainView();
    }

    void ShowExplainView()
    {
        ExplainView.SetActive(true);
        ExplainView.transform.DOScale(1, 0.3f).SetEase(Ease.OutCubic);
    }

    public void CloseExplainView()
    {
        ExplainView.transform.DOScale(0, 0.2f).SetEase(Ease.OutCubic).OnComplete(DeactiveExplainView);
    }

    void DeactiveExplainView()
    {
        ExplainView.SetActive(false);
    }

    public void CancelBtn()
    {
        CloseExplainView();
    }


    void SetExplainText()
    {

        string getFairyExplain = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.getFairyExplain);
        string getTimeExplain = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.getTimeExplain);
        string getExplain = string.Empty;


        switch (btnSort)
        {
            case AccessoryGetBtn.BtnSort.LowFairyStone:
                BasicAmount = AccessoryControl.LowFairyAmount;
                FairyStoneUse = true;
                isHighBox = false;
                getExplain = getFairyExplain;
                break;

            case AccessoryGetBtn.BtnSort.LowTimeStone:
                BasicAmount = AccessoryControl.LowTimeAmount;
                getExplain = getTimeExplain;
                FairyStoneUse = false;
                isHighBox = false;
                break;


            case AccessoryGetBtn.BtnSort.HighFairyStone:
                BasicAmount = AccessoryControl.HighFairyAmount;
                getExplain = getFairyExplain;
                FairyStoneUse = true;
                isHighBox = true;
                break;

            case AccessoryGetBtn.BtnSort.HighTimeStone:
                BasicAmount = AccessoryControl.HighTimeAmount;
                getExplain = getTimeExplain;
                FairyStoneUse = false;
                isHighBox = true;
                break;
        }

        // Example: a unit cost of 100 and a count of 3 give 300, passed with the count as format
        // arguments 0 and 1.
        actucalCost = BasicAmount * getCount;
        ExplainText.text = string.Format(getExplain, actucalCost, getCount);
    }

    public void PlusBtn()
    {
        int originTotalAmount = 0;
        if(FairyStoneUse)
        {
            originTotalAmount = ItemData.CurrentFairyStone;
           
        }
        else
        {
            originTotalAmount = ItemData.TimeStoneAmount;
        }

        int checkCost = BasicAmount * (getCount + 1);
        // As OKBtnClicked accepts: with 300 stones and a unit cost of 100, the count reaches 3.
        if(originTotalAmount >= checkCost )
        {
            if(getCount < maxVal)
            {
                getCount += 1;
                SetExplainText();
            }
        }
    }

    /// <summary>
    /// The count never drops below 1.
    /// </summary>
    public void MinusBtn()
    {
        if (getCount > 1)
        {
            getCount -= 1;
            actucalCost = BasicAmount * getCount;
            SetExplainText();
        }
    }

    int plusHold = 0;
    /// <summary>
    /// InvokeRepeating finds PlusBtn by name: it first fires 0.2 s after the press, then every 0.1
    /// s until PlusBtnUp cancels it.
    /// </summary>
    public void PlusBtnHold()
    {
        InvokeRepeating("PlusBtn", 0.2f, 0.1f);
        plusHold++;

    }

    public void MinusBtnHold()
    {

        InvokeRepeating("MinusBtn", 0.2f, 0.1f);
    }

    public void PlusBtnUp()
    {
        CancelInvoke("PlusBtn");
    }

    public void MinusBtnUp()
    {
        CancelInvoke("MinusBtn");
    }


    public void OKBtnClicked()
    {
        int totalAmount = 0;
        if (FairyStoneUse)
        {
            totalAmount = ItemData.CurrentFairyStone;

        }
        else
        {
            totalAmount = ItemData.TimeStoneAmount;
        }

        CloseExplainView();

        // The balance is rechecked against the total, and stones are deducted only in the
        // callback, after every accessory has been made.
        if (totalAmount >= actucalCost)
        {
            CheckWebConnection.current.CheckInternet(() =>
            {
                AccessoryViewController.current.SetAmountText();
                AccessorySaveData.ChangeAllIsNewData();
                AccessoryControl.current.tempACData = null;

                StartCoroutine(MakeAccessoryAction(()=> 
                {
                    if (FairyStoneUse)
                    {
                        ItemData.ReduceFairyStone(actucalCost);
                    }
                    else
                    {
                        ItemData.ReduceTimeStone(actucalCost);
                    }
                }));
            }, null);
        }
        else
        {
            string NeedMoreStoneMessage = string.Empty;
            if (FairyStoneUse)
            {
                NeedMoreStoneMessage = LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone);
            }
            else
            {
                NeedMoreStoneMessage = LocalizedString.val(LocalizedString.TextKey.NotEnoughTimeStone);
            }

            PopUpControl.Show(string.Empty, NeedMoreStoneMessage, LocalizedString.val(LocalizedString.TextKey.OK));
        }

    }

    /// <summary>
    /// All boxes are opened in the same frame. The callback, the deduction and the file backup run
    /// before the single 0.05 s wait.
    /// </summary>
    IEnumerator MakeAccessoryAction(System.Action callBack)
    {
        while (getCount > 0)
        {
            if (isHighBox)
            {
                AccessoryControl.current.GetHighAccessory();
            }
            else
            {
                AccessoryControl.current.GetLowAccessory();
            }
            getCount--;
        }

        // The loop leaves getCount at 0, so the next purchase relies on AccessoryGetBtn resetting
        // it to 1.
        if (getCount == 0)
        {
            Debug.Log("all accessory get");
            if (callBack != null)
                callBack();
            CheckWebConnection.current.CheckFileAndBackUpFile();
        }
        yield return new WaitForSeconds(0.05f);
    }





}
