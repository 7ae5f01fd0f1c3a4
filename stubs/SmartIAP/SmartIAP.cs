// Stand-in for the SmartIAP billing plug-in: there is no store here, so GetItemInfo finds nothing
// and every purchase answers unpaid with an error text. Only a test's own call to
// ApproveNextPurchase makes the next purchase succeed.
using System;

public class SmartIAPItem
{
    public string currency;
    public string price;
}

public class SmartIAP
{
    static readonly SmartIAP instance = new SmartIAP();

    public static SmartIAP Instance() { return instance; }

    public SmartIAPItem GetItemInfo(string sku) { return null; }
}

public class SmartIAPListener
{
    public const string AD_REMOVE_SKU = "remove_ads";
    public static readonly SmartIAPListener INSTANCE = new SmartIAPListener();
    bool approved;

    /// <summary>For tests only: the next purchase is paid.</summary>
    public void ApproveNextPurchase() { approved = true; }

    public void Purchase(string sku, Action<bool, string> callback)
    {
        bool paid = approved;
        approved = false;
        callback(paid, paid ? string.Empty : "Purchase failed: the store is not available");
    }
}
