// Stand-in for the platform store as it answers here: every product is described with a
// placeholder price, nothing is owned, a purchase is cancelled unpaid and a restore finds nothing.
using System;
using Hive.InAppPurchases;

namespace Billing
{
    public sealed class UnpaidStore : IStore
    {
        public const string PlaceholderPrice = "$0.99";

        public void RequestProducts(string[] identifiers, Action<InAppResultCodes, StoreProduct[]> done)
        {
            done(InAppResultCodes.Ok, Array.ConvertAll(identifiers, id => new StoreProduct { Identifier = id, FormattedPrice = PlaceholderPrice }));
        }

        public void Purchase(string identifier, string payload, Action<InAppResultCodes, StoreProduct> done)
        {
            done(InAppResultCodes.Cancelled, null);
        }

        public void Restore(Action<InAppResultCodes, StoreProduct[]> done)
        {
            done(InAppResultCodes.Ok, new StoreProduct[0]);
        }
    }
}
