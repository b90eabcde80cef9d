/*
 * Maps a ProductItem's consumed (owned) state onto two UnityEvents.
 */
using System;
using UnityEngine.Events;

namespace Hive.Market.UI.Handlers
{
    [Serializable]
    public class ConsumedPart : Handler
    {
        public UnityEvent OnSetConsumed;
        public UnityEvent OnSetNotConsumed;

        public override void Attach(ProductItem item)
        {
            // Forces the not-consumed look first; the real state arrives when ProductItem reports
            // it one frame after start and on every later change.
            OnChanged(false);
            item.OnConsumedStateChanged += OnChanged;
        }

        public override void Remove(ProductItem item)
        {
            item.OnConsumedStateChanged -= OnChanged;
        }

        private void OnChanged(bool value)
        {
            if (value == true)
            {
                OnSetConsumed.Invoke();
            }
            else
            {
                OnSetNotConsumed.Invoke();
            }
        }
    }
}
