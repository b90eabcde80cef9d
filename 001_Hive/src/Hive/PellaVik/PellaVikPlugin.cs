/*
 * Hooks into the Hive host as a plugin: it waits for the privacy consent step, then starts the ad,
 * attribution and analytics services and hands control to the next plugin. Renewals are caught
 * only after Configure subscribes the handler. Until analytics is set up, successful renewals are
 * held in _renewedSubscriptions, and afterwards they are reported as they arrive. If nothing was
 * queued, a snapshot of the last subscription data is sent instead when any subscription is
 * active.
 */
using Hive.AopParadigm;
using Hive.Impl.AopParadigm.JoinPoints;
using Hive.Impl.AopParadigm.JoinPoints.Ads;
using Hive.InAppPurchases;
using System.Collections.Generic;

namespace Hive.PellaVik
{
    internal class PellaVikPlugin : IHivePlugin, IAopJoinPointsDeclarator
    {
        private readonly LLSdkExtension _settings;
        /// <summary>
        /// Stays true until SendAllIapAnalyticsEvents runs; while true, successful renewals are
        /// only stored, because AnalyticsHelper.Data is not yet assigned.
        /// </summary>
        private bool _enqueneRenewedSubscriptions = true;
        /// <summary>
        /// Set false by SendIapAnalyticsEvent whenever a subscription purchase is reported; the
        /// snapshot branch in SendAllIapAnalyticsEvents runs only while it is still true.
        /// </summary>
        private bool _sendLastSubscriptionData = true;
        /// <summary>
        /// Set to null after its one flush, so later renewals skip the flush branch and are
        /// reported at once.
        /// </summary>
        private List<InAppEventArgs> _renewedSubscriptions = new List<InAppEventArgs>();

        public PellaVikPlugin(LLSdkExtension settings)
        {
            _settings = settings;
        }

        public string Name
        {
            get { return "PellaVik"; }
        }

        public IEnumerable<IAopJoinPointDefinition> GetAopJoinPoints()
        {
            return new IAopJoinPointDefinition[]
            {
                new OnAdsShowJPD(),
                new OnAdsClickJPD()
            };
        }

        public IEnumerable<IAopJoinPointDefinition> GetAopLockedJoinPoints()
        {
            return null;
        }

        public void Configure()
        {
            InAppPurchases.InAppPurchases.SubscriptionRenewed += OnSubscriptionRenewed;
        }

        public void Run(IHostRunningContext ctx)
        {
            // The privacy manager reports back through this callback; the rest of startup runs
            // only from there.
            LLPrivacyManager.Instance.Run(_settings.PrivacySettings, privacyPluginResponse =>
            {
                RunWithPrivacyPluginResponse(ctx, privacyPluginResponse);
            });
        }

        /// <summary>
        /// Static, so the guard holds across all plugin instances: only the first privacy response
        /// starts the services, and repeated callbacks return early.
        /// </summary>
        private static bool _avoidInvocation = false;
        private void RunWithPrivacyPluginResponse(IHostRunningContext ctx, PrivacyPluginResponse privacyPluginResponse)
        {
            if (_avoidInvocation)
            {
                return;
            }

            _avoidInvocation = true;

            LLTapdaqManager.Run(_settings.TapdaqSettings);

            // Tapdaq starts at once; the other services start from the single-argument overload,
            // scheduled with a delay value of 1 and passed ctx.
            HiveFoundation.Instance.Scheduler.AddActionDelayedTask(RunWithPrivacyPluginResponse, 1, ctx);
        }

        private void RunWithPrivacyPluginResponse(IHostRunningContext ctx)
        {
            LLIronSourceManager.Run(_settings.IronSourceSettings);
            LLAdmobManager.Run(_settings.AdMobSettings);
            LLTenjinManager.Run(_settings.TenjinSettings);
            LLTapjoyManager.Run(_settings.TapjoySettings);
            LLAppsflyerManager.Run(_settings.AppsFlyerSettings);
            LLSocialMediaSubscriber.Run(_settings.SocialMediaSubscriberSettings);

            // Data is assigned before the queued renewals are flushed, because the snapshot branch
            // reads AnalyticsHelper.Data.
            AnalyticsHelper.Data = _settings.AnalyticsData;
            AnalyticsHelper.OnAppLaunch();
            SendAllIapAnalyticsEvents();

            AdvertisingManager.Instance.Run(_settings.AdvertisingManagerSettings);

            // Hands control to the next plugin only after every service has been started.
            ctx.RunNext();
        }

        private void OnSubscriptionRenewed(object sender, InAppEventArgs args)
        {
            // Failed renewals are dropped; a null args passes this check and is the flush-only
            // call from SendAllIapAnalyticsEvents. Example: A succeeds and B fails before
            // analytics is ready, so B is dropped here and A is queued; later the null call sends
            // A and nulls the list.
            if (args != null && !args.Succeeded)
            {
                return;
            }

            if (_enqueneRenewedSubscriptions)
            {
                if (args != null)
                {
                    _renewedSubscriptions.Add(args);
                }
                return;
            }

            if (_renewedSubscriptions != null && _renewedSubscriptions.Count > 0)
            {
                foreach (var sub in _renewedSubscriptions)
                {
                    SendIapAnalyticsEvent(sub);
                    
                }
                _renewedSubscriptions.Clear();
                _renewedSubscriptions = null;
            }

            if (args != null)
            {
                SendIapAnalyticsEvent(args);
            }
        }

        private void SendIapAnalyticsEvent(InAppEventArgs args)
        {
            // Only auto-renewable subscriptions that are LLInAppProduct instances are reported;
            // other products in the same event are skipped.
            foreach (InAppProduct sub in args.Products)
            {
                if (sub.ProductType != InAppProductType.AutoRenewableSubscription)
                {
                    continue;
                }

                LLInAppProduct llsub = sub as LLInAppProduct;
                if (llsub != null)
                {
                    _sendLastSubscriptionData = false;
                    AnalyticsHelper.OnPurchase(llsub, args);
                }
            }
        }

        private void SendAllIapAnalyticsEvents()
        {
            // Queuing is turned off first so that the null call below flushes the list instead of
            // adding to it.
            _enqueneRenewedSubscriptions = false;

            // Renewed Subscription's event enqueued
            if (_renewedSubscriptions != null && _renewedSubscriptions.Count > 0)
            {
                OnSubscriptionRenewed(null ,null);
            }

            // No Renewed Subscription's event enqueued, send last snapshot data
            else if (_sendLastSubscriptionData)
            {
                bool anyActiveSubscription = false;
                // Snapshot path: sends the last subscription data if any subscription is active,
                // otherwise clears the stored request body.
                var subs = InAppPurchases.InAppPurchases.Subscriptions;
                if (subs != null && subs.Length > 0)
                {
                    foreach (var sub in subs)
                    {
                        if (sub.SubscriptionActive)
                        {
                            anyActiveSubscription = true;
                            break;
                        }
                    }
                }

                if (anyActiveSubscription)
                {
                    AnalyticsHelper.SendLastSubscriptionData();
                }
                else if (AnalyticsHelper.Data != null)
                {
                    AnalyticsHelper.Data.LastSubscriptionRequestBody = null;
                }
            }
        }
    }
}
