/*
 * Publishes a ProductItem's price as a string event, substituting a placeholder when the price is
 * empty.
 */
using System;
using UnityExtensions.Events;

namespace Hive.Market.UI.Handlers
{
    [Serializable]
    public class TextPricePart : Handler
    {
        public string Empty = "none";
        public StringEvent OnPriceChanged;

        public override void Attach(ProductItem item)
        {
            // Clears the label with a truly empty string, not the placeholder, until the first
            // price arrives.
            OnPriceChanged.Invoke(string.Empty);
            item.OnPriceChanged += PriceChanged;
        }

        public override void Remove(ProductItem item)
        {
            item.OnPriceChanged -= PriceChanged;
        }

        private void PriceChanged(string price)
        {
            // Null or empty maps to Empty. For example, a rewarded video purchase, whose price is
            // always empty, shows "none" by default.
            OnPriceChanged.Invoke(string.IsNullOrEmpty(price) ? Empty : price);
        }
    }
}
