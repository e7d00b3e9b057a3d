/*
 * Holds the colors that every set toggle reads through the static current instance, and sells the
 * third accessory set. On Start it shows either the set C button or the buy button, depending on
 * the saved unlock flag. A purchase costs 1000 fairy stones and is confirmed in a popup; on
 * success it sets the flag and swaps the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ACSwapToggleControl : MonoBehaviour {

	public Color selectedColor;
	public Color unSelectedColor;
	public Color selectedTextColor;
	public Color unselectedTextColor;

	public static ACSwapToggleControl current;

	public GameObject AccessoryCBtn;
	public GameObject BuyBtn;
	private int BuyAccessroyAmount = 1000;

	void Awake(){
		// Assigned in Awake so the toggles can already read the colors in their own Start.
		current = this;
	}

	// Use this for initialization
	void Start () {
		activeAccesorySetC ();
	}

	void activeAccesorySetC(){
		if (AccessorySaveData.acSlotC_activate) {
			AccessoryCBtn.SetActive (true);
			BuyBtn.SetActive (false);
		} else {
			AccessoryCBtn.SetActive (false);
			BuyBtn.SetActive (true);
		}
	}

	public void BuyAccessroySlot(){
		int fairyStoneAmount = ItemData.CurrentFairyStone;
		if (fairyStoneAmount < BuyAccessroyAmount) {
			PopUpControl.NotEnoughFairyStone ();
		} else {
			PopUpControl.Show (
				string.Empty, 
				string.Format (AccessoryText.GetText(AccessoryText.AccessoryTextEnum.buyNewAccessroySet), BuyAccessroyAmount), 
				LocalizedString.val(LocalizedString.TextKey.No),
				LocalizedString.val(LocalizedString.TextKey.OK),
				null,
				()=>{
					// The balance is checked again because it can change while the popup is open.
					int isEnough = ItemData.CurrentFairyStone;
					if(isEnough >= BuyAccessroyAmount){
						ItemData.ReduceFairyStone(BuyAccessroyAmount);
						AccessorySaveData.acSlotC_activate = true;
						activeAccesorySetC();
					}

				}
			);
		}
	}


}
