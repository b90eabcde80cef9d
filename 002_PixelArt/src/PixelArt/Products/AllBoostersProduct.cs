/*
 * Repeatable product that adds one bomb booster and one magic booster to saved game data each time
 * it is consumed.
 */
using Hive.IO.StorageFiles;

namespace PixelArt.Products
{	
	public class AllBoostersProduct : Hive.Market.Product, IItemProduct
	{
		/// <summary>
		/// Never owned, so the button never enters the owned state and can always be bought again.
		/// </summary>
		public override bool IsConsumed { 
			get { return false;  }
		}

		public string ItemName
		{
			get { return "All boosters"; }
		}

		public override void Consume(bool restore = false)
		{
			StorageFileSingleton<GameData>.Instance.BoosterBombCount++; 
			StorageFileSingleton<GameData>.Instance.BoosterMagicCount++; 
		}
	}
}
