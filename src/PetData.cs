/*
 * Stores pet ownership, levels, equip slots and usage counts under a PetData node of the shared
 * SaveData tree, and turns a pet's level into a percentage effect. Levels are read with a cap of
 * petMaxLv, raised by accessory bonuses from AccessoryManager, then passed to a per-pet formula in
 * GetEffect; the Percent methods turn that into a multiplier such as 2.5 for +150%. Owned and
 * equipped pets are JSON arrays of objects holding a pet name, parsed back into PetSort on read,
 * and the owned list comes back sorted by how often each pet was used.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class PetData : MonoBehaviour {

    public enum PetSort
    {
        /// <summary>
        /// Nopet at 0 stands for no pet; AddPets, EquipPet and UnEquipPet reject it and
        /// totalPetCount leaves it out.
        /// </summary>
        Nopet = 0,
        Dragon ,
        FairyQueen,
        FlyingDog,
        Ghost, 
        Knight ,
        Mecanic ,
        MiniManager ,
        Pig ,
        MiniHero,

        Skiny
    }

   

    static readonly string PetData_key = "PetData";

    public static readonly int petMaxLv = 5;
    /**
     * 팻 획득 정보 
     */

    static readonly string HasPets_Key = "HasPets";
    static readonly string PetName_key = "PetName";

    /**
     * 소환 가능 슬롯 정보 
     */

    static readonly string MaxSummonCount_key = "SummonCount";

    static readonly string EquipedPets_key = "EquipedPets";

    public static readonly string PetUseage_key = "PetUsage";

    public static readonly int MaxEquipedPet = 3;

    

    

    /// <summary>
    /// Both overloads write one string directly under PetData_key[key] and call SaveData.save.
    /// </summary>
    static void save(int value, string key)
    {
        SaveData.data[PetData_key][key] = value.ToString();
        SaveData.save();
    }

    static void save(string value, string key)
    {
        SaveData.data[PetData_key][key] = value.ToString();
        SaveData.save();
    }

    /// <summary>
    /// Returns null for an absent key so each caller applies its own default; SimpleJSON's
    /// placeholder for a missing key compares equal to null.
    /// </summary>
    static JSONNode getData(string key)
    {
        if (SaveData.data[PetData_key][key] != null)
        {
            return SaveData.data[PetData_key][key];
        }
        return null;

    }



    public static int totalPetCount
    {
        get
        {
            // 11 enum names minus Nopet gives 10.
            return Enum.GetNames(typeof(PetSort)).Length -1;

        }
    }

    public static T ParseEnum<T>(string value)
    {
        return (T)Enum.Parse(typeof(T), value, true);
    }

    public static int  GetPetLv ( PetSort Sort )
    {
        JSONNode n = getData (Sort.ToString ());
        // A pet with no saved level reads as 1, and saved values above petMaxLv are cut to 5.
        if (n == null)
        {

            return 1;
        }

        int lv = n.AsInt;

		if (lv > petMaxLv) {
			lv = petMaxLv;
		}
        return lv;
    }

    /// <summary>
    /// Adds the all-pet accessory bonus and the pet-specific one to the capped level, so the result
    /// can exceed petMaxLv: level 5 with bonuses 1 and 2 gives 8. AccessoryManager.current must
    /// already be set.
    /// </summary>
    public static int GetPetLvWithAccessory(PetSort Sort)
    {
        int lv = GetPetLv(Sort);

        int allPetEffect = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.allpetSkill);

        lv += allPetEffect;

        int  PetEffect = AccessoryManager.current.AccessoryPetEffect(Sort);

        lv += PetEffect;

        return lv;
    }


    public static void SetPetLv ( PetSort Sort , int lv)
    {
        save(lv, Sort.ToString());
    }

    /// <summary>
    /// Per-pet formulas where lv is the level: most are linear (Dragon 50 per level, Ghost 5),
    /// Knight and Skiny grow with the square (Knight at level 2 is 2 * 2 * 300 = 1200), and Nopet
    /// or any unlisted value falls to the default and returns 1.
    /// </summary>
    static int  GetEffect (PetSort Sort, int petLv )
    {
       

       
        int  accumEffect  = 1;

        int petEffect = 1;

        switch (Sort)
        {
            case PetSort.Dragon:
                petEffect = 50;
                accumEffect = petLv * petEffect;
                break;

            case PetSort.FairyQueen:
                petEffect = 10;

                // Level 1 gives 50, the same as a level-1 Dragon, and each further level adds 10.
                accumEffect = petLv * petEffect + 40;
                break;

            case PetSort.FlyingDog:
                petEffect = 20;
                accumEffect = petLv * petEffect;
                break;

            case PetSort.Ghost:
                petEffect = 5;
                accumEffect = petLv * petEffect;
                break;

            case PetSort.Knight:
                petEffect = 300;
                accumEffect = petLv * petLv * petEffect;
                break;

            case PetSort.Mecanic:
                petEffect = 100;
                accumEffect = petLv * petEffect;
                break;


            case PetSort.MiniHero:
                petEffect = 50;
                accumEffect = petLv * petEffect;
                break;

            case PetSort.MiniManager:
                petEffect = 100;
                accumEffect = petLv * petEffect;
                break;


            case PetSort.Pig:
                petEffect = 20;
                accumEffect = petLv * petEffect;
                break;


            case PetSort.Skiny:
                petEffect = 600;
                accumEffect = petLv * petLv * petEffect;
                break;
            default:
                break;

        }


        return accumEffect;
    }

	/// <summary>
	/// Uses the accessory-boosted level: Dragon at effective level 3 gives 150 and returns 1 + 150
	/// * 0.01 = 2.5.
	/// </summary>
	public static float  AcualPetEffectPercent (PetSort Sort )
	{
        int effect = GetPetEffect (Sort);
		
		
		
		return 1f + effect * 0.01f ;
		
	}


    /// <summary>
    /// Same conversion on the saved level alone, ignoring accessories.
    /// </summary>
    public static float OriginPetEffectPercent(PetSort Sort)
    {
        int petLv = GetPetLv(Sort);

        int effect = GetEffect(Sort, petLv);

     

        return 1f + effect * 0.01f;

    }


    public static float RemoveCurrentAcPetEffectPercent(PetSort Sort , int currentAcLv)
    {
        // Subtracts currentAcLv from the boosted level before computing: boosted 7 with
        // currentAcLv 2 evaluates the formula at level 5.
        int petLv = GetPetLvWithAccessory(Sort) - currentAcLv;

        int effect = GetEffect(Sort, petLv);

        return 1f + effect * 0.01f;

    }


    public static int GetPetEffect (PetSort Sort )
    {
       
        int  petLv = GetPetLvWithAccessory( Sort );

        return GetEffect(Sort, petLv);
    }

    public static int GetPetNextEffect (PetSort Sort )
    {

        // One level above the current boosted level; petMaxLv is not checked here.
        int petLv = GetPetLvWithAccessory(Sort) + 1;



        return GetEffect(Sort, petLv);

    }

	/**
	 * 업그레이드 가격 
	 */
	public static int UpgradeAmount ( PetSort Sort  ){

        int petLv = GetPetLv(Sort);

        // Uses the saved level without accessories: level 3 costs 3 * 3 * 100 = 900.
        return petLv * petLv * 100;

    }



	/**
	 *  
     * 소유하고있는 팻 
	 */
	static JSONArray HasPets {

		get {

			// Returns the stored array, or a new empty one that is not yet attached to the save
			// tree, which is why AddPets stores the array back explicitly.
			JSONArray pets = new JSONArray ();
		
			if (SaveData.data [PetData_key][HasPets_Key] != null) {
				
				pets = SaveData.data [PetData_key][HasPets_Key].AsArray;
			}

			return pets;
		}
	}

    public static PetSort[] OwnedPets
    {
        get {

            JSONArray pets = HasPets;


            PetSort[] petsArray = new PetSort[pets.Count];

            for (int i = 0; i < pets.Count; i++)
            {
                JSONNode pet = pets[i];

                string petName = pet[PetName_key].Value;

                // ParseEnum throws if a saved name matches no PetSort member.
                PetSort petSort = PetData.ParseEnum<PetSort>(petName);


                petsArray[i] = petSort;
            }


            PetSort temp = PetSort.Nopet;

            // Orders by descending PetUsage: for each slot i, any later pet with a strictly higher
            // count is swapped in. Usages [1, 3, 2] become [3, 1, 2] after i = 0 and [3, 2, 1]
            // after i = 1; equal counts are never swapped, and PetUsage is re-read on every
            // comparison.
            for (int i = 0; i < petsArray.Length;i++)
			{

                for (int k = i + 1; k < petsArray.Length;k++ )
                {


                    PetSort left = petsArray[i];
                    int leftUsage = PetUsage(left);

                    PetSort right = petsArray[k];
                    int rightUsage = PetUsage(right);



                    if (rightUsage > leftUsage)
                    {

                        temp = left;
                        petsArray[i] = right;
                        petsArray[k] = temp;


                    }


                }




			}




            return petsArray;
        }
    }

	/**
	 * 팻 입수 Date 에 추가함  
     */
	public static void AddPets (PetSort sort){

        if (sort == PetSort.Nopet)
        {

            Debug.Log("Pet Can't be NoPet");
            return;
        }

		// No duplicate check: adding a pet already owned appends a second entry, which OwnedPets
		// then returns twice.
		JSONArray pets = HasPets;

		
		
		JSONClass node = new JSONClass ();

        node[PetName_key] = sort.ToString();


		pets.Add (node);

		SaveData.data [PetData_key][HasPets_Key] = pets;
		SaveData.save ();

        // Each accepted add raises SecureData's dataCount by one.
        SecureData.dataCountCheck();

	}

	public static void RemovePetData (){

		// Clears owned pets only in dev mode; otherwise the call changes nothing.
		if (GameControl.isDevMode) {

			JSONArray pets = new JSONArray ();


			SaveData.data [PetData_key][HasPets_Key] = pets;
			SaveData.save ();
		}

	}

    public static int MaxSummonCount
    {
        get
        {



            JSONNode n = getData(MaxSummonCount_key);
            if (n != null)
            {

                return n.AsInt;
            }

            // One summon slot when nothing is saved.
            return 1;
        }

        set
        {
            save(value, MaxSummonCount_key);
        }

    }

    static JSONArray EquipedPetsData {

        get {
            

            JSONArray pets = new JSONArray();

            if (SaveData.data[PetData_key][EquipedPets_key] != null)
            {

                pets = SaveData.data[PetData_key][EquipedPets_key].AsArray;
            }


            return pets;
        }
    }

    public static PetSort[] EquipedPets
    {

        get {



            JSONArray pets = EquipedPetsData;


            PetSort[] petsArray = new PetSort[pets.Count];

            for (int i = 0; i < pets.Count; i++)
            {
                JSONNode pet = pets[i];

                string petName = pet[PetName_key].Value;

                PetSort petSort = PetData.ParseEnum<PetSort>(petName);


                petsArray[i] = petSort;
            }


            return petsArray;
        }
    }


    public static bool EquipPet ( PetSort sort )
    {
        if (sort == PetSort.Nopet)
        {
            Debug.Log("Pet Can't be NoPet");

            return false;
        }

        JSONArray pets = EquipedPetsData;

        // A list already holding MaxSummonCount entries returns false unchanged. The list is not
        // searched first, so the same pet can be equipped twice.
        if (pets.Count < MaxSummonCount)
        {

            JSONClass node = new JSONClass();

            node[PetName_key] = sort.ToString();


            pets.Add(node);

            SaveData.data[PetData_key][EquipedPets_key] = pets;
            SaveData.save();
            return true;
        }


        return false;
    }

    public static bool UnEquipPet(PetSort sort)
    {
        if (sort == PetSort.Nopet)
        {
            Debug.Log("Pet Can't be NoPet");

            return false;
        }

        JSONArray pets = EquipedPetsData;

        

        // An empty list returns false; otherwise the list is rebuilt without every entry naming
        // sort, and true is returned even when sort was not equipped.
        if (pets.Count > 0)
        {

            JSONArray temparray = new JSONArray();


            // The bound re-reads EquipedPetsData each pass, but the saved array is only replaced
            // after the loop, so it equals pets.Count throughout.
            for (int i = 0; i < EquipedPetsData.Count; i ++ )
            {

                PetSort uneqip = PetData.ParseEnum<PetSort>(pets[i][PetName_key].Value);

                if (uneqip != sort)
                {

                    JSONClass node = new JSONClass();

                    node[PetName_key] = uneqip.ToString();


                    temparray.Add(node);
                }

                
            }

            SaveData.data[PetData_key][EquipedPets_key] = temparray;
            SaveData.save();
            return true;
        }


        return false;
    }



    public static bool CheckEquipedPet(PetSort Sort)
    {
        JSONArray pets = EquipedPetsData;

        for (int i = 0; i < pets.Count; i++)
        {
            JSONNode pet = pets[i];


            string petName = pet[PetName_key].Value;


            // Compares against the enum's exact name, case-sensitive, whereas ParseEnum ignores
            // case.
            if (petName == Sort.ToString())
            {

                return true;
            }

        }

        return false;

    }


    public static int PetUsage( PetSort Sort )
    {

        // Usage counts sit in a nested PetUsage node keyed by pet name; an absent entry reads as
        // 0.
        if (SaveData.data[PetData_key][PetUseage_key][Sort.ToString()] != null)
        {

            return SaveData.data[PetData_key][PetUseage_key][Sort.ToString()].AsInt;
        }


        return 0;
    }


    public static void SetPetUsage(PetSort Sort)
    {
        int count = PetUsage(Sort);

      

        // Adds one to the stored count, which OwnedPets sorts on.
        SaveData.data[PetData_key][PetUseage_key][Sort.ToString()] = (count + 1).ToString();

        
    }



}
