/*
 * Shows one accessory set choice (set 0, 1 or 2) as a toggle and makes it the active set when
 * switched on. Start turns on the toggle that matches the saved set. SetOn colors the toggle with
 * the shared ACSwapToggleControl colors. When switched on, it also stores the set, shows a toast,
 * and refreshes the equip buttons, the accessory effects and the hero text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ACSwapToggle : MonoBehaviour {

	private Toggle toggle;
	public Image BackgroundImg;
	public Image TextImg;
	public int AcSwapType;
	private int currentAcSet;

	// Use this for initialization
	void Start () {
		toggle = this.gameObject.GetComponent<Toggle> ();
		currentAcSet = AccessorySaveData.currentSelectedAc_set;
		bool on = false;
		if (currentAcSet == AcSwapType) {
			on = true;
		}
		toggle.isOn = on;
		// Because SetOn(true) also shows the toast and refreshes, the saved set's toggle does this
		// once when the view starts.
		SetOn (on);
	}

	public void SetOn(bool on){
		
		if (on) {
			BackgroundImg.color = ACSwapToggleControl.current.selectedColor;
			TextImg.color = ACSwapToggleControl.current.selectedTextColor;
			// The set is stored before the refreshes below, so they run with the new set already
			// saved.
			AccessorySaveData.currentSelectedAc_set = AcSwapType;
			showToastMsg ();
			AccessoryEquipControl.current.SetEquipBtns ();
			AccessoryManager.current.SetEquipedAccessoryEffect ();
			if(HeroShowControl.current != null){
				HeroShowControl.current.SetHeroText ();
			}
		} else {
			BackgroundImg.color = ACSwapToggleControl.current.unSelectedColor;
			TextImg.color = ACSwapToggleControl.current.unselectedTextColor;
		}

	}
		

	void showToastMsg(){
		string targetMsg = AccessoryText.GetText (AccessoryText.AccessoryTextEnum.accessorySetChange);
		string targetSet = "A";
		// Any value other than 0, 1 or 2 keeps the default letter A.
		switch (AcSwapType) {
		case 0:
			targetSet = "A";
			break;
		case 1:
			targetSet = "B";
			break;
		case 2:
			targetSet = "C";
			break;
		}
		string msg = string.Format (targetMsg, targetSet);
		PopUpControl.ShowToastMessage (msg);
	}

}
