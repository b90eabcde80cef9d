// Stand-in for the LL SDK's LLInAppProduct: a store product the SDK reports purchases of.
using Hive.InAppPurchases;

namespace Hive.PellaVik
{
    public class LLInAppProduct : InAppProduct
    {
        public LLInAppProduct(string identifier, InAppProductType productType) : base(identifier, productType)
        {
        }
    }
}
