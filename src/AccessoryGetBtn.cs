/*
 * Sets up one of four box purchase buttons from its inspector BtnSort. The box sprite, grade
 * label, stone icon and cost come from AccessoryControl, and the labels are refreshed on language
 * change. A click checks the accessory count and the player's balance for a single box, then hands
 * the sort to AccessoryGetExplain with a count of 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoryGetBtn : MonoBehaviour {

    public enum BtnSort { LowFairyStone, LowTimeStone, HighFairyStone, HighTimeStone }
    public BtnSort sort;

    public Image BoxImage;
    public Text GradeText;
    public Image StoneImg;
    public Text AmountText;

    public Sprite LowBox;
    public Sprite HighBox;
    public Sprite TimeStoneImg;
    public Sprite FairyStoneImg;

    /// <summary>
    /// Selects which balance BuyBtnClicked checks: fairy stones when true, time stones otherwise.
    /// </summary>
    bool isFariyStone = false;

    int Cost = 0;

	void Start () {
        SetBtnData();
        LanguageSelect.languageChangeEvent += SetBtnData;
	}

    void OnDestroy()
    {
        LanguageSelect.languageChangeEvent -= SetBtnData;
    }

    /// <summary>
    /// The four checks are mutually exclusive; a sort matching none leaves Cost and the flag
    /// unchanged and the amount text still shows Cost.
    /// </summary>
    void SetBtnData()
    {
        string lowGrade = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.lowGrade);
        string highGrade = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.highGrade);
        if (sort == BtnSort.LowFairyStone)
        {
            BoxImage.sprite = LowBox;
            GradeText.text = lowGrade;
            StoneImg.sprite = FairyStoneImg;
            Cost = AccessoryControl.LowFairyAmount;
            isFariyStone = true;
        }

        if (sort == BtnSort.LowTimeStone)
        {
            BoxImage.sprite = LowBox;
            GradeText.text = lowGrade;
            StoneImg.sprite = TimeStoneImg;
            Cost = AccessoryControl.LowTimeAmount;

            isFariyStone = false;
        }

        if (sort == BtnSort.HighFairyStone)
        {
            BoxImage.sprite = HighBox;
            GradeText.text = highGrade;
            StoneImg.sprite = FairyStoneImg;
            Cost = AccessoryControl.HighFairyAmount;

            isFariyStone = true;
        }

        if (sort == BtnSort.HighTimeStone)
        {
            BoxImage.sprite = HighBox;
            GradeText.text = highGrade;
            StoneImg.sprite = TimeStoneImg;
            Cost = AccessoryControl.HighTimeAmount;

            isFariyStone = false;
        }

        AmountText.text = Cost.ToString();
    }

    public void BuyBtnClicked()
    {
        // Buying is blocked when more than 100 accessories are held; at exactly 100 it proceeds.
        if(AccessoryListViewControl.currentAccessoryCount > 100)
        {
            PopUpControl.Show(string.Empty, AccessoryText.GetText(AccessoryText.AccessoryTextEnum.maxCapacity), LocalizedString.val(LocalizedString.TextKey.OK));
            return;
        }

        int totalAmount = 0;
        if(isFariyStone)
        {
             totalAmount = ItemData.CurrentFairyStone;
        }
        else
        {
            totalAmount = ItemData.TimeStoneAmount;
        }

        // Only one box's cost is checked here; AccessoryGetExplain handles the count and the total
        // cost.
        if (totalAmount < Cost)
        {
            string NeedMoreStoneMessage = string.Empty;
            if(isFariyStone)
            {
                NeedMoreStoneMessage = LocalizedString.val( LocalizedString.TextKey.NotEnoughFairyStone);
            }
            else
            {
                NeedMoreStoneMessage = LocalizedString.val(LocalizedString.TextKey.NotEnoughTimeStone);
            }

            PopUpControl.Show(string.Empty, NeedMoreStoneMessage, LocalizedString.val( LocalizedString.TextKey.OK));
        }
        else
        {

            // The count is reset before the sort is applied, because SetExplainText multiplies the
            // unit cost by it.
            AccessoryGetExplain.current.getCount = 1;
            AccessoryGetExplain.current.ShowAndSetExplainView(sort);
        }

      

    }
}
