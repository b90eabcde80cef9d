using global::Hive.InAppPurchases;

#if FRAMEWORK_IN_APP_PURCHASES_SUPPORT && MOBILE_PLATFORM && NET_4_6
namespace Assets.Plugins.Hive.InAppPurchases.Scripts.Aop.JoinPoints
{
  public interface IOnBillingProductReasonablePurchaseJP : global::Hive.AopParadigm.IAopJoinPoint
  {
    void OnBillingProductReasonablePurchase(InAppEventArgs purchaseResult, string reasonKind);
  }
}
#endif
