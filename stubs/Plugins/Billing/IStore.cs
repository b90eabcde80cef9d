// Stand-in for the platform store (Google Play billing) behind Hive's InAppPurchases front: the
// calls the front makes. Each call answers through its callback with a result code and the data.
using System;
using Hive.InAppPurchases;

namespace Billing
{
    public interface IStore
    {
        void RequestProducts(string[] identifiers, Action<InAppResultCodes, StoreProduct[]> done);

        void Purchase(string identifier, string payload, Action<InAppResultCodes, StoreProduct> done);

        void Restore(Action<InAppResultCodes, StoreProduct[]> done);
    }
}
