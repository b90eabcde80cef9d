/*
 * Product kinds: consumable, non-consumable or auto-renewable subscription, with zero meaning
 * undefined.
 */
namespace Hive.InAppPurchases
{
    public enum InAppProductType
    {
        Undefined = 0,
        Consumable,
        NonConsumable,
        AutoRenewableSubscription
    }
}
