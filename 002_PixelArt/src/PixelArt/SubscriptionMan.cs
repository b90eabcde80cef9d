/*
 * Keeps the stored premium flag in step with the store's subscription state, turns ads off for
 * subscribers, shows subscription offers, and wraps purchase and restore calls. The lazily created
 * singleton subscribes its handlers to store and advertising events in its constructor, so they
 * run only once Instance has been read. Calling Init through Instance is enough to create it.
 */
using System;
using Hive.InAppPurchases;
using Hive.IO.StorageFiles;
using Hive.PellaVik;
using PixelArt.Gameplay;

namespace PixelArt
{
	public class SubscriptionMan
	{
		private static SubscriptionMan _instance;

		private SubscriptionMan()
		{
			InAppPurchases.SubscriptionsChanged += OnSubscriptionsChanged;
			AdvertisingManager.ShowSubscriptionsOffer += OnShowSubscriptionsOffer;
		}

		public static SubscriptionMan Instance 
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SubscriptionMan();
				}
				return _instance;
			}
		}

		public void Init()
		{

		}

		private static void OnSubscriptionsChanged(InAppProduct[] products)
		{
			var consumed = Instance.Consumed;
			StorageFileSingleton<GameData>.Instance.PremiumAccount = consumed;
			if (consumed)
			{
				// Ads are only ever switched off here; a lapsed subscription clears PremiumAccount
				// but leaves ads as they are.
				Ads.DisableAds();
			}
		}

		private static void OnShowSubscriptionsOffer(bool appLaunch, int sessionNum)
		{
			// Subscribers get no offer. A launch in the first session shows the first-time dialog,
			// and every other trigger shows the forced one.
			if (Instance.Consumed) return;

			if (appLaunch && sessionNum <= 1)
			{
				PremiumDialog.Show("FirstPremiumDialog", Analytics.SubscriberType.PR, null);
				return;
			}
			PremiumDialog.Show("ForcePremiumDialog", Analytics.SubscriberType.PR, null);
		}

		public bool Consumed
		{
			get
			{
				// Premium when any one of the three subscription products is active.
				return InAppProductLib.SubscriptionFree.SubscriptionActive ||
				InAppProductLib.SubscriptionSmall.SubscriptionActive ||
				InAppProductLib.SubscriptionBig.SubscriptionActive;
			}
		}

		public void Purchase(LLInAppProduct product, Action<bool> cb = null)
		{
			WaitScreen.Show();
			// Cross-promo stays suppressed while the store flow runs; the callback lifts it and
			// hides the wait screen whatever the outcome.
			var cps = new ManualCrossPromoSuppressionStrategy(true);
			AdvertisingManager.Instance.SuppressCrossPromo(cps);
			InAppPurchases.PurchaseProduct(product, GetPayload(), delegate(object sender, InAppEventArgs args)
			{
				cps.SuppressManually = false;
				WaitScreen.Hide();
				if(args.Succeeded)
				{
					StorageFileSingleton<GameData>.Instance.PremiumAccount = true;
					AnalyticsHelper.OnPurchase(product, args);
				}
				if (cb != null)
				{
					cb.Invoke(args.Succeeded);
				}
			});
		}

		public void Restore(Action<PurchasesRestoreStatus> cb)
		{
			WaitScreen.Show();
			var cps = new ManualCrossPromoSuppressionStrategy(true);
			AdvertisingManager.Instance.SuppressCrossPromo(cps);
			InAppPurchases.RestorePurchases(delegate (object sender, InAppEventArgs args)
			{
				WaitScreen.Hide();
				cps.SuppressManually = false;
				if (args.Succeeded)
				{
					var consumed = Consumed;
					StorageFileSingleton<GameData>.Instance.PremiumAccount = consumed;
					if (consumed)
					{
						Ads.DisableAds();
					}
				}
				if(cb != null)
				{
					// Failure maps to Failed, success with restored products to Completed, and
					// success with none to NothingToRestore.
					if(!args.Succeeded)
					{
						cb.Invoke(PurchasesRestoreStatus.Failed);
					}
					else if(args.Products.Length > 0)
					{
						cb.Invoke(PurchasesRestoreStatus.Completed);
					}
					else
					{
						cb.Invoke(PurchasesRestoreStatus.NothingToRestore);
					}
				}
			});
		}

		public static string GetPayload()
		{
			return AnalyticsHelper.CreatePayload();
		}

		public static bool TrialSubscriptionAvailable
		{
			get
			{
				// A trial is offered only while the free subscription has no purchase date
				// recorded.
				return !InAppProductLib.SubscriptionFree.SubscriptionPurchasingDate.HasValue;
			}
		}
	}
}
