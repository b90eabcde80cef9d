/*
 * Base component that binds a set of handler objects to the ProductItem on the same GameObject.
 * Enabled handlers subscribe to its events in Start, and all handlers unsubscribe in OnDestroy;
 * subclasses supply the handlers.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Hive.Market.UI
{
    [RequireComponent(typeof(ProductItem))]
    public abstract class HandlerGroup : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        private ProductItem _productItem;

        private ProductItem ProductItem
        {
            get
            {
                if (_productItem == null)
                {
                    _productItem = GetComponent<ProductItem>();
                }

                return _productItem;
            }
        }

        public abstract IList<IHandler> Handlers { get; }

        /// <summary>
        /// Unity editor callback; it caches the ProductItem in the serialized field and resets each
        /// handler.
        /// </summary>
        private void Reset()
        {
            _productItem = ProductItem;
            foreach (var handler in Handlers)
            {
                handler.Reset();
            }
        }

        private void Start()
        {
            var productItem = ProductItem;
            foreach (var handler in Handlers)
            {
	            // Enabled is read only here, so toggling it later neither attaches nor detaches a
	            // handler.
	            if (handler.Enabled == false)
		            continue;

                handler.Attach(productItem);
            }
        }

        private void OnDestroy()
        {
            var productItem = ProductItem;
            // Removing a handler that was never attached is harmless, since removing an absent
            // delegate leaves the event unchanged.
            foreach (var handler in Handlers)
            {
                handler.Remove(productItem);
            }
        }
    }
}
