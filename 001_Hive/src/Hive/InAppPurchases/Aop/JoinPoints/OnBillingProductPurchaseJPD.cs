/*
 * Listener side of the purchase join point: casts the first argument, as packed by
 * OnBillingProductPurchaseJPA, to InAppEventArgs and calls each listener.
 */
using Hive.AopParadigm;
using Hive.InAppPurchases;

namespace Hive.InAppPurchases.Aop.JoinPoints
{
    public class OnBillingProductPurchaseJPD : JoinPointDefinition<IOnBillingProductPurchaseJP>
    {
        protected override void invokeListener(IOnBillingProductPurchaseJP listener, object[] args)
        {
            listener.OnBillingProductPurchase((InAppEventArgs)args[0]);
        }
    }
}
