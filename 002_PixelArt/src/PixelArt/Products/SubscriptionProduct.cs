/*
 * Premium product whose owned state is the saved premium-account flag; consuming it sets that
 * flag, so repeats and restores change nothing.
 */
using Hive.IO.StorageFiles;

namespace PixelArt.Products
{
	public class SubscriptionProduct : Hive.Market.Product
	{
		public override bool IsConsumed { 
			get { return StorageFileSingleton<GameData>.Instance.PremiumAccount; }
		}

		public override void Consume(bool restore = false)
		{
			StorageFileSingleton<GameData>.Instance.PremiumAccount = true;
		}
	}
}
