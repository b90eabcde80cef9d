/*
 * Shows the global wait screen while a purchase request is running and hides it when the request
 * ends.
 */
using System;

using UnityEngine;

using UnityExtensions.Events;

using PixelArt;

namespace Hive.Market.UI.Handlers
{
    [Serializable]
    public class WaitScreenHandler : Handler
    {

        public override void Attach(ProductItem item)
        {
	        item.OnStartGet += ShowWaitScreen;
	        item.OnEndGet += HideWaitScreen;
        }

        public override void Remove(ProductItem item)
        {
	        item.OnStartGet -= ShowWaitScreen;
	        item.OnEndGet -= HideWaitScreen;
        }

        /// <summary>
        /// Each show is paired with the EndGet that ProductItem raises in the purchase callback, so
        /// a purchase that never calls back leaves the screen up.
        /// </summary>
        private void ShowWaitScreen()
        {
            PixelArt.WaitScreen.Show();
        }

        private void HideWaitScreen()
        {
            PixelArt.WaitScreen.Hide();
        }
    }
}
