/*
 * Loads the accessory effect table from a CSV asset and caches one list per grade.
 * getAccessoryData returns a cached list when it holds rows. Otherwise it parses every line, keeps
 * the rows whose first column equals the requested grade, and maps the columns by DataKey order.
 * It takes the display name from the column of the current language and stores the list in the
 * matching Grade field.
 */
using System.Collections.Generic;
using UnityEngine;

public class AccessoryData : MonoBehaviour {

    /// <summary>
    /// These names are compared as text with the CSV name column; AccessoryControl matches petSkill
    /// through ToString.
    /// </summary>
    public enum Ability
    {
        attackPer,
        attackPnt,
        hpPer,
        hpPnt,
        hpPotionPer,
        dpEffectIncrease,
        itemCostIncrease,
        criticalPer,
        criticalDmg,
        regenPer,
        regenPnt,
        dpCoolReduce,
        itemDropCount,
        petSkill,
        fairyblessDiscount,
        buyGoldDiscount,
        reduceEquipUpgrade,
        reduceDealUpgrade,
        fairygold,
        allpetSkill
    }

    /// <summary>
    /// Column indexes of a CSV row: grade 0, name 1, effectMin 2, effectMax 3, chance 4,
    /// allowOvelap 5, then kor, eng and jpn at 6 to 8.
    /// </summary>
    public enum DataKey
    {
        grade,
        name,
        effectMin,
        effectMax,
        chance,
        allowOvelap,
        kor,
        eng,
        jpn
    }

    private static readonly string fileName = "Accessory - data";
    /// <summary>
    /// The highest grade, which is also the number of effects rolled on a grade 5 accessory.
    /// </summary>
    public static readonly int MaxGrade = 5;
    public static List<AcsrInfo> Grade1;
    public static List<AcsrInfo> Grade2;
    public static List<AcsrInfo> Grade3;
    public static List<AcsrInfo> Grade4;
    public static List<AcsrInfo> Grade5;

    public static List<AcsrInfo> getAccessoryData(int lv)
    {
        // Grades above 5 log an error and return null. Grades below 1 still parse the file, but
        // they return null and are not cached.
        if (lv > AccessoryData.MaxGrade)
        {
            Debug.LogError("Accessory grade must be smaller than Maxlv");
            return null;
        }

        // An empty cached list counts as missing and triggers a reparse.
        if (lv == 1 && Grade1 != null && Grade1.Count > 0)
        {
            return Grade1;
        }
        if (lv == 2 && Grade2 != null && Grade2.Count > 0)
        {
            return Grade2;
        }
        if (lv == 3 && Grade3 != null && Grade3.Count > 0)
        {
            return Grade3;
        }
        if (lv == 4 && Grade4 != null && Grade4.Count > 0)
        {
            return Grade4;
        }
        if (lv == 5 && Grade5 != null && Grade5.Count > 0)
        {
            return Grade5;
        }

        string fileData = CSVParser.getCSVData(fileName);

        string[] lines = fileData.Split('\n');

        List<AcsrInfo> data = new List<AcsrInfo>();

        LocalizedString.Language currentLan = LocalizedString.currentLanguage;

        // Row 0 is the header. Each following line must have a numeric first column, or int.Parse
        // throws; empty lines, such as the one after a trailing newline, are skipped.
        for (int k = 1; k < lines.Length; k++)
        {

            string currLine = lines[k];
            if (currLine.Trim().Length == 0) continue;



            string[] rows = currLine.Split(',');
            string gradeStr = rows[(int)DataKey.grade];
            int grade = int.Parse(gradeStr);

            if (grade == lv)
            {

                AcsrInfo aData;

                aData = new AcsrInfo();
                aData.grade = grade;
                // Column 0, the grade, is already parsed; columns past 8 match no key and are
                // ignored.
                for (int r = 1; r < rows.Length; r++)
                {
                    string getString = rows[r];
                    if (r == (int)DataKey.name)
                    {
                        aData.name = getString;
                    }
                    if (r == (int)DataKey.effectMin)
                    {
                        aData.effectMin = int.Parse(getString);
                    }
                    if (r == (int)DataKey.effectMax)
                    {
                        aData.effectMax = int.Parse(getString);
                    }
                    if (r == (int)DataKey.chance)
                    {
                        aData.chance = int.Parse(getString);
                    }
                    // Only the exact text "1" means true; anything else, including "true", gives
                    // false.
                    if (r == (int)DataKey.allowOvelap)
                    {
                        bool iTrue = false;
                        if(getString == "1")
                        {
                            iTrue = true;
                        }
                        aData.allowOvelap = iTrue;
                    }


                    // Only the current language's column fills displayName, so a cached list keeps
                    // the names of the language that was active when it was parsed.
                    if (currentLan == LocalizedString.Language.Korean && r == (int)DataKey.kor)
                    {
                        aData.displayName = getString;
                    }
                    if (currentLan == LocalizedString.Language.English && r == (int)DataKey.eng)
                    {
                        aData.displayName = getString;
                    }
                    if (currentLan == LocalizedString.Language.Japaness && r == (int)DataKey.jpn)
                    {
                        aData.displayName = getString;
                    }
                }
                data.Add(aData);

            }

        }

        // Stores the parsed list in the grade's cache; the list is empty when no row has this
        // grade.
        if (lv == 1)
        {
            Grade1 = data;
            return Grade1;
        }
        if (lv == 2)
        {
            Grade2 = data;
            return Grade2;
        }
        if (lv == 3)
        {
            Grade3 = data;
            return Grade3;
        }
        if (lv == 4)
        {
            Grade4 = data;
            return Grade4;
        }
        if (lv == 5)
        {
            Grade5 = data;
            return Grade5;
        }
        return null;

    }

}
