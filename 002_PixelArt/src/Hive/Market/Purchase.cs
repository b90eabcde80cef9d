/*
 * Purchase is the base for every way of buying a Product: it holds the lookup key and the product,
 * and subclasses supply the price text, loading and the Get step that reports success through a
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Market
{
    public abstract class Purchase
    {
        private Product _product;
        private string _key;

        public abstract string Price { get; }

        public abstract void Load(Action cb);
        public abstract void Get(Action<bool> cb);

        public Purchase(string key, Product product)
        {
            _key = key;
            _product = product;
        }

        public string Key { get { return _key; } }
        protected Product Product { get { return _product; } }
        /// <summary>
        /// A purchase without a product always reads as not consumed.
        /// </summary>
        public bool IsConsumed { get { return _product != null && _product.IsConsumed; } }
        /// <summary>
        /// Subclasses override this only when loading can be pending; by default a purchase counts
        /// as loaded.
        /// </summary>
        public virtual bool IsLoaded { get { return true; } }

        /// <summary>
        /// Default is a no-op, so subclasses that keep no restorable state need not override it.
        /// </summary>
        public virtual void Restore(Dictionary<string, List<string>> data)
        {
        }
    }
}
