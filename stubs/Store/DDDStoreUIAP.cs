// Stand-in for the store plugin's purchase events.
using System;

public static class DDDStoreUIAP
{
    /// <summary>Raised when a restore ends: true when purchases were restored.</summary>
    public static event Action<bool> onRestorePurchases;
    /// <summary>Raised when a purchase of the item fails.</summary>
    public static event Action<DDDItemBase> BuyError;

    internal static void RaiseRestorePurchases(bool result)
    {
        if (onRestorePurchases != null)
            onRestorePurchases(result);
    }

    internal static void RaiseBuyError(DDDItemBase item)
    {
        if (BuyError != null)
            BuyError(item);
    }
}
