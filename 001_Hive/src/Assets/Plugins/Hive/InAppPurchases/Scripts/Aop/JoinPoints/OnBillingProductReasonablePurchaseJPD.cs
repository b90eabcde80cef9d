/*
 * Listener side of the reasoned purchase join point: argument zero is cast to InAppEventArgs and
 * argument one to string, matching the order OnBillingProductReasonablePurchaseJPA packs them in.
 */
using Hive.AopParadigm;
using Hive.InAppPurchases;

namespace Assets.Plugins.Hive.InAppPurchases.Scripts.Aop.JoinPoints
{
    public class OnBillingProductReasonablePurchaseJPD : JoinPointDefinition<IOnBillingProductReasonablePurchaseJP>
    {
        protected override void invokeListener(IOnBillingProductReasonablePurchaseJP listener, object[] args)
        {
            listener.OnBillingProductReasonablePurchase((InAppEventArgs)args[0], (string)args[1]);
        }
    }
}
