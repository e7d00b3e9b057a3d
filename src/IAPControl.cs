using UnityEngine;

/// <summary>
/// Store wrapper: price labels and fairy stone pack purchases through the app store.
/// </summary>
public class IAPControl : MonoBehaviour
{
    public static IAPControl current;

    void Awake()
    {
        current = this;
    }

    public string GetPrice(string productId)
    {
        return AppStore.GetPrice(productId);
    }

    public void BuyItem(string productId)
    {
        AppStore.Purchase(productId, result =>
        {
            LocalizedString.TextKey text = LocalizedString.TextKey.PurchaseFail;
            if (result == AppStore.Result.Paid)
            {
                Grant(productId);
                text = LocalizedString.TextKey.PurchaseSuccess;
            }
            else if (result == AppStore.Result.Cancelled)
            {
                text = LocalizedString.TextKey.PurchaseCancel;
            }
            PopUpControl.Show(string.Empty, LocalizedString.val(text), LocalizedString.val(LocalizedString.TextKey.OK));
        });
    }

    /// <summary>
    /// Grants what FairyCell lists: the charge amount (already doubled during the double event), and boss
    /// tickets for tiers 2-5 while the ticket event is on and the double event is not.
    /// </summary>
    void Grant(string productId)
    {
        int stones = 0, tickets = 0;
        switch (productId)
        {
            case "fairystone_tier": stones = UpgradeData.FairyStonChargeAmount1; break;
            case "fairystone_tier2": stones = UpgradeData.FairyStonChargeAmount2; tickets = UpgradeData.bossTicketCharge2; break;
            case "fairystone_tier3": stones = UpgradeData.FairyStonChargeAmount3; tickets = UpgradeData.bossTicketCharge3; break;
            case "fairystone_tier4": stones = UpgradeData.FairyStonChargeAmount4; tickets = UpgradeData.bossTicketCharge4; break;
            case "fairystone_tier5": stones = UpgradeData.FairyStonChargeAmount5; tickets = UpgradeData.bossTicketCharge5; break;
        }
        bool doubled = PurchaseEvent.fairystoneDoubleEventGo;
        ItemData.AddFairyStone(stones);
        if (!doubled && PurchaseEvent.addedBossticketGo && tickets > 0)
        {
            TournamentData.AddBossticket(tickets);
        }
        if (doubled)
        {
            PurchaseEvent.current.fairyDoubleEventFired();
        }
    }
}
