/// <summary>
/// One row of "Accessory - data": an ability of a grade, its effect range, draw chance and display name.
/// </summary>
public class AcsrInfo
{
    public int grade;
    public string name;
    public int effectMin;
    public int effectMax;
    public int chance;
    public bool allowOvelap;
    public string displayName;
}
