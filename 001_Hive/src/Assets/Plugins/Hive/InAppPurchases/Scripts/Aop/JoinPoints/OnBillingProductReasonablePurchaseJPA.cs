/*
 * Raises the reasoned purchase advice, packing the result first and the reason string second,
 * which is the order OnBillingProductReasonablePurchaseJPD unpacks.
 */
using Hive.AopParadigm;
using Hive.InAppPurchases;

namespace Assets.Plugins.Hive.InAppPurchases.Scripts.Aop.JoinPoints
{
    public static class OnBillingProductReasonablePurchaseJPA
    {
        public static void OnBillingProductReasonablePurchase(this JoinPointsBillingAdvicesScope aopAdvice, InAppEventArgs purchaseResult, string reasonKind)
        {
            AOP.ProcessAdvice<IOnBillingProductReasonablePurchaseJP>(new object[] {
                purchaseResult, reasonKind,
            });
        }
    }
}
