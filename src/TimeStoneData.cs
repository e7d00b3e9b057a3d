/*
 * Holds time stone upgrades as static properties stored in the TimeStoneData node of SaveData, and
 * every write is saved at once. Most upgrades pair a level with a stone cost. The level setter
 * clamps to its maximum from UpgradeData, raises the stored cost by its rate and saves the level;
 * for speed, HP and recovery it also raises an event so listeners can react. Cost getters treat a
 * stored 0 or a missing entry as the base cost. Effect properties derive bonuses from the current
 * level.
 */
using UnityEngine;

public class TimeStoneData : MonoBehaviour {
    //Time Stone Data
    public static bool NowTimeTrevelEvent;
    static readonly string TimeStoneData_key = "TimeStoneData";
    /// <summary>
    /// These parameterless callbacks are raised after the matching level is saved. Each is checked
    /// for null first, because an event with no subscribers is null.
    /// </summary>
    public delegate void TimeStoneEvent();
    public static event TimeStoneEvent hpUpEvent;
    public static event TimeStoneEvent heroSpeedUpEvent;
    public static event TimeStoneEvent heroRecoverUpEvent;
    static readonly string SpeedLv_key = "SpeedLv";
    public static int SpeedLv {
        get {
            return getData(SpeedLv_key);
        }
        set {
            int val = value;
            // Values at or above 30 are stored as 30. The cost is raised on every assignment,
            // before the clamped level is saved.
            if (val >= UpgradeData.TimeStoneSpeedUpMax)
                val = UpgradeData.TimeStoneSpeedUpMax;
            // This reads, adds and writes back. With nothing stored the getter gives 5, so the
            // first purchase stores 6.
            SpeedUpgradeAmountTimeStone += UpgradeData.TimeStoneSpeedUpStoneAmountRate;
            saveData(SpeedLv_key, val.ToString());
            if (heroSpeedUpEvent != null)
                heroSpeedUpEvent();
        }
    }

    public static float AddedSpeed {
        get {
            // Each level adds 10 percent: level 3 gives 30, which returns a multiplier of 1.3.
            int upAmount = SpeedLv * UpgradeData.TimeStoneSpeedUpBase;
            return 1 + (upAmount * 0.01f);
        }
    }

    static readonly string SpeedUpgradeAmountTimeStone_key = "SpeedUpgradeAmountTimeStone";
    public static int SpeedUpgradeAmountTimeStone {
        get {
            int val = getData(SpeedUpgradeAmountTimeStone_key);
            // Zero doubles as "not stored", so a saved 0 also reads back as the base cost.
            if (val == 0)
                val = UpgradeData.TimeStoneSpeedUpAmountBase;
            return val;
        }
        set {
            saveData(SpeedUpgradeAmountTimeStone_key, value.ToString());
        }
    }

    static readonly string HpUpSkill_key = "HpUp";
    public static int HpUpSkillPer_lv {
        get {
            return getData(HpUpSkill_key);
        }
        set {
            int val = value;
            // Capped at 100. As with speed, the stone cost grows by 1 on each assignment.
            if (val >= UpgradeData.TimeStoneHpUpMax)
                val = UpgradeData.TimeStoneHpUpMax;
            HpUpSkillUpStoneAmount += UpgradeData.TimeStoneHpUpStoneAmountRate;
            saveData(HpUpSkill_key, val.ToString());
            if (hpUpEvent != null)
                hpUpEvent();
        }
    }
    public static float HpUpSkillPer {
        get {
            // Level 5 gives 50, so this returns 1.5.
            int upAmount = HpUpSkillPer_lv * UpgradeData.TimeStoneHpUpBase;
            return 1 + (upAmount * 0.01f);
        }
    }

    static readonly string HpUpSkillUpStoneAmount_key = "HpUpSkillUpStoneAmount";
    public static int HpUpSkillUpStoneAmount {
        get {
            int val = getData(HpUpSkillUpStoneAmount_key);
            if (val == 0)
                val = UpgradeData.TimeStoneHpUpAmountBase;
            return val;
        }
        set {
            saveData(HpUpSkillUpStoneAmount_key, value.ToString());
        }
    }

    static readonly string RecoverHpPerSec_lv_key = "RecoverHpPerSec_lv";
    public static int RecoverHpPerSec_lv {
        get {
            return getData(RecoverHpPerSec_lv_key);
        }
        set {
            int val = value;
            if (val >= UpgradeData.TimeStoneRecoverMax)
                val = UpgradeData.TimeStoneRecoverMax;

            RecoverHpPerSecUpAmount += UpgradeData.TimeStoneRecoverStoneAmountRate;
            saveData(RecoverHpPerSec_lv_key, val.ToString());
            if (heroRecoverUpEvent != null)
                heroRecoverUpEvent();
        }
    }

    public static int RecoverHpPerSec {
        get {
            // Recovery per second is the triangular number of the level: level 4 gives 1+2+3+4 =
            // 10.
            return UpgradeData.TimeStoneReCoverAmount(RecoverHpPerSec_lv);
        }
    }

    static readonly string RecoverHpPerSecUpAmount_key = "RecoverHpPerSecUpAmount";
    public static int RecoverHpPerSecUpAmount {
        get {
            int val = getData(RecoverHpPerSecUpAmount_key);
            if (val == 0)
                val = UpgradeData.TimeStoneRecoverAmountBase;
            return val;
        }
        set {
            saveData(RecoverHpPerSecUpAmount_key, value.ToString());
        }
    }

    static readonly string PotionReduceCoolTime_lv_key = "PotionReduceCoolTime_lv";
    static readonly string PotionCooltimeStoneAmount_key = "PotionCooltimeStoneAmount";
    public static int PotionReduceCoolTime_lv {
        get {
            return getData(PotionReduceCoolTime_lv_key);
        }
        set {
            int val = value;
            // Capped at 20. Unlike the speed, HP and recovery setters, this one raises no event.
            if (val >= UpgradeData.TimeStonePotionCoolTimeReduceMax)
                val = UpgradeData.TimeStonePotionCoolTimeReduceMax;

            PotionCooltimeStoneAmount += UpgradeData.TimeStonePotionCoolTimeReduceStoneAmountRate;
            saveData(PotionReduceCoolTime_lv_key, val.ToString());
        }
    }
    public static int PotionReduceCoolTime {
        get {
            // One unit per level, so level 20 gives 20.
            return PotionReduceCoolTime_lv * UpgradeData.TimeStonePotionCoolTimeReduceBase;
        }
    }

    public static int PotionCooltimeStoneAmount {
        get {
            int val = getData(PotionCooltimeStoneAmount_key);
            if (val == 0)
                val = UpgradeData.TimeStonePotionCoolTimeReduceUpAmountBase;
            return val;
        }
        set {
            saveData(PotionCooltimeStoneAmount_key, value.ToString());
        }
    }

    static readonly string currentDragonPotionLv_key = "currentDragonPotionLv";
    public static int currentDragonPotionLv {
        get {
            return getData(currentDragonPotionLv_key);
        }
        set {
            int val = value;
            if ( val >= UpgradeData.TimeStoneDragonPotionEffectUpMax )
                val = UpgradeData.TimeStoneDragonPotionEffectUpMax;

            // The level is capped at 30 and raises no event; the cost rises by 1 on each
            // assignment.
            DragonPotionUpgradeCost += UpgradeData.TimeStoneDragonPotionEffectUpStoneAmountRate;
            saveData( currentDragonPotionLv_key, val.ToString() );
        }
    }

    public static float DragonPotionPowerUpEffect {
        get {
            // Base 2 plus 0.3 per level: level 2 gives 2.6 and level 30 gives 11.
            return UpgradeData.DragonPotionBaseEffect + ( currentDragonPotionLv * UpgradeData.TimeStoneDragonPotionEffectUpBase * 0.01f );
        }
    }

    /// <summary>
    /// Starts at 5 stones when unset; BerserkUpgradeCell displays this value.
    /// </summary>
    static readonly string DragonPotionUpgradeCost_key = "DragonPotionUpgradeCost";
    public static int DragonPotionUpgradeCost {
        get {
            int val = getData( DragonPotionUpgradeCost_key );
            if ( val == 0 )
                val = UpgradeData.TimeStoneDragonPotionEffectUpUpAmountBase;
            return val;
        }
        set {
            saveData( DragonPotionUpgradeCost_key, value.ToString() );
        }
    }

    static readonly string DragonPotionReduceCoolTime_lv_key = "DragonPotionReduceCoolTime_lv";
    static readonly string DragonPotionCooltimeStoneAmount_key = "DragonPotionCooltimeStoneAmount";
    public static int DragonPotionReduceCoolTime_lv {
        get {
            return getData( DragonPotionReduceCoolTime_lv_key );
        }
        set {
            int val = value;
            // Capped at 18 levels of 10 units each, so DragonPotionReduceCoolTime reaches at most
            // 180.
            if ( val >= UpgradeData.TimeStoneDragonPotionCoolTimeReduceMax )
                val = UpgradeData.TimeStoneDragonPotionCoolTimeReduceMax;

            DragonPotionCooltimeStoneAmount += UpgradeData.TimeStoneDragonPotionCoolTimeReduceStoneAmountRate;
            saveData( DragonPotionReduceCoolTime_lv_key, val.ToString() );
        }
    }
    public static int DragonPotionReduceCoolTime {
        get {
            return DragonPotionReduceCoolTime_lv * UpgradeData.TimeStoneDragonPotionCoolTimeReduceBase;
        }
    }

    public static int DragonPotionCooltimeStoneAmount {
        get {
            int val = getData( DragonPotionCooltimeStoneAmount_key );
            if ( val == 0 )
                val = UpgradeData.TimeStoneDragonPotionCoolTimeReduceUpAmountBase;
            return val;
        }
        set {
            saveData( DragonPotionCooltimeStoneAmount_key, value.ToString() );
        }
    }

    static readonly string TimeTravel_key = "TimeTravel";
    /// <summary>
    /// Reads the node directly with a default of 0; the setter writes and saves at once, like
    /// saveData.
    /// </summary>
    public static int TimeTravelTime {
        get {
            int val = 0;
            if ( SaveData.data[TimeStoneData_key][TimeTravel_key] != null )
                val = SaveData.data[TimeStoneData_key][TimeTravel_key].AsInt;
            return val;
        }
        set {
            SaveData.data[TimeStoneData_key][TimeTravel_key] = value.ToString();
            SaveData.save();
        }
    }

    static readonly string clearTime_key = "clearTime";
    public static int clearTime {
        get {
            int val = 0;
            if ( SaveData.data[TimeStoneData_key][clearTime_key] != null )
                val = SaveData.data[TimeStoneData_key][clearTime_key].AsInt;
            return val;
        }
        set {
            SaveData.data[TimeStoneData_key][clearTime_key] = value.ToString();
            SaveData.save();
        }
    }

    static readonly string FingerProtectLv_key = "FingerProtectLv";
    public static int FingerProtectLv {
        get {
            // Defaults to 1 rather than 0, so a fresh save starts at level 1 with no effect.
            int val = 1;
            if ( SaveData.data[TimeStoneData_key][FingerProtectLv_key] != null )
                val = SaveData.data[TimeStoneData_key][FingerProtectLv_key].AsInt;
            return val;
        }
        set {
            SaveData.data[TimeStoneData_key][FingerProtectLv_key] = value.ToString();
            SaveData.save();
        }
    }

    public static int FingerProtectEffect {
        get {
            // Level 1 gives 0 and level 3 gives 20. The next-level value is one step of 10 ahead.
            return UpgradeData.TimeStoneFingerProtectUpBase * (FingerProtectLv - 1);
        }
    }

    public static int FingerProtectNextEffect {
        get {
            return UpgradeData.TimeStoneFingerProtectUpBase * FingerProtectLv;
        }
    }

    public static int FingerProtectLvUpAmount {
        get {
            // The cost grows linearly: 25 at level 1, 50 at level 2.
            return UpgradeData.TimeStoneFingerProtectUpAmount * FingerProtectLv;
        }
    }


    /// <summary>
    /// Writes the value as a string and saves all of SaveData at once, so every property assignment
    /// triggers a save.
    /// </summary>
    private static void saveData( string key, string value ) {
        SaveData.data[TimeStoneData_key][key] = value;
        SaveData.save();
    }

    /// <summary>
    /// Returns 0 when the entry is absent, which the cost getters read as "use the base amount".
    /// </summary>
    private static int getData( string key ) {
        int val = 0;
        if ( SaveData.data[TimeStoneData_key][key] != null )
            val = SaveData.data[TimeStoneData_key][key].AsInt;
        return val;
    }
}
