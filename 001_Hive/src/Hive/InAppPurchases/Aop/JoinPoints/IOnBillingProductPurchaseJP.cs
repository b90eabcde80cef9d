/*
 * A join point that receives the event arguments of a billing product purchase.
 */
using Hive.AopParadigm;

namespace Hive.InAppPurchases.Aop.JoinPoints
{
    public interface IOnBillingProductPurchaseJP : IAopJoinPoint
    {
        void OnBillingProductPurchase (InAppEventArgs purchaseResult);
    }
}
