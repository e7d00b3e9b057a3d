/// <summary>
/// One cost entry of an upgrade: the item and how many of it.
/// </summary>
[System.Serializable]
public class UpgradeNeedItem
{
    public ItemData.ItemSort itemType;
    public int amount;
}
