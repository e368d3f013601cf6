// Stand-in for the engine's purchasing module: the kinds of store product.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }
}
