/*
 * Tests in-app purchases and the ad manager, each test building a host with
 * HiveFoundation.CreateHost before it acts. PurchaseListener is added as an AOP aspect and records
 * each purchase result handed to it. PaidStore answers every request at once with success, so a
 * test can compare the default unpaid path with a store that sells. The billing tests check
 * product state, subscription flags and the SubscriptionsChanged event. The other tests check that
 * an added plugin is configured at once but only runs after the launch, and how manual and
 * auto-reset cross-promo suppression react to a pause and a resume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using Hive;
using Hive.AopParadigm;
using Hive.InAppPurchases;
using Hive.InAppPurchases.Aop.JoinPoints;
using Hive.PellaVik;
using PixelArt;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PurchaseListener : IAopAspect, IOnBillingProductPurchaseJP
    {
        public readonly List<InAppEventArgs> Received = new List<InAppEventArgs>();

        public string Id { get { return "purchase-listener"; } }

        public void OnRegister()
        {
        }

        public void OnBillingProductPurchase(InAppEventArgs purchaseResult)
        {
            // The first test expects this to hold the very object passed to the purchase callback,
            // and only that one.
            Received.Add(purchaseResult);
        }
    }

    /// <summary>
    /// A store that sells: test code only, the game and the host never use it.
    /// </summary>
    public class PaidStore : IStore
    {
        /// <summary>
        /// Calls done before returning, so a test can assert straight after its call; each
        /// identifier becomes a product with the same fixed price.
        /// </summary>
        public void RequestProducts(string[] identifiers, Action<InAppResultCodes, StoreProduct[]> done)
        {
            done(InAppResultCodes.Ok, identifiers.Select(id => new StoreProduct { Identifier = id, FormattedPrice = "$1.99" }).ToArray());
        }

        public void Purchase(string identifier, string payload, Action<InAppResultCodes, StoreProduct> done)
        {
            // The product comes back owned, with the current UTC time as its purchase date; the
            // second test expects this to switch the subscription on.
            done(InAppResultCodes.Ok, new StoreProduct { Identifier = identifier, Owned = true, PurchaseDate = DateTime.UtcNow });
        }

        public void Restore(Action<InAppResultCodes, StoreProduct[]> done)
        {
            // An empty restore list is expected to switch the subscription off again.
            done(InAppResultCodes.Ok, new StoreProduct[0]);
        }
    }

    public class BillingAndAdsTests : TestWorld
    {
        /// <summary>
        /// xUnit makes a new test class instance for each test, so every test starts with its own
        /// product object and state.
        /// </summary>
        private readonly InAppProduct _subscription = new InAppProduct("com.example.pixelart.test", InAppProductType.AutoRenewableSubscription);

        [Fact]
        public void PurchaseComesBackUnpaidToItsHandlerAndToTheBillingAdvice()
        {
            var listener = new PurchaseListener();
            HiveFoundation.CreateHost().AddAopAspects(listener).AddInAppPurchase(_subscription).BuildAndRun();
            InAppEventArgs result = null;
            InAppPurchases.RequestProductsData(new[] { _subscription }, (sender, args) => { });
            InAppPurchases.PurchaseProduct(_subscription, "payload", (sender, args) => result = args);

            // No PaidStore is assigned in this test, so the purchase is expected to fail and leave
            // the product Available with no active subscription.
            Assert.Equal(InAppProductState.Available, _subscription.State);
            Assert.False(result.Succeeded);
            Assert.False(_subscription.SubscriptionActive);
            Assert.Same(result, listener.Received.Single());
        }

        [Fact]
        public void APaidStoreTurnsTheSubscriptionOnAndRestoreOfNothingTurnsItOff()
        {
            HiveFoundation.CreateHost().AddInAppPurchase(_subscription).BuildAndRun();
            InAppProduct[] changed = null;
            // Subscribed before the purchase so the event it raises is caught; changed keeps only
            // the latest array.
            InAppPurchases.SubscriptionsChanged += products => changed = products;
            // Assigned after BuildAndRun; the purchase below is expected to go through this store.
            BillingStore.Current = new PaidStore();
            InAppEventArgs result = null;

            InAppPurchases.PurchaseProduct(_subscription, "payload", (sender, args) => result = args);
            // Checked straight after the call, which works only because PaidStore calls back
            // synchronously.
            Assert.True(result.Succeeded);
            Assert.True(_subscription.SubscriptionActive);
            Assert.Equal(new[] { _subscription }, changed);

            InAppPurchases.RestorePurchases((sender, args) => result = args);
            Assert.True(result.Succeeded);
            Assert.Empty(result.Products);
            Assert.False(_subscription.SubscriptionActive);
        }

        [Fact]
        public void SdkPluginRunsAfterThePrivacyAnswerAndHandsOnToTheNextPlugin()
        {
            var log = new List<string>();
            var analytics = new AnalyticsHelperData();
            HiveFoundation.Instance.Launch += () => log.Add("launch");
            HiveFoundation.CreateHost()
                .AddPellaVik(settings => settings.AnalyticsData = analytics)
                .AddPlugin(new RecordingPlugin("next", log))
                .BuildAndRun();
            // Right after BuildAndRun only the next plugin has been configured; its run step and
            // the Launch event are expected to come later, in that order.
            Assert.Equal(new[] { "configure next" }, log);

            // Waits until the Launch handler has logged its entry.
            RunUntil(() => log.Contains("launch"));
            Assert.Equal(new[] { "configure next", "run next", "launch" }, log);
            // One app session is expected in the analytics data handed to the PellaVik settings.
            Assert.Equal(1, analytics.AppSessionsCount);
        }

        [Fact]
        public void ManualSuppressionHoldsUntilReleasedAndAutoResetLiftsOnTheResumeAfterAPause()
        {
            HiveFoundation.CreateHost().AddPellaVik(settings => settings.AnalyticsData = new AnalyticsHelperData()).BuildAndRun();
            // Suppression is exercised only once the foundation has started and is not paused.
            RunUntil(() => HiveFoundation.Instance.Started && !HiveFoundation.Instance.Paused);
            var ads = AdvertisingManager.Instance;

            var manual = new ManualCrossPromoSuppressionStrategy(true);
            ads.SuppressCrossPromo(manual);
            // A pause and a resume must not lift manual suppression; only Release does.
            PlayerLoop.SetPaused(true);
            PlayerLoop.SetPaused(false);
            Assert.True(ads.CrossPromoSuppressed);
            manual.Release();
            Assert.False(ads.CrossPromoSuppressed);

            var auto = new AutoResetCrossPromoSuppressionStrategy { SuppressUntilAppResume = true };
            ads.SuppressCrossPromo(auto);
            Assert.True(ads.CrossPromoSuppressed);
            PlayerLoop.SetPaused(true);
            // Auto-reset suppression holds through the pause itself and is expected to lift on the
            // resume that follows.
            Assert.True(ads.CrossPromoSuppressed);
            PlayerLoop.SetPaused(false);
            Assert.False(ads.CrossPromoSuppressed);
        }
    }
}
