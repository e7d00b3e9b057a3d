/*
 * Holds the text keys and the language choice that every text lookup depends on. The player's
 * explicit choice lives in PlayerPrefs as a SelectedLanguage. currentLanguage turns it, or the
 * device language when nothing was chosen, into a Language, and TextParser uses that value to pick
 * a column. val passes a TextKey's name to TextParser.GetText, so each call resolves the language
 * afresh.
 */
using UnityEngine;

public class LocalizedString : MonoBehaviour {
    /// <summary>
    /// The numeric values matter because TextParser.GetStr reads column (int)language + 1: Korean
    /// uses column 1, English 2, Japaness 3 and Chiness 4. Reordering members shifts every lookup.
    /// </summary>
    public enum Language
    {
        Korean,
        English,
        Japaness,
        Chiness
    }

    /// <summary>
    /// NotSelected is 0, which is also what PlayerPrefs.GetInt returns for a missing key, so a
    /// fresh install reads as no choice made. The other members are one higher than their Language
    /// counterparts.
    /// </summary>
    public enum SelectedLanguage
    {
        NotSelected,
        Korean,
        English,
        Japaness,
        Chiness
    }

    public static readonly string localizedKey = "thisLocal";

    /// <summary>
    /// Member names are the row keys in the text file, matched exactly through ToString. Renaming a
    /// member breaks its lookup, while reordering members does not.
    /// </summary>
    public enum TextKey
    {
        FunThisGame,
        Yes,
        No,
        ReviewTitle,
        ReviewContext,
        GoReview,
        NextTime,
        UnRock,
        Terminate,
        AutoSave,
        PostStr,
        AppStoreURL,
        GooglePlayURL,
        AdTitle,
        VungleTitle,
        AdContext,
        AdShow,
        NowPrepare,
        OK,
        SaveFile,
        SaveFileComplete,
        LoadFile,
        GooglePlayLoginWarnnig,
        AdShowWait,
        PurchaseSuccess,
        PurchaseCancel,
        PurchaseFail,
        FairyAddedTitle,
        FairyAddedExplain,
        LowBattery,
        LoadFile2,
        RestoreData,
        RestoreError,
        NoData,
        BonusTitle,
        BonusTimeStone,
        BonusFairyStone,
        NoNickName,
        NickExist,
        InternetError,
        GameCenterLogIn,
        SeverError,
        CheatingDetacted,
        LogInError,   
        SellBtn,
        UpgradeBtn,
        TimeStoneBtn,
        PetBtn,
        ShopBtn,
        NotEnoughFairyStone,
        NotEnoughTimeStone,
        UseFairyStone,
        NextEffectInt,
        NextEffect,
        BBS,
        Facebook,
        Twitter,
        PageGood,
        LeaderBoard,
        RestoreMenu,
        CloudSave,
        CloudRestore,
        CloudMange,
        MusicOff,
        EffectSoundOff,
        RowBatteryMode,
        MaxLv,
        FairyBless,
        FairyBlessEffect,
        FreeUse,
        ManagerSpeedTitle,
        MaxSpeed,
        ManagerSpeed,
        ManagerSpeedEffect,
        GetGold,
        FairyUpgrade,
        FariyUpgradeEffect,
        FariyUpgradeEffectMax,
        ChargeFairyStone,
        FairyStone,
        GoldPurchase,
        Close,
        TaxNotificate,
        FacebookPageId,
        SaveFileNotMatched,
        LangugeSelect,
        SellAll,
        Congratulation,
        Payment,
        MyRank,
        RankTab,
        ManagerCostume,
        NeedInternet,
        FileCertificateFail,
        EndingCredit,
        Purchase,
        PurchaseEventTitle,
        PurchaseEventContext,
        DoubleChanceTitle,
        DoubleChanceContext,
        BossTicket,
        BonusBossTicket,
        GameTitle
    }

    public static readonly string currentLocale = "currentLocale";
    public static readonly string selectedLanguage_key = "selectedLanguage";

    public static Language currentLanguage
    {
        get
        {
            SelectedLanguage selectedLang = selectedLanguage;
            Language local = Language.Korean;
            // With no saved choice, only Korean and Japanese device languages get their own text;
            // any other device language, Chinese included, falls back to English.
            if (selectedLang == SelectedLanguage.NotSelected)
            {
                SystemLanguage systemLang = Application.systemLanguage;
                if (systemLang == SystemLanguage.Korean)
                    local = Language.Korean;
                else if (systemLang == SystemLanguage.Japanese)
                    local = Language.Japaness;
                else if (systemLang == SystemLanguage.English)
                    local = Language.English;
                else
                    local = Language.English;
            }
            else
            {
                // A saved Chiness choice also resolves to English, so this getter never returns
                // Language.Chiness.
                if (selectedLang == SelectedLanguage.Korean)
                    local = Language.Korean;
                else if (selectedLang == SelectedLanguage.Japaness)
                    local = Language.Japaness;
                else if (selectedLang == SelectedLanguage.Chiness)
                    local = Language.English;
                else
                    local = Language.English;
            }

            return local;
        }
    }

    public static SelectedLanguage selectedLanguage {
        get
        {
            int lang = PlayerPrefs.GetInt(selectedLanguage_key);
            return (SelectedLanguage)lang;
        }
        set
        {
            int lang = (int)value;
            PlayerPrefs.SetInt(selectedLanguage_key, lang);
            // PlayerPrefs.Save writes the choice to disk immediately rather than waiting for the
            // application to quit.
            PlayerPrefs.Save();
        }
    }
    public static Language CurrentLocale
    {
        get
        {
            // Reads 0, which is Korean, when the key was never set; currentLanguage does not read
            // this value.
            int locale = PlayerPrefs.GetInt(currentLocale);
            return (Language)locale;
        }
        set
        {
            int locale = (int)value;
            // Unlike selectedLanguage, this setter does not call PlayerPrefs.Save.
            PlayerPrefs.SetInt(currentLocale, locale);
        }
    }
    public static string val ( TextKey text_key)
    {
        // A key with no matching row gives null.
        return TextParser.GetText(text_key.ToString());
    }



    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
