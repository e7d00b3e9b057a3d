using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Main-view sell panel: lists the bag items the player owns and what they sell for.
/// </summary>
public class SellItemControl : MonoBehaviour
{
    public static SellItemControl current;

    public Text ItemListLabel;
    public Text TotalPriceLabel;

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        SellItemSetting();
    }

    void OnEnable()
    {
        ItemData.ItemAdded += ItemAdded;
    }

    void OnDisable()
    {
        ItemData.ItemAdded -= ItemAdded;
    }

    void ItemAdded(string itemName)
    {
        SellItemSetting();
    }

    /// <summary>
    /// One line per owned bag item (TimeStone is a currency, not a bag item) with its count and value.
    /// </summary>
    public void SellItemSetting()
    {
        string list = string.Empty;
        long total = 0;
        foreach (ItemData.ItemSort sort in Enum.GetValues(typeof(ItemData.ItemSort)))
        {
            if (sort == ItemData.ItemSort.TimeStone) continue;
            int count = ItemData.Instance.getOwnedItemCount(sort.ToString());
            if (count <= 0) continue;
            long price = (long)count * ItemData.Instance.getItemPrice(sort.ToString());
            list += string.Format("{0} x{1} : {2:#,##0}\n", sort, count, price);
            total += price;
        }
        ItemListLabel.text = list;
        TotalPriceLabel.text = string.Format("{0:#,##0}", total);
    }
}
