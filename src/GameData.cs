using UnityEngine;

/// <summary>
/// Stage, hero, fairy and shop state read by the scripts. Every value lives under the "GameData"
/// node of the save file; each setter saves and raises the event its listeners wait for.
/// </summary>
public static class GameData {
    static readonly string GameData_key = "GameData";
    public delegate void GameDataEvent();
    public static event GameDataEvent heroAttackUpEvent;
    public static event GameDataEvent heroCriticalRateEvent;
    public static event GameDataEvent heroHpUpEvent;
    public static event GameDataEvent fairyCountChanged;
    public static event GameDataEvent fairyRewardAmountGoldChanged;
    public static event GameDataEvent fairyRewardLvChanged;
    public static event GameDataEvent addedFairyEvent;

    #region Stage and levels
    /// <summary>
    /// Starts at 1. A new stage's enemy is alive, so setting the stage clears enemyDied.
    /// </summary>
    public static int CurrentStage {
        get { return getData("CurrentStage", 1); }
        set {
            saveData("CurrentStage", value.ToString());
            enemyDied = false;
        }
    }

    /// <summary>
    /// True once the saved stage's enemy is dead, so the next launch resumes on the next stage.
    /// </summary>
    public static bool enemyDied {
        get { return getBool("enemyDied", false); }
        set { saveData("enemyDied", value.ToString()); }
    }

    public static int HeroAttackLV {
        get { return getData("HeroAttackLV", 1); }
        set {
            saveData("HeroAttackLV", value.ToString());
            if (heroAttackUpEvent != null)
                heroAttackUpEvent();
        }
    }

    public static int HeroHpLv {
        get { return getData("HeroHpLv", 0); }
        set {
            saveData("HeroHpLv", value.ToString());
            if (heroHpUpEvent != null)
                heroHpUpEvent();
        }
    }

    public static int CurrentPotionLv {
        get { return getData("CurrentPotionLv", 0); }
    }
    #endregion

    #region Hero stats
    public static long HeroAttackPoint {
        get { return UpgradeData.HeroAttackPoint(HeroAttackLV); }
    }

    public static long HeroMaxHP {
        get { return UpgradeData.HeroMaxHp(HeroHpLv); }
    }

    public static float HeroAttackSpeed {
        get { return 1f; }
    }

    /// <summary>
    /// Base critical chance in percent; equipment, accessories and pets add to it in HeroControl.
    /// </summary>
    public static float HeroCriticalRate {
        get { return 5f; }
    }
    #endregion

    #region Fairies
    public static int FairyCount {
        get { return getData("FairyCount", 0); }
        set {
            saveData("FairyCount", value.ToString());
            if (fairyCountChanged != null)
                fairyCountChanged();
        }
    }

    /// <summary>
    /// Each AddedFairyLv step past the first adds UpgradeData.AddedFairyAmount fairies.
    /// </summary>
    public static int AddedFairyCount {
        get { return (AddedFairyLv - 1) * UpgradeData.AddedFairyAmount; }
    }

    /// <summary>
    /// One-based: level n costs UpgradeData.FairyRewardAmount[n-1].
    /// </summary>
    public static int FairyRewardLv {
        get { return getData("FairyRewardLv", 1); }
        set {
            saveData("FairyRewardLv", value.ToString());
            if (fairyRewardLvChanged != null)
                fairyRewardLvChanged();
        }
    }

    public static long FairyRewardAmount {
        get {
            long val = 0;
            if (SaveData.data[GameData_key]["FairyRewardAmount"] != null)
                val = System.Convert.ToInt64(SaveData.data[GameData_key]["FairyRewardAmount"].Value);
            return val;
        }
        set {
            saveData("FairyRewardAmount", value.ToString());
            if (fairyRewardAmountGoldChanged != null)
                fairyRewardAmountGoldChanged();
        }
    }

    /// <summary>
    /// One-based like FairyRewardLv: level n costs UpgradeData.AddedFairyStoneAmount[n-1].
    /// </summary>
    public static int AddedFairyLv {
        get { return getData("AddedFairyLv", 1); }
        set {
            saveData("AddedFairyLv", value.ToString());
            if (addedFairyEvent != null)
                addedFairyEvent();
        }
    }
    #endregion

    #region Deal level and fairy shop
    public static int currentDealLv {
        get { return getData("currentDealLv", 0); }
        set { saveData("currentDealLv", Mathf.Min(value, UpgradeData.MaxDealLv).ToString()); }
    }

    /// <summary>
    /// Seconds of blessing left.
    /// </summary>
    public static int BlessRemainTime {
        get { return getData("BlessRemainTime", 0); }
        set { saveData("BlessRemainTime", value.ToString()); }
    }

    public static bool NowBlessTime {
        get { return BlessRemainTime > 0; }
    }

    /// <summary>
    /// The first blessing is free.
    /// </summary>
    public static bool freeFairyBless {
        get { return getBool("freeFairyBless", true); }
        set { saveData("freeFairyBless", value.ToString()); }
    }

    public static int SlaveSpeedLv {
        get { return getData("SlaveSpeedLv", 0); }
        set { saveData("SlaveSpeedLv", Mathf.Min(value, UpgradeData.MaxSlaveSpeedLv).ToString()); }
    }

    /// <summary>
    /// Multiplier of the helper's speed: level 2 gives 1 + 2 * 0.5 = 2.
    /// </summary>
    public static float AddedSlaveSpeed {
        get { return 1f + SlaveSpeedLv * UpgradeData.SlaveSpeedUpAmount; }
    }

    /// <summary>
    /// The next level's price: 100 fairy stones times that level.
    /// </summary>
    public static int SlaveSpeedUpgradeAmountFairyStone {
        get { return UpgradeData.SlaveSpeedUpStoneAmount * (SlaveSpeedLv + 1); }
    }
    #endregion

    #region Other
    /// <summary>
    /// Seconds left on the ad cooldowns, written on every tick.
    /// </summary>
    public static int AdCoolTime {
        get { return getData("AdCoolTime", 0); }
        set { saveData("AdCoolTime", value.ToString()); }
    }

    public static int vungleAdCoolTime {
        get { return getData("vungleAdCoolTime", 0); }
        set { saveData("vungleAdCoolTime", value.ToString()); }
    }

    /// <summary>
    /// The platform sign-in name; null or empty when the player is not signed in.
    /// </summary>
    public static string nickName {
        get { return NativeControl.UserName; }
    }

    public static bool policyok {
        get { return getBool("policyok", false); }
        set { saveData("policyok", value.ToString()); }
    }

    public static bool privacyok {
        get { return getBool("privacyok", false); }
        set { saveData("privacyok", value.ToString()); }
    }

    /// <summary>
    /// Time travel: back to stage 1 with the stage progress (hero and deal levels, caught
    /// fairies) reset. Fairy-stone purchases stay.
    /// </summary>
    public static void GameDataReset() {
        CurrentStage = 1;
        currentDealLv = 0;
        FairyCount = 0;
        HeroHpLv = 0;
        HeroAttackLV = 1;
        if (heroCriticalRateEvent != null)
            heroCriticalRateEvent();
    }
    #endregion

    private static void saveData( string key, string value ) {
        SaveData.data[GameData_key][key] = value;
        SaveData.save();
    }

    /// <summary>
    /// A missing key returns the default.
    /// </summary>
    private static int getData( string key, int defaultValue ) {
        int val = defaultValue;
        if ( SaveData.data[GameData_key][key] != null )
            val = SaveData.data[GameData_key][key].AsInt;
        return val;
    }

    private static bool getBool( string key, bool defaultValue ) {
        bool val = defaultValue;
        if ( SaveData.data[GameData_key][key] != null )
            val = SaveData.data[GameData_key][key].AsBool;
        return val;
    }
}
