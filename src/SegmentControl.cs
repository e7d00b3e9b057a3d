/*
 * Keeps the main view's gold, fairy stone and time stone labels in step with ItemData by
 * subscribing to its change events while enabled; every call rewrites all three labels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main-view amount labels for gold, fairy stones and time stones; refreshed when gold, items or stones change.
/// </summary>
public class SegmentControl : MonoBehaviour
{
    public static SegmentControl current;

    public Text GoldLabel;
    public Text FairyStoneLabel;
    public Text TimeStoneLabel;

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        // The events only report later changes, so the labels are filled once at start.
        CheckAmount(string.Empty);
    }

    void OnEnable()
    {
        ItemData.ItemAdded += CheckAmount;
        ItemData.goldAdded += CheckAmount;
        ItemData.FairyStoneAdded += StonesChanged;
        ItemData.reduceStoneEvent += StonesChanged;
    }

    void OnDisable()
    {
        ItemData.ItemAdded -= CheckAmount;
        ItemData.goldAdded -= CheckAmount;
        ItemData.FairyStoneAdded -= StonesChanged;
        ItemData.reduceStoneEvent -= StonesChanged;
    }

    /// <summary>
    /// Lets the stone events, which pass no item name, reach CheckAmount.
    /// </summary>
    void StonesChanged()
    {
        CheckAmount(string.Empty);
    }

    public void CheckAmount(string itemName)
    {
        // itemName is ignored. The format groups thousands, so 1234567 shows as 1,234,567 in an
        // English culture, and 0 shows as 0.
        GoldLabel.text = string.Format("{0:#,##0}", ItemData.CurrentGold);
        FairyStoneLabel.text = string.Format("{0:#,##0}", ItemData.CurrentFairyStone);
        TimeStoneLabel.text = string.Format("{0:#,##0}", ItemData.TimeStoneAmount);
    }
}
