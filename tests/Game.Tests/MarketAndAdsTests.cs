/*
 * Tests the game's purchases and ads against a running host. Each test that needs it calls Launch
 * first. Launch registers a subscription purchase and a rewarded-video purchase in the shared
 * PurchaseCollection, builds the host, then steps the loop until the host has started. Tests drive
 * purchases through the collection, a ProductItem or InAppPurchases. Where a purchase must
 * succeed, they set BillingStore.Current to a PaidStore. They read results from the saved
 * GameData, the AdvertisingManager flags and the logged Errors. HeldRestoreService holds each
 * restore answer until the test releases it, so the test can check the order of restore calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using Hive;
using Hive.AopParadigm;
using Hive.InAppPurchases;
using Hive.IO.StorageFiles;
using Hive.Market;
using Hive.Market.UI;
using Hive.PellaVik;
using PixelArt;
using PixelArt.JoinPoints;
using PixelArt.Products;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A restore service that reports what the test tells it, when the test tells it.
    /// </summary>
    public class HeldRestoreService : IRestoreService
    {
        /// <summary>
        /// Records the Tag of each service whose GetData was called, in call order. Several
        /// services can share one list, so a test can see the order they were asked in.
        /// </summary>
        private readonly List<string> _asked;

        public HeldRestoreService(string tag, List<string> asked)
        {
            Tag = tag;
            _asked = asked;
        }

        public string Tag { get; private set; }

        public Action<string, string[]> Answer { get; private set; }

        /// <summary>
        /// Only records the call and keeps the callback. Nothing is reported until the test invokes
        /// Answer, so the caller waits in between. A second call replaces the kept callback.
        /// </summary>
        public void GetData(Action<string, string[]> cb)
        {
            _asked.Add(Tag);
            Answer = cb;
        }
    }

    public class MarketAndAdsTests : TestWorld
    {
        /// <summary>
        /// One product collection, used both by the subscription purchase and by the host's
        /// AddInAppPurchase.
        /// </summary>
        private readonly InAppProductsCollection _inAppProducts = new InAppProductsCollection();

        public MarketAndAdsTests()
        {
            FirstUse(typeof(InAppProductLib));
            // Every test in this class runs with the device reporting a local-network connection.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>
        /// The saved game data singleton that the tests set and assert on.
        /// </summary>
        private static GameData Data
        {
            get { return StorageFileSingleton<GameData>.Instance; }
        }

        /// <summary>
        /// The launch as AppDelegate does it: subscription watcher, purchases, then the host with
        /// the game's aspects and join points, billing and the ads SDK.
        /// </summary>
        private void Launch()
        {
            SubscriptionMan.Instance.Init();
            PurchaseCollection.Instance.AddRange(
                InAppPurchase.Create("SubscriptionSmall", new SubscriptionProduct(), _inAppProducts, InAppProductLib.SubscriptionSmall),
                RewardedVideoPurchase.Create("AllBoostersForVideo", new AllBoostersProduct(), global::Analytics.RewardedVideoStuff.Booster));
            HiveFoundation.CreateHost()
                .AddAopAspects(PixelArtAop.GetAspects().ToArray())
                .AddAopJoinPoints(PixelArtAop.GetJoinPointDefinitions().ToArray())
                .AddInAppPurchase(_inAppProducts)
                .AddPellaVik(settings => settings.AnalyticsData = Data.Analytics)
                .BuildAndRun();
            // BuildAndRun does not finish startup on its own. The loop is stepped until the host
            // reports started and not paused, so each test begins from a running host.
            RunUntil(() => HiveFoundation.Instance.Started && !HiveFoundation.Instance.Paused);
        }

        [Fact]
        public void RewardedVideoGivesBoostersAndTheUnpaidSubscriptionStaysUnbought()
        {
            Launch();
            bool? watched = null;
            // The rewarded video completes later, through the callback, so the loop runs until
            // watched is set. One bomb and one magic booster are expected afterwards.
            PurchaseCollection.Instance.Find("AllBoostersForVideo").Get(result => watched = result);
            RunUntil(() => watched.HasValue);
            Assert.True(watched.Value);
            Assert.Equal(1, Data.BoosterBombCount);
            Assert.Equal(1, Data.BoosterMagicCount);

            var subscription = PurchaseCollection.Instance.Find("SubscriptionSmall");
            bool? bought = null;
            // No PaidStore is set here, so the default store is in use. bought is read right after
            // Load without stepping the loop, so Load and Get must both report at once. The
            // expected result is the placeholder price and a false result.
            subscription.Load(() => subscription.Get(result => bought = result));
            Assert.Equal(UnpaidStore.PlaceholderPrice, subscription.Price);
            Assert.False(bought.Value);
            Assert.False(subscription.IsConsumed);
            Assert.False(Data.PremiumAccount);
            Assert.False(AdvertisingManager.Instance.CrossPromoSuppressed);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AShopButtonThatSkipsLoadingAtStartStillBuysOnATap()
        {
            Launch();
            var item = new GameObject("Buy").AddComponent<ProductItem>();
            item.Key = "SubscriptionSmall";
            // With LoadOnStart false the item does not load at start, yet a tap is still expected
            // to buy.
            item.LoadOnStart = false;
            bool bought = false;
            item.OnSucceeded += () => bought = true;
            // Three frames let the item start before the paid store is put in place.
            PlayerLoop.Run(3);
            BillingStore.Current = new PaidStore();

            // Get is expected to finish at once with the paid store, so the results are checked
            // without stepping.
            item.Get();
            Assert.True(bought);
            Assert.True(Data.PremiumAccount);
        }

        [Fact]
        public void AnUnknownKeyFindsNothingAndLogsAnError()
        {
            // Runs without Launch, so no purchase is registered. A missing key returns null and
            // logs an error that names the key.
            Assert.Null(PurchaseCollection.Instance.Find("missing"));
            Assert.Contains(Errors, e => e.Contains("missing"));
        }

        [Fact]
        public void RestoreAsksEachServiceInTurnThenLetsEachPurchaseGrantItself()
        {
            Launch();
            var asked = new List<string>();
            var first = new HeldRestoreService(InAppPurchase.RESTORE_TAG, asked);
            var second = new HeldRestoreService("other", asked);
            PurchaseCollection.Instance.AddRestoreService(first);
            PurchaseCollection.Instance.AddRestoreService(second);
            bool done = false;

            // Services are asked one at a time. Only the first is asked until its answer arrives,
            // then the second. done waits for the last answer. The first answer lists the small
            // subscription's identifier, so the player ends up premium. The second answer's null
            // list is accepted.
            PurchaseCollection.Instance.Restore(() => done = true);
            Assert.Equal(new[] { InAppPurchase.RESTORE_TAG }, asked);
            first.Answer(first.Tag, new[] { InAppProductLib.SubscriptionSmall.Identifier });
            Assert.Equal(new[] { InAppPurchase.RESTORE_TAG, "other" }, asked);
            Assert.False(done);
            second.Answer(second.Tag, null);

            Assert.True(done);
            Assert.True(Data.PremiumAccount);
        }

        [Fact]
        public void ASubscriptionFromTheStoreMakesThePlayerPremiumAndTurnsAdsOff()
        {
            Launch();
            var ads = AdvertisingManager.Instance;
            Assert.True(ads.EnableInterstitial);
            BillingStore.Current = new PaidStore();

            // Buying with the subscription payload is expected to make the player premium at once
            // and to turn off interstitial, banner and cross-promo ads.
            InAppPurchases.PurchaseProduct(InAppProductLib.SubscriptionSmall, SubscriptionMan.GetPayload(), null);
            Assert.True(Data.PremiumAccount);
            Assert.False(ads.EnableInterstitial || ads.EnableBanner || ads.EnableCrossPromo);

            // A lapsed subscription ends premium; the ads stay off until the next launch.
            InAppPurchases.RestorePurchases(null);
            Assert.False(Data.PremiumAccount);
            Assert.False(ads.EnableInterstitial);
        }

        [Fact]
        public void ASavedPremiumFlagIsClearedAtTheNextStartWhileTheStoreKnowsNoSubscription()
        {
            Data.PremiumAccount = true;
            Data.Save();
            Restart();
            FirstUse(typeof(InAppProductLib));
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

            Program.CreateBootScene();
            RunUntil(() => HiveFoundation.Instance.Started && !Data.PremiumAccount, 5);
            RunUntil(() => AdvertisingManager.Instance.EnableInterstitial);
            AOP.Advice.StartGameplay();
            Assert.True(AdvertisingManager.Instance.IsInterstitialShowing);
        }

        [Fact]
        public void StartingGameplayShowsAnInterstitialExceptToPremiumPlayers()
        {
            Launch();
            var ads = AdvertisingManager.Instance;
            AOP.Advice.StartGameplay();
            Assert.True(ads.IsInterstitialShowing);
            RunUntil(() => !ads.IsInterstitialShowing);

            Data.PremiumAccount = true;
            AOP.Advice.StartGameplay();
            Assert.False(ads.IsInterstitialShowing);
            bool? shown = null;
            AOP.Advice.ShowInterstitialCompleteImage(result => shown = result);
            Assert.False(shown.Value);
            Assert.Empty(Errors);
        }

        [Fact]
        public void APremiumPlayerCanHideTheBannerButNotShowIt()
        {
            Launch();
            var changes = new List<bool>();
            Banner.OnChangeShowed = changes.Add;
            Banner.Init();
            Banner.IsShowed = true;
            Assert.True(AdvertisingManager.Instance.IsBannerShowing);

            Data.PremiumAccount = true;
            Assert.False(Banner.IsShowed);
            Assert.False(AdvertisingManager.Instance.IsBannerShowing);
            Banner.IsShowed = true;
            Assert.False(Banner.IsShowed);
            Assert.Equal(new[] { true, false }, changes);
        }
    }
}
