/*
 * Wraps the ad manager for the default placement (the empty string). Premium accounts never get
 * interstitials, and DisableAds switches off every ad type for subscribers.
 */
using System;
using Hive.PellaVik;
using Hive.IO.StorageFiles;

namespace PixelArt
{
	public static class Ads
	{
		public static bool IsRewardedVideoAvailable
		{
			get { return AdvertisingManager.Instance.IsVideoAvailable(string.Empty); }
		}

		/// <summary>
		/// Returns false without calling OnDone when no video is ready. A true result only means
		/// the video started, and the outcome arrives later through OnDone.
		/// </summary>
		public static bool TryShowRewardVideo(string analyticKey, Action<bool> OnDone)
		{
			if (!AdvertisingManager.Instance.IsVideoAvailable(string.Empty))
				return false;

			AdvertisingManager.Instance.ShowVideo(string.Empty, analyticKey, (result) =>
			{
				if (OnDone != null)
					OnDone(result);
			});

			return true;
		}

		public static void ShowInterstitial(Action<bool> OnDone = null)
		{
			var adsManager = AdvertisingManager.Instance;

			// For premium accounts or when nothing is ready, OnDone(false) runs at once, before
			// this method returns.
			if (StorageFileSingleton<GameData>.Instance.PremiumAccount || !adsManager.IsInterstitialAvailable(string.Empty))
			{
				if (OnDone != null)
					OnDone(false);
				return;
			}
			adsManager.ShowInterstitial(string.Empty, (result) =>
			{
				if (OnDone != null)
					OnDone(result);
			});
		}

		public static void DisableAds()
		{
			AdvertisingManager.Instance.HideBanner();
			AdvertisingManager.Instance.EnableCrossPromo = false;
			AdvertisingManager.Instance.EnableInterstitial = false;
			AdvertisingManager.Instance.EnableBanner = false;
		}
	}
}
