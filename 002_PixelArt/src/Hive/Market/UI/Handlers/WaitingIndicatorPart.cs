/*
 * Shows an animated waiting indicator under ViewParent while a product loads. It creates one on
 * load start and removes it on load end; when PlayIfNotLoaded is set, it removes it only once the
 * item reports itself loaded.
 */
using System;

using UnityEngine;

using UnityExtensions.Events;

namespace Hive.Market.UI.Handlers
{
    [Serializable]
    public class WaitingIndicatorPart : Handler
    {
        public Transform ViewParent;
        public tk2dSpriteCollectionData Collection;
        public string SpriteId;
        public Color Color = Color.white;
        public bool PlayIfNotLoaded;

        private UIWaitingIndicator _indicator;

        public override void Attach(ProductItem item)
        {
	        item.OnStartLoad += OnStartLoad;
	        item.OnEndLoad += OnEndLoad;
	        item.OnLoadedStateChanged += OnLoadedStateChanged;
        }

        public override void Remove(ProductItem item)
        {
	        item.OnStartLoad -= OnStartLoad;
	        item.OnEndLoad -= OnEndLoad;
            item.OnLoadedStateChanged -= OnLoadedStateChanged;
        }

        private void OnStartLoad()
        {
            if (ViewParent == null)
            {
	            new NullReferenceException();
                return;
            }

            // Only one indicator exists at a time, so a repeated load start keeps the existing
            // one. Color is set right after Create, before the indicator's Start builds its dots,
            // so the dots pick it up.
            if (_indicator == null)
            {
                _indicator = UIWaitingIndicator.Create(ViewParent.gameObject, Collection, SpriteId);
            _indicator.Color = Color;
            }
        }

        private void OnEndLoad()
        {
	        // ProductItem raises load end just before the loaded-state event. With PlayIfNotLoaded
	        // set, the indicator therefore survives a failed load and is removed by
	        // OnLoadedStateChanged only when loaded is true.
	        if (_indicator != null && PlayIfNotLoaded == false)
	        {
		        UnityCommonExtensions.SafeDestroy(_indicator);
                _indicator = null;
	        }
        }

        private void OnLoadedStateChanged(bool loaded)
        {
	        if (_indicator != null && loaded == true)
	        {
		        UnityCommonExtensions.SafeDestroy(_indicator);
                _indicator = null;
            }
        }
    }
}
