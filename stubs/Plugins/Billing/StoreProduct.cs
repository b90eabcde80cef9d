// Stand-in for the store's product record: its price and, when owned, the purchase.
using System;

namespace Billing
{
    public sealed class StoreProduct
    {
        public string Identifier;
        public string FormattedPrice;
        public bool Owned;
        public DateTime? PurchaseDate;
    }
}
