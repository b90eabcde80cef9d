/*
 * Raises the purchase advice with the result as its only argument, which
 * OnBillingProductPurchaseJPD casts back; the scope receiver only selects this extension.
 */
using Hive.AopParadigm;
using Hive.InAppPurchases;

namespace Hive.InAppPurchases.Aop.JoinPoints
{
    public static class OnBillingProductPurchaseJPA
    {
        public static void OnBillingProductPurchase(this JoinPointsBillingAdvicesScope aopAdvice, InAppEventArgs purchaseResult)
        {
            AOP.ProcessAdvice<IOnBillingProductPurchaseJP>(new object[] {
                purchaseResult,
            });
        }
    }
}
