/*
 * Serializable base for product-button handlers. It stores an enabled flag and an expand flag, and
 * leaves Attach and Remove, which subscribe to and unsubscribe from a ProductItem's events, to
 * subclasses.
 */
using System;
using UnityEngine;

namespace Hive.Market.UI.Handlers
{
    [Serializable]
    public abstract class Handler : IHandler
    {
        [SerializeField, HideInInspector]
        private bool _enabled = true;
        [SerializeField, HideInInspector]
        private bool _expand = true;

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
	            _enabled = value;
            }
        }

        public bool Expand
        {
            get
            {
                return _expand;
            }
            set
            {
                _expand = value;
            }
        }
		
        /// <summary>
        /// The default does nothing; HandlerGroup calls it from its own Reset.
        /// </summary>
        public virtual void Reset()
        {
            
        }

        public abstract void Attach(ProductItem item);

        public abstract void Remove(ProductItem item);
    }
}
