/*
 * Keeps the player's owned accessories as a JSON array under the "accessory" section of
 * SaveData.data, and converts entries to and from ACData records. Reads go through the
 * currentOwnedAccessories getter, which creates and stores an empty array on first use. Most
 * updaters find an entry by its key, overwrite a chosen subset of fields on the live node, then
 * assign the array back to itself so the setter saves the file and runs SecureData.dataCountCheck.
 * Equipping is limited per equip set, chosen by currentSelectedAc_set. Merging and deleting work
 * by flagging entries (merged, tempDelete) and then rebuilding the array without them.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Flat record of one accessory; each field matches a JSON field whose name is the string form of
/// the same-named acData member. Every update method finds the stored entry by key, so key must be
/// unique across the array.
/// </summary>
[Serializable]
public class ACData
{
    public string name = string.Empty;
    public int lv = 0;
    public string effectName1 = string.Empty;
    public int effectVal1 = 0;
    public string effectName2 = string.Empty;
    public int effectVal2 = 0;
    public string effectName3 = string.Empty;
    public int effectVal3 = 0;
    public string effectName4 = string.Empty;
    public int effectVal4 = 0;
    public string effectName5 = string.Empty;
    public int effectVal5 = 0;
    public string key = string.Empty;
    /// <summary>
    /// Marks the entry as picked for merging; GetMergedDatas, MegeItemFull and DeleteMergedItem all
    /// work off this flag.
    /// </summary>
    public bool merged = false;
    public bool equiped = false;
    public int acType = 0;
    public int colorType = 0;
    public PetData.PetSort petSort;
    public bool isNew = true;
    /// <summary>
    /// Set before DeleteData to have the entry dropped; every stored entry with this flag true is
    /// removed there, not only the one passed in.
    /// </summary>
    public bool tempDelete = false;
    public bool sellLocked = false;
    public int repairCount = 0;
    public bool favorite = false;
    public int repairFairyCount = 0;
    public int repairResetCount = 0;
    /// <summary>
    /// Equip set the entry belongs to; EquipedAccessories counts an entry only when this equals
    /// currentSelectedAc_set.
    /// </summary>
    public int equipSet = 0;
}

public class AccessorySaveData : MonoBehaviour
{
    /// <summary>
    /// Cap per equip set: FullEquiped compares the current set's equipped count against it, so a
    /// fifth SetEquiped in one set does nothing.
    /// </summary>
    public static readonly int MaxEquipCount = 4;
    
    #region Save/Load
    private static readonly string AccessoryFile = "accessory";

    static readonly string currentOwnedAccessories_key = "currentOwnedAccessories";
    static JSONArray currentOwnedAccessories
    {
        get
        {
            JSONNode arrayData = SaveData.data[AccessoryFile][currentOwnedAccessories_key];
            // A missing array is created and stored in the save tree, so callers get a node they
            // can index and append to, even on a fresh save.
            if (arrayData == null)
            {
                JSONArray jsonArr = new JSONArray();
                SaveData.data[AccessoryFile][currentOwnedAccessories_key] = jsonArr;
                return jsonArr;
            }
            else
            {
                return arrayData.AsArray;
            }
        }

        // Each assignment saves the whole file and runs SecureData.dataCountCheck; update methods
        // assign the array to itself just to reach this.
        set
        {
            SaveData.data[AccessoryFile][currentOwnedAccessories_key] = value;
            SaveData.save();
            SecureData.dataCountCheck();
        }
    }

    public static List<ACData> currentAccessories {
        get {
            // Each read reparses the whole array into fresh ACData objects, so edits to the
            // returned list reach the save only when passed to an update method.
            JSONArray datas = currentOwnedAccessories;
            Debug.Log("currentOwnedAccessories : " + datas.Count);
            List<ACData> contents = new List<ACData>();
            contents.Clear();
            for (int i=0;i<datas.Count;i++)
            {
                JSONNode colunm = datas[i];
                ACData data = ConvertACData(colunm);

                if (!contents.Contains(data))
                {
                    contents.Add(data);
                }
            }

            // Two stable sorts give favorites first, with each group still ordered by level
            // descending. Example: (lv3), (lv5, favorite), (lv7) come out as lv5, lv7, lv3.
            List<ACData> temp = contents.OrderByDescending(go => go.lv).ToList();

            temp = temp.OrderByDescending(go => go.favorite).ToList();

            return temp;
        }
    }

    public static void ChangeAccessoryData(ACData data,  Action callBack)
    {
        ChangeAccessoryData(data);
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Copies only merged, isNew, equiped, tempDelete and equipSet from data onto the first stored
    /// entry with the same key; lv, the effects and the other fields stay as stored. With no
    /// matching key nothing changes, but the save still runs.
    /// </summary>
    public static void ChangeAccessoryData(ACData data)
    {
        string key = data.key;
        JSONArray datas = currentOwnedAccessories;
        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];
            // String compare against the stored key; the loop ends at the first match, so a later
            // entry with the same key is not touched.
            if (key == colunm[acData.key.ToString()].Value)
            {
                colunm[acData.merged.ToString()] = data.merged.ToString();
                colunm[acData.isNew.ToString()] = data.isNew.ToString();
                colunm[acData.equiped.ToString()] = data.equiped.ToString();
                colunm[acData.tempDelete.ToString()] = data.tempDelete.ToString();
                colunm[acData.equipSet.ToString()] = data.equipSet.ToString();
                datas[i] = colunm;
                break;
            }
        }

        // The node edits above change the live array; this self-assignment runs the setter, which
        // writes it to disk and checks it.
        currentOwnedAccessories = currentOwnedAccessories;
    }

    /// <summary>
    /// Overwrites the five effect name/value pairs, petSort, equiped, tempDelete, favorite and the
    /// three repair counters on the matching entry, saves, then calls the callback. lv, merged,
    /// isNew, sellLocked and equipSet are left as stored.
    /// </summary>
    public static void ChangeAccessoryEffect(ACData data, Action callBack)
    {
        string key = data.key;
        JSONArray datas = currentOwnedAccessories;
        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];
            if (key == colunm[acData.key.ToString()].Value)
            {
                colunm[acData.effectName1.ToString()] = data.effectName1.ToString();
                colunm[acData.effectVal1.ToString()] = data.effectVal1.ToString();

                colunm[acData.effectName2.ToString()] = data.effectName2.ToString();
                colunm[acData.effectVal2.ToString()] = data.effectVal2.ToString();

                colunm[acData.effectName3.ToString()] = data.effectName3.ToString();
                colunm[acData.effectVal3.ToString()] = data.effectVal3.ToString();

                colunm[acData.effectName4.ToString()] = data.effectName4.ToString();
                colunm[acData.effectVal4.ToString()] = data.effectVal4.ToString();

                colunm[acData.effectName5.ToString()] = data.effectName5.ToString();
                colunm[acData.effectVal5.ToString()] = data.effectVal5.ToString();

                colunm[acData.petSort.ToString()] = data.petSort.ToString();

                colunm[acData.equiped.ToString()] = data.equiped.ToString();
                colunm[acData.tempDelete.ToString()] = data.tempDelete.ToString();
                colunm[acData.repairCount.ToString()] = data.repairCount.ToString();
                colunm[acData.favorite.ToString()] = data.favorite.ToString();

                colunm[acData.repairFairyCount.ToString()] = data.repairFairyCount.ToString();
                colunm[acData.repairResetCount.ToString()] = data.repairResetCount.ToString();

                datas[i] = colunm;
                break;
            }
        }

        currentOwnedAccessories = currentOwnedAccessories;
        SecureData.dataCountCheck();
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Writes back only the three repair counters for the matching key, then saves and calls back.
    /// </summary>
    public static void RepairCountReset(ACData data, Action callBack)
    {
        string key = data.key;
        JSONArray datas = currentOwnedAccessories;
        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];
            if (key == colunm[acData.key.ToString()].Value)
            {
                colunm[acData.repairCount.ToString()] = data.repairCount.ToString();
                colunm[acData.repairFairyCount.ToString()] = data.repairFairyCount.ToString();
                colunm[acData.repairResetCount.ToString()] = data.repairResetCount.ToString();

                datas[i] = colunm;
                break;
            }
        }

        currentOwnedAccessories = currentOwnedAccessories;
        SecureData.dataCountCheck();
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Stores sellLocked and favorite together for the matching key; this is the only method here
    /// that writes sellLocked into the stored array.
    /// </summary>
    public static void SellLockFavoritSet(ACData data, Action callBack)
    {
        string key = data.key;
        JSONArray datas = currentOwnedAccessories;
        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];
            if (key == colunm[acData.key.ToString()].Value)
            {
                colunm[acData.sellLocked.ToString()] = data.sellLocked.ToString();
                colunm[acData.favorite.ToString()] = data.favorite.ToString();

                datas[i] = colunm;
                break;
            }
        }

        currentOwnedAccessories = currentOwnedAccessories;
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Writes only favorite, which moves the entry into the front group of the ordering that
    /// currentAccessories returns.
    /// </summary>
    public static void AddFavorite(ACData data, Action callBack)
    {
        string key = data.key;
        JSONArray datas = currentOwnedAccessories;
        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];
            if (key == colunm[acData.key.ToString()].Value)
            {
                colunm[acData.favorite.ToString()] = data.favorite.ToString();

                datas[i] = colunm;
                break;
            }
        }

        currentOwnedAccessories = currentOwnedAccessories;   
        
        if(callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// Clears isNew on every node in place. No setter call follows, so the change is saved only by
    /// a later write through currentOwnedAccessories.
    /// </summary>
    public static void ChangeAllIsNewData()
    {
        JSONArray datas = currentOwnedAccessories;

        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];            
            colunm[acData.isNew.ToString()] = "false";
        }
    }

    /// <summary>
    /// First saves data's flags through ChangeAccessoryData so that its tempDelete reaches the
    /// stored entry. It then rebuilds the array from the entries whose tempDelete is false.
    /// Example: with three entries and the second flagged, the first and third are left. The
    /// callback runs only when at least one entry was removed.
    /// </summary>
    public static void DeleteData(ACData data, Action callBack)
    {
        ChangeAccessoryData(data);
        JSONArray datas = currentOwnedAccessories;
        bool deleted = false;

        JSONArray tempList = new JSONArray();

        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];

            bool tempDelete = colunm[acData.tempDelete.ToString()].AsBool;

            if (!tempDelete)
            {
                tempList.Add(colunm);
            }
            else
            {
               deleted = true;
            }
        }

        currentOwnedAccessories = tempList;

        if(deleted && callBack != null)
        {
            callBack();
        }

    }


    #endregion
    /// <summary>
    /// Appends a node built from data with a freshly generated key, ignoring data.key, and with
    /// merged, equiped, tempDelete and favorite forced to false; sellLocked and equipSet are not
    /// written. The array is changed in place and only dataCountCheck runs, so nothing is saved
    /// here.
    /// </summary>
    public static void addNewAccessory(ACData data)
    {
        JSONArray datas = currentOwnedAccessories;
        JSONClass newColumn = new JSONClass();

        newColumn[acData.name.ToString()] = data.name;
        newColumn[acData.lv.ToString()] = data.lv.ToString();
        newColumn[acData.effectName1.ToString()] = data.effectName1;
        newColumn[acData.effectVal1.ToString()] = data.effectVal1.ToString();
        newColumn[acData.effectName2.ToString()] = data.effectName2;
        newColumn[acData.effectVal2.ToString()] = data.effectVal2.ToString();
        newColumn[acData.effectName3.ToString()] = data.effectName3;
        newColumn[acData.effectVal3.ToString()] = data.effectVal3.ToString();
        newColumn[acData.effectName4.ToString()] = data.effectName4;
        newColumn[acData.effectVal4.ToString()] = data.effectVal4.ToString();
        newColumn[acData.effectName5.ToString()] = data.effectName5;
        newColumn[acData.effectVal5.ToString()] = data.effectVal5.ToString();
        newColumn[acData.key.ToString()] = GenerateKey(data.effectName1, data.effectVal1.ToString());
        newColumn[acData.acType.ToString()] = data.acType.ToString();
        newColumn[acData.merged.ToString()] = "false";
        newColumn[acData.equiped.ToString()] = "false";
        newColumn[acData.colorType.ToString()] = data.colorType.ToString();
        newColumn[acData.petSort.ToString()] = data.petSort.ToString();
        newColumn[acData.isNew.ToString()] = data.isNew.ToString();
        newColumn[acData.tempDelete.ToString()] = "false";
        newColumn[acData.repairCount.ToString()] = data.repairCount.ToString();
        newColumn[acData.favorite.ToString()] = "false";
        newColumn[acData.repairFairyCount.ToString()] = data.repairFairyCount.ToString();
        newColumn[acData.repairResetCount.ToString()] = data.repairResetCount.ToString();
        datas.Add(newColumn);
        SecureData.dataCountCheck();
     }

    /// <summary>
    /// Concatenates the current local time as MMddyyHHmmss, a random integer from 1 to 99999, then
    /// key1 and key2. Example: random 4821, key1 "atk" and key2 "12" give twelve time digits
    /// followed by "4821atk12". Two keys made in the same second match only if the random part and
    /// both suffixes also match.
    /// </summary>
    public static string GenerateKey(string key1, string key2)
    {
        int random = UnityEngine.Random.Range(1, 100000);

        Debug.Log("key = " + System.DateTime.Now.ToString("MMddyyHHmmss") + random.ToString() + key1 + key2);
        return System.DateTime.Now.ToString("MMddyyHHmmss") + random.ToString() + key1 + key2;
    }

    /// <summary>
    /// True once the current set holds MaxEquipCount or more equipped entries; the list is rebuilt
    /// from the save on each call.
    /// </summary>
    public static bool FullEquiped()
    {
        List<ACData> equipedDatas = EquipedAccessories();

        if(equipedDatas.Count < MaxEquipCount)
        {
            return false;
        }

        return true;
    }

    public static List<ACData> EquipedAccessories()
    {
        List<ACData> contents = new List<ACData>();
        JSONArray datas = currentOwnedAccessories;

        // Read once before the loop so every entry is compared against the same set number.
        int equipSet = currentSelectedAc_set;
        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];
            if (colunm[acData.equiped.ToString()].AsBool && colunm[acData.equipSet.ToString()].AsInt == equipSet)
            {
                ACData data = ConvertACData(colunm);
                contents.Add(data);
            }
        }
        return contents;
    }

    /// <summary>
    /// Sets equiped on the caller's object and saves it only when the current set has room; when
    /// the set is full, neither callback runs and nothing changes. equipSet is taken from data as
    /// given, so the caller picks the set before calling.
    /// </summary>
    public static void SetEquiped(ACData data, Action Callback1, Action CallBack2)
    {
        if (!FullEquiped())
        {
            data.equiped = true;
            ChangeAccessoryData(data);
            if (Callback1 != null)
            {
                Callback1();
            }
            if (CallBack2 != null)
            {
                CallBack2();
            }
        }
    }

    /// <summary>
    /// Always clears equiped and saves, then runs both callbacks in order.
    /// </summary>
    public static void UnEquiped(ACData data, Action Callback1, Action CallBack2)
    {
        data.equiped = false;
        ChangeAccessoryData(data);
        if (Callback1 != null)
        {
            Callback1();
        }

        if (CallBack2 != null)
        {
            CallBack2();
        }
    }

    public static int MergeItemCount {
        get {
            // Reads the level of AccessoryExplain.current.accessoryData, so that object must exist
            // whenever this is read; both branches return 2.
            if (AccessoryExplain.current.accessoryData.lv < AccessoryData.MaxGrade)
            {
                return 2;
            }

            return 2;
        }
    }

    /// <summary>
    /// True when at least MergeItemCount entries are flagged merged, which means two or more.
    /// </summary>
    public static bool MegeItemFull { get {
            List<ACData> megedDatas = GetMergedDatas();
            if (megedDatas.Count < MergeItemCount)
            {
                return false;
            }

            return true;
        } }

    public static List<ACData> GetMergedDatas()
    {
        List<ACData> temp = new List<ACData>();
        JSONArray datas = currentOwnedAccessories;
        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];
           
            if (colunm[acData.merged.ToString()].AsBool)
            {
                ACData data = ConvertACData(colunm);
                temp.Add(data);
            }
        }

        return temp;
    }

    /// <summary>
    /// Clears merged on every node in place; like ChangeAllIsNewData, it does not call the setter.
    /// </summary>
    public static void MergeCanceled()
    {
        JSONArray datas = currentOwnedAccessories;

        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];

            colunm[acData.merged.ToString()] = "false";
        }
    }

    /// <summary>
    /// Rebuilds the array without any entry flagged merged and saves it through the setter; when
    /// nothing is flagged, the saved array keeps the same contents.
    /// </summary>
    public static void DeleteMergedItem()
    {
        JSONArray datas = currentOwnedAccessories; JSONArray filted = new JSONArray();
        for (int i = 0; i < datas.Count; i++)
        {
            JSONNode colunm = datas[i];

            bool delete = colunm[acData.merged.ToString()].AsBool;

            if (!delete)
            {
                filted.Add(colunm);
            }
        }

        currentOwnedAccessories = filted;
    }

    /// <summary>
    /// Defaults to 0 when nothing is stored. The setter writes the value as a string without
    /// calling SaveData.save.
    /// </summary>
    public static int currentSelectedAc_set
    {
        get
        {
            int value = 0;
            if (SaveData.data[AccessoryFile][currentSelectedAc_set_key] != null)
            {
                value = SaveData.data[AccessoryFile][currentSelectedAc_set_key].AsInt;
            }
            return value;
        }

        set
        {
            SaveData.data[AccessoryFile][currentSelectedAc_set_key] = value.ToString();
        }
    }
    private static readonly string currentSelectedAc_set_key = "currentSelectedAc_set";

    /// <summary>
    /// Reads each field by name from one node, turning the stored text into numbers and booleans
    /// through AsInt and AsBool.
    /// </summary>
    private static ACData ConvertACData(JSONNode colunm)
    {
        ACData data = new ACData();

        data.name = colunm[acData.name.ToString()].Value;
        data.lv = colunm[acData.lv.ToString()].AsInt;
        data.effectName1 = colunm[acData.effectName1.ToString()].Value;
        data.effectName2 = colunm[acData.effectName2.ToString()].Value;
        data.effectName3 = colunm[acData.effectName3.ToString()].Value;
        data.effectName4 = colunm[acData.effectName4.ToString()].Value;
        data.effectName5 = colunm[acData.effectName5.ToString()].Value;
        data.effectVal1 = colunm[acData.effectVal1.ToString()].AsInt;
        data.effectVal2 = colunm[acData.effectVal2.ToString()].AsInt;
        data.effectVal3 = colunm[acData.effectVal3.ToString()].AsInt;
        data.effectVal4 = colunm[acData.effectVal4.ToString()].AsInt;
        data.effectVal5 = colunm[acData.effectVal5.ToString()].AsInt;
        data.key = colunm[acData.key.ToString()].Value;
        data.merged = colunm[acData.merged.ToString()].AsBool;
        data.equiped = colunm[acData.equiped.ToString()].AsBool;
        data.acType = colunm[acData.acType.ToString()].AsInt;
        data.colorType = colunm[acData.colorType.ToString()].AsInt;
        // A node without a petSort field maps to PetSort.Nopet instead of being parsed.
        if (colunm[acData.petSort.ToString()] != null)
        {
            data.petSort = PetData.ParseEnum<PetData.PetSort>(colunm[acData.petSort.ToString()].Value);
        }
        else
        {
            data.petSort = PetData.PetSort.Nopet;
        }
        data.isNew = colunm[acData.isNew.ToString()].AsBool;
        data.tempDelete = colunm[acData.tempDelete.ToString()].AsBool;

        data.sellLocked = colunm[acData.sellLocked.ToString()].AsBool;
        data.repairCount = colunm[acData.repairCount.ToString()].AsInt;
        data.favorite = colunm[acData.favorite.ToString()].AsBool;

        data.repairFairyCount = colunm[acData.repairFairyCount.ToString()].AsInt;
        data.repairResetCount = colunm[acData.repairResetCount.ToString()].AsInt;
        data.equipSet = colunm[acData.equipSet.ToString()].AsInt;
        return data;
    }

    /// <summary>
    /// Builds a complete node from data, including sellLocked and equipSet. The key comes from
    /// GenerateKey rather than data.key, so the result gets a new key.
    /// </summary>
    private static JSONNode ConvertJsonData(ACData data)
    {
        JSONClass newColumn = new JSONClass();

        newColumn[acData.name.ToString()] = data.name;
        newColumn[acData.lv.ToString()] = data.lv.ToString();
        newColumn[acData.effectName1.ToString()] = data.effectName1;
        newColumn[acData.effectVal1.ToString()] = data.effectVal1.ToString();
        newColumn[acData.effectName2.ToString()] = data.effectName2;
        newColumn[acData.effectVal2.ToString()] = data.effectVal2.ToString();
        newColumn[acData.effectName3.ToString()] = data.effectName3;
        newColumn[acData.effectVal3.ToString()] = data.effectVal3.ToString();
        newColumn[acData.effectName4.ToString()] = data.effectName4;
        newColumn[acData.effectVal4.ToString()] = data.effectVal4.ToString();
        newColumn[acData.effectName5.ToString()] = data.effectName5;
        newColumn[acData.effectVal5.ToString()] = data.effectVal5.ToString();
        newColumn[acData.key.ToString()] = GenerateKey(data.effectName1, data.effectVal1.ToString());
        newColumn[acData.acType.ToString()] = data.acType.ToString();
        newColumn[acData.merged.ToString()] = data.merged.ToString();
        newColumn[acData.equiped.ToString()] = data.equiped.ToString();
        newColumn[acData.colorType.ToString()] = data.colorType.ToString();
        newColumn[acData.petSort.ToString()] = data.petSort.ToString();
        newColumn[acData.isNew.ToString()] = data.isNew.ToString();
        newColumn[acData.tempDelete.ToString()] = data.tempDelete.ToString();

        newColumn[acData.sellLocked.ToString()] = data.sellLocked.ToString();
        newColumn[acData.repairCount.ToString()] = data.repairCount.ToString();
        newColumn[acData.favorite.ToString()] = data.favorite.ToString();

        newColumn[acData.repairFairyCount.ToString()] = data.repairFairyCount.ToString();
        newColumn[acData.repairResetCount.ToString()] = data.repairResetCount.ToString();

        newColumn[acData.equipSet.ToString()] = data.equipSet.ToString();
        return newColumn;
    }

    #region acSlotC
    /// <summary>
    /// Defaults to false when nothing is stored; unlike currentSelectedAc_set, the setter saves
    /// right away.
    /// </summary>
    public static bool acSlotC_activate
    {
        get
        {
            bool value = false;
            if (SaveData.data[AccessoryFile][acSlotC_activate_key] != null)
            {
                value = SaveData.data[AccessoryFile][acSlotC_activate_key].AsBool;
            }
            return value;
        }

        set
        {
            SaveData.data[AccessoryFile][acSlotC_activate_key] = value.ToString();
            SaveData.save();
        }
    }
    private static readonly string acSlotC_activate_key = "acSlotC_activate";
    #endregion
}
