/*
 * Grants a product for watching a rewarded video. It counts as loaded whenever an ad is available.
 * Get shows the ad and keeps the caller's callback until the ad result arrives, and a watched ad
 * sends analytics for item products and consumes the product.
 */
using System;
using System.Collections;
using PixelArt;
using UnityEngine;

namespace Hive.Market
{
	public class RewardedVideoPurchase : Purchase
	{
		private readonly string _analitycKey;
		private readonly global::Analytics.RewardedVideoStuff _analyticsData;
		
		private bool _requestInProgress;

		/// <summary>
		/// Holds the callback of the one Get in flight; the in-progress flag stops a second Get
		/// from overwriting it.
		/// </summary>
		private Action<bool> _onOnShownRewardVideo;

		public RewardedVideoPurchase(string key, string analitycKey, global::Analytics.RewardedVideoStuff analyticsData, Product product) : base(key, product)
		{
			_analitycKey = analitycKey;
			_analyticsData = analyticsData;
		}

		public static Purchase Create(string key, Product product, global::Analytics.RewardedVideoStuff analyticsData)
		{
			// The purchase key doubles as the analytics key passed to the ad call.
			return new RewardedVideoPurchase(key, key, analyticsData, product);
		}

		public override bool IsLoaded
		{
			get { return PixelArt.Ads.IsRewardedVideoAvailable; }
		}

		public override string Price
		{
			get { return string.Empty; }
		}

		public override void Load(Action cb)
		{
			Game.Instance.StartCoroutine(LoadingCoroutine(cb));
		}

		/// <summary>
		/// Polls every frame until an ad is available, so if none ever becomes available the
		/// callback never fires. Each Load starts its own coroutine.
		/// </summary>
		private IEnumerator LoadingCoroutine(Action cb)
		{
			while (IsLoaded == false)
				yield return null;
			if (cb != null)
				cb();
		}

		public override void Get(Action<bool> cb)
		{
            if (IsLoaded == false || _requestInProgress)
            {
                Debug.LogFormat("AppodealPurchase->Get breake IsLoaded: {0}", IsLoaded);
                if (cb != null)
                    cb(false);
                return;
            }

			_requestInProgress = true;
            Debug.Log("RewardedVideo calling");
            _onOnShownRewardVideo = cb;
            PixelArt.Ads.TryShowRewardVideo(_analitycKey, OnShownRewardVideo);
		}

		/// <summary>
		/// The flag clears first, so the item can be bought again once the ad closes, whether it
		/// was watched or not.
		/// </summary>
		private void OnShownRewardVideo(bool watched)
		{
			_requestInProgress = false;
			Debug.LogFormat("RewardedVideo result: {0}", watched);

			if (watched == true)
			{
				var item = Product as PixelArt.Products.IItemProduct;
				if (item != null)
				{
					global::Analytics.AdsIsWatch(_analyticsData, item.ItemName);
				}

				Product.Consume();
			}

		    if (_onOnShownRewardVideo != null)
				_onOnShownRewardVideo(watched);
		}
	}
}
