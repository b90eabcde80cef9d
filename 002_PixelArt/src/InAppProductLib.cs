using Hive.InAppPurchases;
using Hive.PellaVik;

/// <summary>
/// The game's store products: the three premium subscriptions (store identifiers are
/// placeholders).
/// </summary>
public static class InAppProductLib
{
    public static readonly LLInAppProduct SubscriptionFree = new LLInAppProduct("com.example.pixelart.subscription.free", InAppProductType.AutoRenewableSubscription);

    public static readonly LLInAppProduct SubscriptionSmall = new LLInAppProduct("com.example.pixelart.subscription.small", InAppProductType.AutoRenewableSubscription);

    public static readonly LLInAppProduct SubscriptionBig = new LLInAppProduct("com.example.pixelart.subscription.big", InAppProductType.AutoRenewableSubscription);
}
