// Stands in for the platform app store (in-app purchases) behind IAPControl: fixed price labels, and every
// purchase comes back unpaid unless a test calls PayNextPurchase first.
using System;
using System.Collections.Generic;

public static class AppStore
{
    public enum Result { Paid, Cancelled, Failed }

    static readonly Dictionary<string, string> prices = new Dictionary<string, string>
    {
        { "fairystone_tier", "$0.99" }, { "fairystone_tier2", "$4.99" }, { "fairystone_tier3", "$9.99" },
        { "fairystone_tier4", "$24.99" }, { "fairystone_tier5", "$99.99" }
    };
    static bool payNext;

    /// <summary>
    /// Test hook: the next purchase of a known product is paid.
    /// </summary>
    public static void PayNextPurchase() { payNext = true; }

    public static string GetPrice(string productId)
    {
        string price;
        return prices.TryGetValue(productId, out price) ? price : string.Empty;
    }

    /// <summary>
    /// Unknown products fail; otherwise the player "cancels" unless the test hook was called.
    /// </summary>
    public static void Purchase(string productId, Action<Result> onResult)
    {
        Result result = !prices.ContainsKey(productId) ? Result.Failed : payNext ? Result.Paid : Result.Cancelled;
        payNext = false;
        onResult(result);
    }
}
