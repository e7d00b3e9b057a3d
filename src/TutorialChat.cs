/// <summary>
/// Scripted talks from "Talk - tutorial" and "Talk - story", played through CommunicationControl.
/// Each explanation plays once; the flags live under the "TutorialChat" node of the save file. The
/// callback always runs, after the talk or at once when it was already shown, and may be null.
/// </summary>
public static class TutorialChat {
    static readonly string TutorialChat_key = "TutorialChat";
    public static readonly string FirstTimeLoad_key = "FirstTimeLoad";

    /// <summary>
    /// True until the first launch's intro talk has ended.
    /// </summary>
    public static bool FirstTimeLoaded {
        get { return getFlag("FirstTimeLoaded", true); }
        set { setFlag("FirstTimeLoaded", value); }
    }

    public static bool EndingShowed {
        get { return getFlag("EndingShowed", false); }
    }

    public static void FairyReward1(System.Action onEnd) {
        PlayOnce("FairyReward1", onEnd);
    }

    public static void BossbattleExplain1() {
        PlayOnce("BossbattleExplain1", null);
    }

    public static void BossbattleExplain2(System.Action onEnd) {
        PlayOnce("BossbattleExplain2", onEnd);
    }

    public static void BossbattleExplain3(System.Action onEnd) {
        PlayOnce("BossbattleExplain3", onEnd);
    }

    public static void Ending1(System.Action onEnd) {
        CommunicationControl.TalkingStart(TextParser.GetTalkItem(TextParser.StoryFile, "Ending1"), false, onEnd);
    }

    /// <summary>
    /// The ending counts as shown from here, after the credits.
    /// </summary>
    public static void Ending2(System.Action onEnd) {
        setFlag("EndingShowed", true);
        CommunicationControl.TalkingStart(TextParser.GetTalkItem(TextParser.StoryFile, "Ending2"), false, onEnd);
    }

    static void PlayOnce(string key, System.Action onEnd) {
        if (getFlag(key, false)) {
            if (onEnd != null)
                onEnd();
            return;
        }
        setFlag(key, true);
        CommunicationControl.TalkingStart(TextParser.GetTalkItem(TextParser.tutorialTalkFile, key), false, onEnd);
    }

    static bool getFlag(string key, bool defaultValue) {
        if (SaveData.data[TutorialChat_key][key] != null)
            return SaveData.data[TutorialChat_key][key].AsBool;
        return defaultValue;
    }

    static void setFlag(string key, bool value) {
        SaveData.data[TutorialChat_key][key] = value.ToString();
        SaveData.save();
    }
}
