/// <summary>
/// Equipment names from "Talk - equipText", one row per EquipType name.
/// </summary>
public static class EquipText {
    public static string EquipName(EquipData.EquipType type) {
        return TextParser.GetEquipText(type.ToString());
    }
}
