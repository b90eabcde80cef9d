using System;

namespace Hive.InAppPurchases
{
    /// <summary>
    /// Store product: its identifier and kind, and what the store last told about it.
    /// </summary>
    public class InAppProduct
    {
        public InAppProduct(string identifier, InAppProductType productType)
        {
            Identifier = identifier;
            ProductType = productType;
        }

        public string Identifier { get; private set; }

        public InAppProductType ProductType { get; private set; }

        public InAppProductState State { get; internal set; }

        public string FormattedPrice { get; internal set; }

        public bool SubscriptionActive { get; internal set; }

        public DateTime? SubscriptionPurchasingDate { get; internal set; }

        /// <summary>
        /// Forgets the store data, so the product has to be fetched again.
        /// </summary>
        public void Reset()
        {
            State = InAppProductState.NotFetched;
            FormattedPrice = null;
            SubscriptionActive = false;
            SubscriptionPurchasingDate = null;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}, {2})", Identifier, ProductType, State);
        }
    }
}
