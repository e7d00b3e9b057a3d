using SimpleJSON;

/// <summary>
/// Bundled data tables: the raw CSV text of a table, and the item and upgrade-cost tables as JSON,
/// parsed once and kept.
/// </summary>
public static class CSVParser
{
    private static readonly string itemFileName = "Item - data";
    private static readonly string dealUpgradeFileName = "Upgrade - deal";
    private static readonly string equipUpgradeFileName = "Upgrade - equip";

    private static JSONClass itemData;
    private static JSONArray dealUpgradeData;
    private static JSONArray equipUpgradeData;

    public static string getCSVData(string fileName)
    {
        return FileSystem.ReadResourceOriginalFile(fileName);
    }

    /// <summary>
    /// { "&lt;ItemSort&gt;": { "price": int, "rate": int } }, from the columns name, price, rate.
    /// </summary>
    public static JSONNode ItemData
    {
        get
        {
            if (itemData is null)
            {
                itemData = new JSONClass();
                string[] lines = getCSVData(itemFileName).Split('\n');
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] cols = lines[i].Split(',');
                    JSONClass item = new JSONClass();
                    item[global::ItemData.price_key] = cols[1];
                    item[global::ItemData.rate_key] = cols[2];
                    itemData[cols[0]] = item;
                }
            }
            return itemData;
        }
    }

    /// <summary>
    /// Row i is the cost of deal level i+1.
    /// </summary>
    public static JSONNode DealUpgradeData
    {
        get
        {
            if (dealUpgradeData is null)
                dealUpgradeData = costRows(dealUpgradeFileName);
            return dealUpgradeData;
        }
    }

    /// <summary>
    /// Row i is the cost of going from EquipType i to i+1.
    /// </summary>
    public static JSONNode EquipUpgradeData
    {
        get
        {
            if (equipUpgradeData is null)
                equipUpgradeData = costRows(equipUpgradeFileName);
            return equipUpgradeData;
        }
    }

    /// <summary>
    /// Columns: level, then pairs of ItemSort name and amount. Each line becomes an array of
    /// { "key": name, "value": amount }.
    /// </summary>
    private static JSONArray costRows(string fileName)
    {
        JSONArray rows = new JSONArray();
        string[] lines = getCSVData(fileName).Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cols = lines[i].Split(',');
            JSONArray row = new JSONArray();
            for (int c = 1; c + 1 < cols.Length; c += 2)
            {
                JSONClass cost = new JSONClass();
                cost["key"] = cols[c];
                cost["value"] = cols[c + 1];
                row.Add(cost);
            }
            rows.Add(row);
        }
        return rows;
    }
}
