/*
 * Fills the equip buttons in order from the equipped accessory list and clears the rest; this runs
 * on Start and whenever SetEquipBtns is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessoryEquipControl : MonoBehaviour {

	public static AccessoryEquipControl current;
	public AccessoryEquipBtn[] btns;
	void Awake(){
		current = this;
	}

	// Use this for initialization
	void Start () {
		SetEquipBtns ();
	}

	public void SetEquipBtns(){
		List<ACData> datas = AccessorySaveData.EquipedAccessories ();
		int max = datas.Count;
		// For example, 2 accessories and 4 buttons fill buttons 0–1 and clear buttons 2–3;
		// accessories beyond the button count are not shown.
		if (max > btns.Length) {
			max = btns.Length;
		}
		for (int i = 0; i < max; i++) {
			ACData data = datas [i];
			AccessoryEquipBtn targetBtn = btns [i];
			targetBtn.SetData (data);
		}
		for (int i = max; i < btns.Length; i++) {
			AccessoryEquipBtn targetBtn = btns [i];
			targetBtn.SetData (null);
		}

	}
}
