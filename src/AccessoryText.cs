/// <summary>
/// Accessory texts from "Talk - accessory". The enum names and the AccessoryData.Ability names are
/// the row keys, typos included.
/// </summary>
public static class AccessoryText {
    public enum AccessoryTextEnum {
        accessory, accessorySetChange, addFavorite, buyNewAccessroySet, confrimLv, equip, equiped,
        fullAccessory, getAccessory, getFairyExplain, getTimeExplain, gradeWarning, heroSetting,
        highGrade, lowGrade, maxCapacity, mergeAccessory, mergeExplain, mergeExplain2, mergeGo,
        mergeStart, neckLv1, neckLv2, removeFavorite, repair, repairCount, repairNotiFairy,
        repairNotiTime, repairReset, repairtExplain, ringLv1, ringLv2, sellAccessory, sellLocked,
        sellUnLocked, showHero
    }

    public static string GetText(AccessoryTextEnum key) {
        return TextParser.GetAccessoryText(key.ToString());
    }

    /// <summary>
    /// The effect template of an AccessoryData.Ability name.
    /// </summary>
    public static string GetText(string key) {
        return TextParser.GetAccessoryText(key);
    }
}
