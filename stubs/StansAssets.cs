// Stand-ins for Stan's Assets: the billing (SA_Singleton, UM_InAppPurchaseManager, UM_InAppProduct),
// the analytics service (SA.Analytics.Google) and push notifications (SA.iOS.PushNotifications,
// empty). The billing answers unpaid: no product has a store price, and a purchase succeeds only
// after a test's own call sets purchasesSucceed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SA.Common.Pattern
{
    public static class SA_Singleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}

public class UM_InAppProduct
{
    public string ActualPrice, LocalizedPrice;
}

public class UM_InAppPurchaseManager
{
    internal bool purchasesSucceed;

    /// <summary>No store answers here, so no product is known.</summary>
    public UM_InAppProduct GetProductById(string productId) => null;

    public void Purchase(string productId, Action<bool> onResult)
    {
        Debug.Log("Purchase " + productId + ": " + (purchasesSucceed ? "paid" : "unpaid"));
        onResult(purchasesSucceed);
    }

    public void RestorePurchases() => Debug.Log("Restore purchases: none");
}

namespace SA.Analytics.Google
{
    /// <summary>The analytics service: prints every hit it gets.</summary>
    public static class AnalyticsService
    {
        public static void Send(string hitType, string name, IDictionary<string, object> data) =>
            Debug.Log("Analytics " + hitType + ": " + name + (data == null ? "" : " {" + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)) + "}"));
    }
}

namespace SA.iOS.PushNotifications
{
    internal static class Empty { }
}
