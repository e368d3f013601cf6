// Stand-in for the store plugin's items: one product of the game's store.
using UnityEngine.Purchasing;

public class DDDItemBase
{
    /// <summary>The game's own id for the product.</summary>
    public string id;
    public string idIOS;
    public string idGooglePlay;
    public string Title;
    public string description;
    /// <summary>The store's price text, such as "$1.99".</summary>
    public string price;
    /// <summary>Owned. The stand-in store never sets it.</summary>
    public bool bought;
    public ProductType type;
}

public class DDDItemConsumable : DDDItemBase
{
    /// <summary>How much one purchase gives.</summary>
    public int value;

    public DDDItemConsumable()
    {
        type = ProductType.Consumable;
    }
}

public class DDDItemNonconsumable : DDDItemBase
{
    public DDDItemNonconsumable()
    {
        type = ProductType.NonConsumable;
    }
}
