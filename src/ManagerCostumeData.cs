/*
 * Stores the manager costume state under one SaveData JSON node: the worn costume as an int
 * string, a list of owned costume names, a 0-based level per costume keyed by name, and a change
 * counter. The price and upgrade tables are indexed by enum value and by level. Effect values grow
 * linearly with level + 1. managerCostumeEffectSet caches the values for the worn costume in
 * static fields that the getters return. It runs again whenever the worn costume or any level is
 * set through this class.
 */
using UnityEngine;

public class ManagerCostumeData : MonoBehaviour {

	/// <summary>
	/// The int order of this enum indexes the price table and matches shop cell positions, so the
	/// order matters. It has 14 members, and the price table has 14 entries.
	/// </summary>
	public enum ManagerCostume{nomal,Detective,Disco,King,Made,Ninja,Bear,Santa,SchoolGirl,Shota,Vacation,Dino,SpaceMan,DevilS};

	static readonly string fileName = "mangerCostume";
	static readonly string currentCostume_key = "currentCostume";
	/// <summary>
	/// Matches the 20 entries of the upgrade cost table.
	/// </summary>
	public static int maxLv = 20;
	
	/// <summary>
	/// Returns nomal when nothing is saved. The setter saves the choice and then refreshes the
	/// effect cache.
	/// </summary>
	public static ManagerCostume currentCostume{
		get{
			if (SaveData.data [fileName] [currentCostume_key] != null) {
				int target = SaveData.data [fileName] [currentCostume_key].AsInt;
				return (ManagerCostume)target;            				
			} else {
				return ManagerCostume.nomal;
			}
		}
		set{
			int target = (int)value;
			SaveData.data [fileName] [currentCostume_key] = target.ToString ();
			SaveData.save ();
			managerCostumeEffectSet();
		}
	}


	/// <summary>
	/// Indexed by enum value: nomal and Detective cost 0, and King (3) costs 100.
	/// </summary>
	public static int GetCostumePrice(ManagerCostumeData.ManagerCostume costume){
		int[] array = {0,0,50,100,200,400,800,1200,1600,2000,2500,3000,4000,5000};
		int target = (int)costume;
		return array [target];
	}


	/// <summary>
	/// lv is the 0-based stored level, valid from 0 to 19. For example, lv 5 costs 1000.
	/// </summary>
	public static int CostumeUpgradeCost(int lv){
		
		int[] array = {100,200,300,500,700,1000,1500,2000,3000,4000,5000,6500,8000,10000,15000,20000,30000,40000,50000,70000};
		return array [lv];
	}


	static readonly string PurchasedCostumes_key = "purchasedCostumes";
	/// <summary>
	/// On first access the list is seeded with nomal and saved, so the default costume always
	/// counts as owned.
	/// </summary>
	public static SimpleJSON.JSONArray PurchasedCostumes{
		get{
			if( SaveData.data[fileName][PurchasedCostumes_key] == null){
				SaveData.data[fileName][PurchasedCostumes_key][0] = ManagerCostume.nomal.ToString();
				SaveData.save();	
			}
			return SaveData.data[fileName][PurchasedCostumes_key].AsArray;
		}
	}

	/// <summary>
	/// 구매한 코스튬을 저장
	/// </summary>
	/// <param name="costume">코스튬 타입</param>
	public static void PurchaseCostume(ManagerCostume costume,System.Action callback){
		
		// Appends the costume name at position Count, then runs the callback.
		SimpleJSON.JSONArray purchasedCostumes = PurchasedCostumes;
		
		int index = purchasedCostumes.Count;
		
		SaveData.data[fileName][PurchasedCostumes_key][index] = costume.ToString();

		if (callback != null)
			callback ();
	}


	/// <summary>
	/// Matches by the enum name string.
	/// </summary>
	public static bool CheckPurchasedCostume(ManagerCostume costume){
	
		SimpleJSON.JSONArray purchasedCostumes = PurchasedCostumes;		
		for (int i = 0; i < purchasedCostumes.Count; i++) {
			string itemName = purchasedCostumes [i].Value;
			if (itemName == costume.ToString ())
				return true;
		}
		return false;
	}


	/// <summary>
	/// The count includes the seeded nomal entry.
	/// </summary>
	public static int purchasedCostumeCount{		
		get{
			SimpleJSON.JSONArray purchasedCostumes = PurchasedCostumes;
			
			int result = purchasedCostumes.Count;
			return result;
		}	
	}


	static string CustumeLv_key = "CustumeLv";
	/// <summary>
	/// 코스튬의 강화 레벨 찾기
	/// </summary>
	/// <param name="costume">Costume.</param>
	public static int CustumeLv(ManagerCostume costume){
		int lv = 0;
		if (SaveData.data [fileName] [CustumeLv_key][costume.ToString()] != null)
			lv = SaveData.data [fileName] [CustumeLv_key][costume.ToString()].AsInt;

		return lv;
	}

	// 레벨 저장
	public static void SetCustumeLv(ManagerCostume costume,int lv){
		// Levels of maxLv or higher are ignored. The effect cache is refreshed even when the
		// costume changed is not the one being worn.
		if(lv < maxLv){
			SaveData.data [fileName] [CustumeLv_key][costume.ToString()] = lv.ToString();
			SaveData.save ();
			managerCostumeEffectSet();
		}
	}

	/// <summary>
	/// Per-level bases: each level adds 0.03 to both critical rates, 2.0 to the dragon effect, 1.0
	/// to the fairy effect and 1 to finger protection.
	/// </summary>
	static float rateBaseVal = 0.03f;
	static float fairyEffectBase = 1.0f;
	static float dragonEffectBase = 2.0f;
	static int fingerProtectBase = 1;

	static float _dragonCriticalRate;
	static float _dragonCriticalEffect;
	static float _fairyCriticalRate;
	static float _fairyCriticalEffect;
	static int _fingerProtectEffect;
	

	/// <summary>
	/// Uses the stored level +1, the same values the shop shows, so a level-0 costume gives the
	/// Lv.1 bonus.
	/// </summary>
	public static void managerCostumeEffectSet(){
		// Example: a stored level of 2 gives lv 3, so the dragon rate is 0.09, the dragon effect
		// 6, the fairy rate 0.09, the fairy effect 3 and finger protection 3.
		int lv = CustumeLv (currentCostume) + 1;
		Debug.Log ("managerCostumeEffectSet : " + lv);
		_dragonCriticalRate = rateBaseVal * lv;
		_dragonCriticalEffect = dragonEffectBase * lv;

		_fairyCriticalRate = rateBaseVal * lv;
		_fairyCriticalEffect = fairyEffectBase * lv;

		_fingerProtectEffect = fingerProtectBase * lv;
	}

	public static float dragonCriticalRate{
		get{			
			return _dragonCriticalRate;
		}
	}

	public static float dragonCriticalEffect{
		get{			
			return _dragonCriticalEffect;
		}
	}

	public static float fairyCriticalRate{
		get{			
			return _fairyCriticalRate;
		}
	}

	public static float fairyCriticalEffect{
		get{			
			return _fairyCriticalEffect;
		}
	}

	public static int fingerProtectEffect{
		get{			
			return _fingerProtectEffect;
		}
	}
		


	/// <summary>
	/// These per-costume versions compute from the saved level without touching the cache; the shop
	/// cells use them for display.
	/// </summary>
	public static float dragonRate(ManagerCostume costume){
		int lv = CustumeLv(costume) + 1;
		return rateBaseVal * lv;
	}
	
	
	public static float dragonEffect(ManagerCostume costume){
		int lv = CustumeLv(costume) + 1;
		return dragonEffectBase * lv;
	}
	

	public static float fairyRate(ManagerCostume costume){
		int lv = CustumeLv(costume) + 1;
		return rateBaseVal * lv;
	}
	
	
	public static float fairyEffect(ManagerCostume costume){
		int lv = CustumeLv(costume) + 1;
		return fairyEffectBase * lv;
	}
	

	public static int fingerEffect(ManagerCostume costume){
		int lv = CustumeLv(costume) + 1;
		return fingerProtectBase * lv;
	}


	static readonly string changeCount_key = "changeCount";
	public static int changeCount{
		get{			
			int result = 0;			
			// Returns 0 when no counter is saved.
			if (SaveData.data [fileName] [changeCount_key] != null)
				result = SaveData.data[fileName][changeCount_key].AsInt;			
			return result;
		}
	}

	/// <summary>
	/// Reads the counter, increments it, writes it back as a string, then saves.
	/// </summary>
	public static void costumeChange(){
		int value = changeCount;
		value ++;
		SaveData.data [fileName] [changeCount_key] = value.ToString();
		SaveData.save ();
	}
}
