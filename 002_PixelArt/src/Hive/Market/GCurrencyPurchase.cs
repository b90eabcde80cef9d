/*
 * GCurrencyPurchase buys a product with an in-game currency whose balance each subclass exposes
 * through Value. Loading needs no work, and Get deducts the fixed cost only when the balance
 * covers it, then consumes the product.
 */
using System;
using UnityEngine;

namespace Hive.Market
{
    public abstract class GCurrencyPurchase : Purchase
    {
        private int _cost;

        public abstract int Value { get; set; }

        public GCurrencyPurchase(string key, Product product, int cost) : base(key, product)
        {
            _cost = cost;
        }

        protected int Cost { get { return _cost; } }
        public override string Price { get { return _cost.ToString(); } }

        public override void Load(Action cb)
        {
            if (cb != null)
                cb();
        }

        public override void Get(Action<bool> cb)
        {
            bool res = false;
            // With Value 10 and cost 7, the balance drops to 3 and the callback gets true; with
            // Value 5 nothing changes and it gets false.
            if (Value >= _cost)
            {
                Value -= _cost;
                Product.Consume();
                res = true;
            }

            if (cb != null)
                cb(res);
        }
    }
}
