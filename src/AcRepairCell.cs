/*
 * A row in the repair list that shows one accessory effect with its time stone and fairy stone
 * repair costs. SetCell fills the row and caches both costs from AcRepairControl. Each button asks
 * for confirmation and, on Yes, passes the stored effect index to
 * AcRepairControl.current.ChaneOption: true for fairy stone, false for time stone.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcRepairCell : MonoBehaviour {

	public Text EffectText;
	public Text TimestoneAmountText;
	public Text FairystoneAmountText;
	private int TimeStoneAmount;
	private int FairyStoneAmount;
	[HideInInspector]
	public int EffectSort;

	public void SetCell(string EffectName, Color textColor, int effect_sort){
		// Only the text before the first '<' is shown; a name with no '<' is kept whole.
		string[] splitedEffect = EffectName.Split (new char[] { '<' });
		EffectSort = effect_sort;
		EffectText.text = splitedEffect[0];
		EffectText.color = textColor;
		TimeStoneAmount = AcRepairControl.RepairAmountTimestone;
		FairyStoneAmount = AcRepairControl.RepairAmountFairyStone;
		TimestoneAmountText.text = TimeStoneAmount.ToString ();
		FairystoneAmountText.text = FairyStoneAmount.ToString ();
	}

	public void TimeStoneBtnClicked(){
		string targetString = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.repairNotiTime);
		// The prompt shows the cost cached in SetCell and the trimmed effect name, not freshly
		// read values.
		string msg = string.Format (targetString, TimeStoneAmount, EffectText.text);
		PopUpControl.Show (string.Empty, msg,
			LocalizedString.val(LocalizedString.TextKey.No),
			LocalizedString.val(LocalizedString.TextKey.Yes),
			null,			
			()=>{
				AcRepairControl.current.ChaneOption(EffectSort, false);
			}
		);
	}

	public void FairyStoneBtnClicked(){
		string targetString = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.repairNotiFairy);
		string msg = string.Format (targetString, FairyStoneAmount, EffectText.text);
		PopUpControl.Show (string.Empty, msg,
			LocalizedString.val(LocalizedString.TextKey.No),
			LocalizedString.val(LocalizedString.TextKey.Yes),
			null,			
			()=>{
				AcRepairControl.current.ChaneOption(EffectSort, true);
			}
		);
	}
}
