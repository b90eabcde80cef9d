// Stand-in for the LL SDK's AnalyticsHelper: no analytics service is reached; each event is
// logged, and the counters the events name are kept in Data (the game's saved analytics data).
// A subscription purchase is kept as the last subscription data, which SendLastSubscriptionData
// sends again.
using System;
using Hive.InAppPurchases;
using Newtonsoft.Json;
using UnityEngine;

namespace Hive.PellaVik
{
    public static class AnalyticsHelper
    {
        static AnalyticsHelper()
        {
            PlayerLoop.Resetting += () => Data = null;
        }

        public static IAnalyticsHelperData Data { get; set; }

        public static void OnAppLaunch()
        {
            if (Data != null)
            {
                Data.AppSessionsCount++;
            }
            Log("app_launch");
        }

        public static void OnMatchCompleted()
        {
            if (Data != null)
            {
                Data.MatchesCompletedCount++;
            }
            Log("match_completed");
        }

        public static string CreatePayload()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static void OnPurchase(LLInAppProduct product, InAppEventArgs args)
        {
            var body = JsonConvert.SerializeObject(new
            {
                product = product.Identifier,
                price = product.FormattedPrice,
                date = product.SubscriptionPurchasingDate,
                result = args.ResultCode.ToString(),
            });
            if (product.ProductType == InAppProductType.AutoRenewableSubscription && Data != null)
            {
                Data.LastSubscriptionRequestBody = body;
            }
            Log("purchase " + body);
        }

        public static void SendLastSubscriptionData()
        {
            if (Data != null && !string.IsNullOrEmpty(Data.LastSubscriptionRequestBody))
            {
                Log("subscription " + Data.LastSubscriptionRequestBody);
            }
        }

        public static void OnInterstitialRequested()
        {
            Log("interstitial_requested");
        }

        public static void OnInterstitialShow()
        {
            Log("interstitial_show");
        }

        public static void OnRewardedVideoRequested()
        {
            Log("rewarded_video_requested");
        }

        public static void OnRewardedVideoClosed()
        {
            Log("rewarded_video_closed");
        }

        public static void OnIronSourceRewardedVideoShow()
        {
            CountIronSourceShow("ironsource_rewarded_video_show");
        }

        public static void OnIronSourceInterstitialShow()
        {
            CountIronSourceShow("ironsource_interstitial_show");
        }

        public static void OnIronSourceBannerShow()
        {
            CountIronSourceShow("ironsource_banner_show");
        }

        public static void OnAppLovinRewardedVideoShow()
        {
            CountAppLovinShow("applovin_rewarded_video_show");
        }

        public static void OnAppLovinInterstitialShow()
        {
            CountAppLovinShow("applovin_interstitial_show");
        }

        public static void OnAdMobBannerChanged(float revenue)
        {
            if (Data != null)
            {
                Data.AdMobBannerLoadCount++;
            }
            Log("admob_banner revenue " + revenue);
        }

        public static void OnClickTermsAndPrivacy()
        {
            Log("click_terms_and_privacy");
        }

        private static void CountIronSourceShow(string name)
        {
            if (Data != null)
            {
                Data.IronSourceShowCount++;
            }
            Log(name);
        }

        private static void CountAppLovinShow(string name)
        {
            if (Data != null)
            {
                Data.AppLovinShowCount++;
            }
            Log(name);
        }

        private static void Log(string name)
        {
            Debug.Log("[AnalyticsHelper] " + name);
        }

        public static class StartupSubscriptionDialog
        {
            public static void OnShow()
            {
                Log("startup_subscription_dialog_show");
            }

            public static void OnPurchasing()
            {
                Log("startup_subscription_dialog_purchasing");
            }

            public static void OnPurchased()
            {
                Log("startup_subscription_dialog_purchased");
            }

            public static void OnRestoringPurchases()
            {
                Log("startup_subscription_dialog_restoring");
            }

            public static void OnRestoringComplete()
            {
                Log("startup_subscription_dialog_restoring_complete");
            }

            public static void OnSkip()
            {
                Log("startup_subscription_dialog_skip");
            }
        }
    }
}
