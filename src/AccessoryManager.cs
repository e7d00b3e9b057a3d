/*
 * Adds up the stats of the equipped accessories for other scripts to read, and switches between
 * the accessory view and the game view. SetEquipedAccessoryEffect rebuilds two JSON tables from
 * the equipped list: one keyed by effect name and one keyed by pet type. It then updates hero
 * status and pet dragon damage. AccessoryEffect and AccessoryPetEffect read these tables and build
 * them first if they are still null. A CSV file decides, per effect, whether values from several
 * accessories add up or only the largest counts.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class AccessoryManager : MonoBehaviour {

	public GameObject AccessoryView;
	public GameObject GameUI;
	public static AccessoryManager current;

	JSONNode equipedJsonData;
	JSONNode accessoryPetJsonData;

	void Awake(){
		current = this;
	}

	// Use this for initialization
	void Start () {
		SetEquipedAccessoryEffect ();
	}

	public void GoAccessoryView(){
		SaveData.SaveActucal ();
		// A timeScale of 0 pauses time-based updates while the accessory view is open;
		// BackToGameView restores it to 1.
		Time.timeScale = 0;
		AccessoryView.SetActive (true);
		GameUI.SetActive (false);
	}

	public void BackToGameView(){
		SaveData.SaveActucal ();
		Time.timeScale = 1;
		AccessoryView.SetActive (false);
		GameUI.SetActive (true);
		SellItemControl.current.SellItemSetting ();
		SegmentControl.current.CheckAmount (string.Empty);
		BagControl.current.setBag();
	}

	private static readonly string allowOverlapFileName = "Accessory - allowOverlap";
	bool getAllowOverlap(string ability){
		string targetString = CSVParser.getCSVData (allowOverlapFileName);
		string[] split = targetString.Split(new char[] {'\n'});
		// Row 0 is skipped as a header. Each row reads as effect,flag, and only a flag of exactly
		// "1" lets the effect stack.
		for(int i = 1; i < split.Length; i++){
			string thisLine = split [i];
			string[] dataSplit = thisLine.Split (new char[] {','});
			string curAbility = dataSplit [0];
			if (curAbility == ability) {
				string allow = dataSplit [1];
				if (allow == "1") {
					return true;
				} else {
					return false;
				}
			}
		}
		// Effects not listed in the file stack by default.
		return true;

	}

	public void SetEquipedAccessoryEffect(){
		List<ACData> data = AccessorySaveData.EquipedAccessories ();
		if (equipedJsonData != null) {
			equipedJsonData = null;
		}
		if (accessoryPetJsonData != null) {
			accessoryPetJsonData = null;
		}
		equipedJsonData = new JSONClass ();
		accessoryPetJsonData = new JSONClass ();
		int dataCount = data.Count;
		// At most MaxEquipCount accessories count, taken from the front of the list.
		if (dataCount > AccessorySaveData.MaxEquipCount) {
			dataCount = AccessorySaveData.MaxEquipCount;
		}
		for (int i = 0; i < dataCount; i++) {
			ACData accessoryData = data [i];

			SetEquipData (accessoryData.effectName1, accessoryData.petSort, accessoryData.effectVal1);
			SetEquipData (accessoryData.effectName2, accessoryData.petSort, accessoryData.effectVal2);
			SetEquipData (accessoryData.effectName3, accessoryData.petSort, accessoryData.effectVal3);
			SetEquipData (accessoryData.effectName4, accessoryData.petSort, accessoryData.effectVal4);
			SetEquipData (accessoryData.effectName5, accessoryData.petSort, accessoryData.effectVal5);
			
		}
		// Hero status is recomputed after the tables are rebuilt, so it reads the new values.
		HeroControl.current.SetHeroStatus ();
		if (PetDragonControl.current != null) {
			PetDragonControl.current.SetDmg ();
		}
	}

	void SetEquipData(string effect, PetData.PetSort sort, int value){
		// An effect not yet in the table starts from 0; values are stored as strings and read back
		// with AsInt.
		int curValue = 0;
		if (equipedJsonData [effect] != null) {
			curValue = equipedJsonData [effect].AsInt;
		}
		// For example, values 10 and 15 give 25 when stacking is allowed; otherwise the larger
		// value, 15, is kept.
		if (getAllowOverlap (effect)) {
			equipedJsonData [effect] = (curValue + value).ToString ();
		} else {
			equipedJsonData [effect] = value.ToString ();
			if (curValue > value) {
				equipedJsonData [effect] = curValue.ToString ();
			}
		}

		if (sort != PetData.PetSort.Nopet) {
			// The pet table keeps only the largest petSkill value per pet type and never sums
			// them.
			if(effect == AccessoryData.Ability.petSkill.ToString()){
				int curPetValue = 0;
				if (accessoryPetJsonData [sort.ToString ()] != null) {
					curPetValue = accessoryPetJsonData [sort.ToString ()].AsInt;
				}
				accessoryPetJsonData [sort.ToString ()] = value.ToString ();
				if (curPetValue > value) {
					accessoryPetJsonData [sort.ToString ()] = curPetValue.ToString ();
				}
			}
		}

	}

	public int AccessoryEffect(AccessoryData.Ability ability){
		int val = 0;
		if (equipedJsonData == null) {
			SetEquipedAccessoryEffect ();
		}
		if (equipedJsonData [ability.ToString ()] != null) {
			val = equipedJsonData [ability.ToString ()].AsInt;
		}
		return val;
	}

	public int AccessoryPetEffect(PetData.PetSort sort){
		int val = 0;
		if (accessoryPetJsonData == null) {
			SetEquipedAccessoryEffect ();
		}
		if (accessoryPetJsonData [sort.ToString ()] != null) {
			val = accessoryPetJsonData [sort.ToString ()].AsInt;
		}
		return val;
	}
		
}
