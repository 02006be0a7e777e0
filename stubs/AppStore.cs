// Stand-in for the app store's billing (not rebuilt): prices from the product table below; every
// purchase answers unpaid, unless a test itself called AppStore.SetTestPurchaseResult(true).
// Answers come on the next frame. One "[store]" line a call through Engine.Log.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppStore
{
    // Fire sword bundles of the shop (ShopParameMane.fireSordTimes 1, 5, 12, 35).
    static readonly Dictionary<string, string> prices = new Dictionary<string, string>
    {
        { "firesword1", "¥120" },
        { "firesword5", "¥480" },
        { "firesword12", "¥960" },
        { "firesword35", "¥2,400" },
    };

    static bool testPaid;

    public static void SetTestPurchaseResult(bool paid)
    {
        testPaid = paid;
    }

    // Unknown product ids get an empty price.
    public static void RequestPrices(string[] productIds, Action<string[]> onPrices)
    {
        Engine.Log("[store] RequestPrices " + string.Join(",", productIds));
        string[] result = new string[productIds.Length];
        for (int i = 0; i < productIds.Length; i++)
        {
            string p;
            result[i] = prices.TryGetValue(productIds[i], out p) ? p : string.Empty;
        }
        Engine.RunNextFrame(() => onPrices(result));
    }

    public static void Purchase(string productId, Action<bool> onResult)
    {
        bool paid = testPaid;
        Engine.Log("[store] Purchase " + productId + " -> " + (paid ? "paid (test)" : "unpaid"));
        Engine.RunNextFrame(() => onResult(paid));
    }
}
