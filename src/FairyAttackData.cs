using SimpleJSON;

/// <summary>
/// Fairy attack state, under the "FairyAttackData" node of the save.
/// </summary>
public static class FairyAttackData
{
    static readonly string FairyAttackData_key = "FairyAttackData";
    static readonly string FairyAttackLv_key = "FairyAttackLv";

    /// <summary>
    /// Starts at level 1.
    /// </summary>
    public static int FairyAttackLv
    {
        get
        {
            JSONNode n = SaveData.data[FairyAttackData_key][FairyAttackLv_key];
            return n != null ? n.AsInt : 1;
        }
    }

    /// <summary>
    /// The fairies at home, earning gold: every fairy, as none is out attacking.
    /// </summary>
    public static int LeftFairycount
    {
        get
        {
            return GameData.FairyCount + GameData.AddedFairyCount;
        }
    }
}
