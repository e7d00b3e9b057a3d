/// <summary>
/// Fairy lines from "Talk - fairyText"; the enum names are the row keys.
/// </summary>
public static class FairyText {
    public enum FairyTextSort {
        FairyTalk1, FairyTalk2, FairyTalk3, FairyTalk4, FairyTalk5, FairyTalk6,
        Scream, Scream2, Scream3, Scream4, Scream5
    }

    public static string GetFairyText(FairyTextSort sort) {
        return TextParser.GetFairyText(sort.ToString());
    }
}
