/*
 * Creates random accessories and records them. GetHighAccessory and GetLowAccessory pick a level
 * from a level-keyed table through ChanceCalculate.Chance, and GetMergedItem takes a given level
 * after an internet check; all three end in GetNewAccessory. GetNewAccessory draws distinct effect
 * rows from AccessoryData for that level and rolls a value for each. It then sets the name, type,
 * color and pet, saves the result through AccessorySaveData, and shows the highest-level accessory
 * held in tempACData in the explain panel. The shared effectRand array holds the row indices
 * already used during one build.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AccessoryControl : MonoBehaviour {

    /// <summary>
    /// Numbers per level for low draws, stored under the keys "1" to "4" in LowChance; high draws
    /// use the keys "2" to "5".
    /// </summary>
    private static readonly int LowChanceLv1 = 700;
    private static readonly int LowChanceLv2 = 300;
    private static readonly int LowChanceLv3 = 50;
    private static readonly int LowChanceLv4 = 7;

    private static readonly int HighChanceLv2 = 700;
    private static readonly int HighChanceLv3 = 300;
    private static readonly int HighChanceLv4 = 50;
    private static readonly int HighChanceLv5 = 7;

    public static readonly int LowFairyAmount = 25;
    public static readonly int LowTimeAmount = 70;


    public static readonly int HighFairyAmount = 100;
    public static readonly int HighTimeAmount = 300;

    /// <summary>
    /// Parses the text into an enum member, ignoring case; it throws when the text names no member.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T)System.Enum.Parse(typeof(T), value, true);
    }

    private static Hashtable _LowChance;
    private static Hashtable LowChance
    {
        get
        {
            // The table is built once and reused; it is rebuilt only when the cached table is null
            // or empty.
            if (_LowChance != null && _LowChance.Count > 0)
            {
                return _LowChance;
            }

            _LowChance = new Hashtable();
            _LowChance.Add("1", LowChanceLv1);
            _LowChance.Add("2", LowChanceLv2);
            _LowChance.Add("3", LowChanceLv3);
            _LowChance.Add("4", LowChanceLv4);
            return _LowChance;
        }
    }

    private static Hashtable _HighChance;
    private static Hashtable HighChance
    {
        get
        {
            if (_HighChance != null && _HighChance.Count > 0)
            {
                return _HighChance;
            }

            _HighChance = new Hashtable();
            _HighChance.Add("2", HighChanceLv2);
            _HighChance.Add("3", HighChanceLv3);
            _HighChance.Add("4", HighChanceLv4);
            _HighChance.Add("5", HighChanceLv5);
            return _HighChance;
        }
    }

    public static AccessoryControl current;
    void Awake() { current = this; }


    void Start () {
    }

    public void GetHighAccessory()
    {
        // The key returned by ChanceCalculate.Chance is parsed as the level, so every table key
        // must be an integer string.
        int lv = int.Parse(ChanceCalculate.Chance(HighChance));

        Debug.Log("Accessory lv : " + lv);

        // Dev mode combined with accessoryTestMode forces the top grade, 5.
        if (GameControl.isDevMode == true && GameControl.accessoryTestMode == true)
        {
            lv = AccessoryData.MaxGrade;
        }

        GetNewAccessory(lv);
    }
    public void GetLowAccessory()
    {
        int lv = int.Parse(ChanceCalculate.Chance(LowChance));

        GetNewAccessory(lv);
    }

    public AccessoryListViewControl listView;
    int[] effectRand;
    int testRand;


    public void GetMergedItem(int lv)
    {
        // The accessory is created only in the success callback; on failure the list view is
        // refreshed and nothing else happens.
        CheckWebConnection.current.CheckInternet(
            ()=> {
                if (lv <= AccessoryData.MaxGrade)
                {
                    // Clearing tempACData makes the merged result the one shown, whatever level
                    // was shown before.
                    tempACData = null;
                    GetNewAccessory(lv);
                    SoundControl.EquipUp();
                    if (listView != null)
                    {
                        listView.SetCell();
                    }
                    CheckWebConnection.current.CheckFileAndBackUpFile();
                }
            },
            () => {
                if(listView != null)
                {
                    //인터넷 안되면 다시 셋셀 해줌...
                    listView.SetCell();
                }
            });

    }

    public Color[] AcColorType;
    public Sprite[] AcSprites;
    [HideInInspector]
    public ACData tempACData;
    /// <summary>
    /// The grade's list needs at least accLv rows, because each effect must come from a distinct
    /// row and the retry loop below stops only on an unused index.
    /// </summary>
    void GetNewAccessory(int accLv)
    {
        effectRand = null;


        List<AcsrInfo> dataList = AccessoryData.getAccessoryData(accLv);

        // One slot per effect, preset to -1, so CheckRandEffect rejects only indices already
        // chosen in this build.
        effectRand = new int[accLv];

        for (int v = 0; v < effectRand.Length; v++)
        {
            effectRand[v] = -1;
        }




        ACData newAccessory = new ACData();
        // Integer Random.Range excludes its upper bound, so acSort is 0 or 1. A value of 0 picks
        // the neck texts and types 0 to 24; a value of 1 picks the ring texts and types 25 to 49.
        int acSort = Random.Range(0, 2);
        Debug.Log("acSort : " + acSort);
        string name1 = string.Empty;
        string name2 = string.Empty;
        newAccessory.lv = accLv;
        newAccessory.acType = getACType(acSort);
        newAccessory.isNew = true;
        // Grade 5 always uses color 0; lower grades pick any index of AcColorType.
        if(accLv == 5)
        {
            newAccessory.colorType = 0;
        }
        else
        {
            newAccessory.colorType = Random.Range(0, AcColorType.Length);
        }
        for (int i = 0; i < accLv; i++)
        {
            int count = dataList.Count;

            int getRand = Random.Range(0, count);

            while (CheckRandEffect(getRand) == false)
            {
                getRand = Random.Range(0, count);
            }

            effectRand[i] = getRand;

            AcsrInfo info = dataList[getRand];

            // The first effect names the accessory with the grade 1 format; a second effect
            // overwrites that name with the two-part format that joins both display names.
            if (i == 0)
            {
                name1 = info.displayName;
                string lv1Name = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.ringLv1);

                if (acSort == 0)
                {
                    lv1Name = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.neckLv1);
                }
                newAccessory.name = string.Format(lv1Name, info.displayName);
                newAccessory.effectName1 = info.name;
                // Adding 1 makes the maximum reachable: effectMin 3 and effectMax 5 give 3, 4 or
                // 5.
                newAccessory.effectVal1 = Random.Range(info.effectMin, info.effectMax + 1);

                Debug.Log("Effect1 : " + newAccessory.effectVal1);
            }

            if (i == 1)
            {

                name2 = info.displayName;
                newAccessory.name = getAccessoryName(acSort, name1, name2);
                newAccessory.effectName2 = info.name;
                newAccessory.effectVal2 = Random.Range(info.effectMin, info.effectMax + 1); ;

                Debug.Log("Effect2 : " + newAccessory.effectVal2);
            }

            if (i == 2)
            {
                newAccessory.effectName3 = info.name;
                newAccessory.effectVal3 = Random.Range(info.effectMin, info.effectMax + 1);

                Debug.Log("Effect3 : " + newAccessory.effectVal3);

            }
            if (i == 3)
            {
                newAccessory.effectName4 = info.name;
                newAccessory.effectVal4 = Random.Range(info.effectMin, info.effectMax + 1);

                Debug.Log("Effect4 : " + newAccessory.effectVal4);

            }
            if (i == 4)
            {
                newAccessory.effectName5 = info.name;
                newAccessory.effectVal5 = Random.Range(info.effectMin, info.effectMax + 1);

                Debug.Log("Effect5 : " + newAccessory.effectVal5);

            }

            // A petSkill effect also picks a pet. Random.Range(1, petCount) yields 1 to petCount -
            // 1, so PetSort value 0 is never chosen here.
            if(info.name == AccessoryData.Ability.petSkill.ToString())
            {
                int petCount = PetData.totalPetCount;
                int randomPetSort = Random.Range(1, petCount);
                PetData.PetSort petSort = (PetData.PetSort)randomPetSort;
                newAccessory.petSort = petSort;
            }
        }

        AccessorySaveData.addNewAccessory(newAccessory);

        // tempACData keeps the highest level made since it was last cleared. A new accessory of
        // equal or lower level leaves the earlier one in the panel.
        if(tempACData == null)
        {
            tempACData = newAccessory;
        }
        else
        {
            if(tempACData.lv < newAccessory.lv)
            {
                tempACData = newAccessory;
            }
        }

        GetNewAccessoryEnd(tempACData);
    }

    void GetNewAccessoryEnd(ACData newAccessory)
    {
        AccessoryExplain.current.ShowExplainPanel(newAccessory, true);
        SoundControl.EquipUp();
        if (listView != null)
        {
            listView.SetCell();
        }
    }

    string getAccessoryName(int acSort, string name1, string name2)
    {
        string lv2Name = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.ringLv2);

        if (acSort == 0)
        {
            lv2Name = AccessoryText.GetText(AccessoryText.AccessoryTextEnum.neckLv2);
        }

        return string.Format(lv2Name, name1, name2);
    }

    
    /// <summary>
    /// Returns 0 to 24 for acSort 0 and 25 to 49 for any other value.
    /// </summary>
    public int getACType(int acSort)
    {
        int getRand = Random.Range(25, 50);
        if (acSort == 0)
        {
            getRand = Random.Range(0, 25);
        }

        return getRand;
    }

    /// <summary>
    /// Returns false when rand is already in effectRand, so the caller draws again.
    /// </summary>
    bool CheckRandEffect(int rand)
    {
        for(int j=0;j<effectRand.Length;j++)
        {
            int getValue = effectRand[j];

            if(getValue == rand)
            {
                return false;
            }
        }

        return true;
    }

}
