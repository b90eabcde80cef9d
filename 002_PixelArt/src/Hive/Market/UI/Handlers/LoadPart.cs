/*
 * Forwards a ProductItem's load start and load end events to two UnityEvents assigned in the
 * inspector.
 */
using System;
using UnityEngine.Events;

namespace Hive.Market.UI.Handlers
{
    [Serializable]
    public class LoadPart : Handler
    {
        public UnityEvent StartLoad;
        public UnityEvent EndLoad;

        public override void Attach(ProductItem item)
        {
            item.OnStartLoad += OnStartLoad;
            item.OnEndLoad += OnEndLoad;
        }

        public override void Remove(ProductItem item)
        {
            item.OnStartLoad -= OnStartLoad;
            item.OnEndLoad -= OnEndLoad;
        }

        private void OnStartLoad()
        {
            StartLoad.Invoke();
        }

        /// <summary>
        /// Fires when the purchase's Load callback returns, whether or not the product actually
        /// became loaded.
        /// </summary>
        private void OnEndLoad()
        {
            EndLoad.Invoke();
        }
    }
}
