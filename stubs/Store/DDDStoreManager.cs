// Stand-in for the store plugin: the game's products, offered by a store that is never paid.
// Every purchase fails and a restore finds nothing; nothing here marks an item bought.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DDDStoreManager
{
    public static readonly DDDStoreManager Instance = new DDDStoreManager();

    /// <summary>The store has its products and prices (at once here).</summary>
    public bool inited = true;

    /// <summary>[0] the premium train, [1] no ads, [2] the full pack (everything).</summary>
    public List<DDDItemNonconsumable> nonconsumables = new List<DDDItemNonconsumable>
    {
        Item("premium_train", "Premium train", "Unlocks the premium train.", "$1.99"),
        Item("no_ads", "No ads", "Removes the ads.", "$2.99"),
        Item("full_pack", "Full pack", "All trains, no ads and double rewards.", "$4.99")
    };

    static DDDItemNonconsumable Item(string id, string title, string description, string price)
    {
        return new DDDItemNonconsumable
        {
            id = id,
            idIOS = "com.example.traingame." + id,
            idGooglePlay = "com.example.traingame." + id,
            Title = title,
            description = description,
            price = price
        };
    }

    public static implicit operator bool(DDDStoreManager store)
    {
        return !ReferenceEquals(store, null);
    }

    /// <summary>The product with this id, or null.</summary>
    public DDDItemBase FindItemByID(string id)
    {
        foreach (var item in nonconsumables)
        {
            if (item.id == id)
                return item;
        }
        return null;
    }

    /// <summary>The purchase fails: BuyError is raised, then onFail is called.</summary>
    public void BuyItem(DDDItemBase item, Action<DDDItemBase> onSuccess, Action<DDDItemBase> onFail)
    {
        Debug.Log("Store: purchase of " + item.id + " failed (unpaid)");
        DDDStoreUIAP.RaiseBuyError(item);
        if (onFail != null)
            onFail(item);
    }

    /// <summary>The restore finds no purchases.</summary>
    public void Restore()
    {
        Debug.Log("Store: restore found no purchases");
        DDDStoreUIAP.RaiseRestorePurchases(false);
    }
}
