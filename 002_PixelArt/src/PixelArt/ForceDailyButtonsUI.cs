/*
 * Each frame, turns its own GameObject off once every listed product item is consumed, which also
 * stops these checks; an empty list turns it off at once.
 */
using System.Collections.Generic;
using Hive.Market;
using Hive.Market.UI;
using UnityEngine;

namespace PixelArt

{
	public class ForceDailyButtonsUI : MonoBehaviour 
	{

		public List<ProductItem> ProductItems;

		void Update () 
		{
            for (int i = 0; i < ProductItems.Count; i++)
            {
                var productItem = ProductItems[i];
                if (!productItem.IsConsumed)
				{
					return;
				}
            }
			gameObject.SetActive(false);
		}
	    
	}
}
