/*
 * Chooses and shows ads for a Unity game: rewarded videos, interstitials, a banner and a
 * cross-promo interstitial, followed by a subscriptions-offer event. The settings object is passed
 * to Run, which copies it, subscribes to the per-network managers' static events and builds a
 * network priority list. The weights for that list come from player prefs or an optional
 * downloaded config. Show requests mute audio, pause the game and go to the first available
 * network in that list; the network events then undo this and call the stored callback. On launch,
 * or on resume after a long enough pause, a delayed cross promo is tried, and every path out of
 * that attempt leads to the subscriptions-offer event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Hive;
using Hive.Ads;
using Hive.AopParadigm;
using Hive.Async.Scenarios;
using Hive.Async.Scenarios.Impl;
using Hive.Impl.AopParadigm.JoinPoints.Ads;
using UnityEngine.Analytics;

namespace Hive.PellaVik
{
    /// <summary>
    /// Carries configuration into AdvertisingManager.Run; its constructor enables every feature,
    /// while the manager itself starts with all of them off until Run copies these values.
    /// </summary>
    [Serializable]
    public class AdvertisingManagerSettings
    {
        public string AdsConfigUrl;
        public string RevenueConfigUrl;
        /// <summary>
        /// Kept out of serialization; the constructor assigns a default wrapper, and the manager
        /// checks for null before each Mute or UnMute, so a caller may also clear it.
        /// </summary>
        [NonSerialized]
        public ILLAudioManager AudioManager;

        /// <summary>
        /// Shares the 0.2 second constant that the resume path uses, so launch and resume wait the
        /// same time unless this is changed.
        /// </summary>
        public float AutoshowCrossPromoOnStartDelay = AdvertisingManager.CROSSPROMO_SHOW_DELAY;
        public CrossPromoType CrossPromoDefaultNetwork = CrossPromoType.Tapdaq;

        public bool EnableCrossPromo { get; set; }
        public bool AutoshowCrossPromo { get; set; }
        public bool AutoshowCrossPromoOnStart { get; set; }
        public bool EnableBanner { get; set; }
        public bool EnableInterstitial { get; set; }
        public bool EnableRewardedVideo { get; set; }

        public AdvertisingManagerSettings()
        {
            EnableCrossPromo = true;
            AutoshowCrossPromo = true;
            AutoshowCrossPromoOnStart = true;
            EnableInterstitial = true;
            EnableRewardedVideo = true;
            EnableBanner = true;
            AudioManager = new LLAudioManagerWrapper();
        }
    }

    /// <summary>
    /// Singleton MonoBehaviour that stays inert until Run is called; Awake turns every ad type off.
    /// </summary>
    public class AdvertisingManager : SingletonMonoBehaviour<AdvertisingManager>
    {
        /// <summary>
        /// Determines network's priority in ascending order.
        /// Zero index is most prioritized.
        /// </summary>
        private enum AdType : int
        {
            /// <summary>
            /// The ordinal doubles as an index into the weight list, so weight i belongs to
            /// (AdType)i when FillUserAdPriority builds the priority.
            /// </summary>
            IronSource,
            AppLovin,
        }

        /// <summary>
        /// Raised with false when a video fails to start, and with the network's result when it
        /// finishes.
        /// </summary>
        public static event Action<bool> OnVideoAdFinish;
        public static event Action<bool> OnBannerVisibilityChanged;
        /// <summary>
        /// Arguments are whether this is the first offer attempt since the process started, and the
        /// analytics session count, or 0 when no analytics data exists.
        /// </summary>
        public static event Action<bool, int> ShowSubscriptionsOffer;

        /// <summary>
        /// Set only by OnAppResume on launch or a long pause, and cleared by the next
        /// OnShowSubscriptionsOffer, so an offer is raised at most once per such trigger.
        /// </summary>
        private bool _needToShowSubscriptionsOffer;
        /// <summary>
        /// Static, so it stays false for later instances once the first offer attempt has consumed
        /// it.
        /// </summary>
        private static bool _appLaunch = true;

        private void RemoteWarnings()
        {
            if (currentShowVideoEventName != null) {
                currentShowVideoEventName = null;
            }
            if (adPriority != null) {
                adPriority = null;
            }
        }

        // Settings
        private string _adsConfigUrl;
        private string _revenueConfigUrl;

        public bool EnableCrossPromo { get; set; }
        public bool AutoshowCrossPromoOnResume { get; set; }
        public bool AutoshowCrossPromoOnStart { get; set; }

        public bool EnableBanner { get; set; }
        public bool EnableInterstitial { get; set; }
        public bool EnableRewardedVideo { get; set; }

        private bool isVideoShowing = false;
        private bool isInterstitialShowing = false;
        private bool isCrossPromoShowing = false;
        private bool isBannerShowing = false;
        private bool isAdsInitialized = false;

        private bool isBannerLoaded = false;
        private bool isNeedShowBannerAfterLoad = false;

        private Action<bool> callbackVideo;
        private Action<bool> callbackInterstitial;
        /// <summary>
        /// Stays -1 until the revenue download parses a number, and is set back to -1 when parsing
        /// fails; the banner handler only uses values above zero.
        /// </summary>
        private float receivedAdMobImpressionRevenue = -1;
        /// <summary>
        /// Null until FillUserAdPriority runs, and every availability check returns false while it
        /// is null; an empty list gives the same result.
        /// </summary>
        private List<AdType> adPriority = null;
        /// <summary>
        /// Built as the analytic key plus a network postfix just before a video starts, consumed by
        /// OnVideoShow and then reset to empty.
        /// </summary>
        private string currentShowVideoEventName;

        public bool IsVideoShowing
        {
            get { return isVideoShowing; }
        }

        public bool IsInterstitialShowing
        {
            get { return isInterstitialShowing; }
        }

        public bool IsBannerShowing
        {
            get { return isBannerShowing; }
        }

        /// <summary>
        /// The setter acts only on a real change, so a repeated load event does not show the banner
        /// twice; a load that arrives after ShowBanner was deferred shows it now.
        /// </summary>
        private bool IsBannerLoaded
        {
            get { return isBannerLoaded; }
            set
            {
                if (isBannerLoaded != value)
                {
                    isBannerLoaded = value;
                    if (isBannerLoaded && isNeedShowBannerAfterLoad)
                    {
                        isNeedShowBannerAfterLoad = false;
                        ShowBanner();
                    }
                }
            }
        }

        /// <summary>
        /// Reads and deserializes the stored JSON on every access and returns null when nothing is
        /// stored; the setter writes and saves at once, so each assignment costs a prefs save.
        /// </summary>
        private List<AdType> AdPriorityList
        {
            get
            {
                string storedAdPriority = CustomPlayerPrefs.GetString("LL_AdPriorityList", string.Empty);
                if (!string.IsNullOrEmpty(storedAdPriority))
                {
                    return JsonConvert.DeserializeObject<List<AdType>>(storedAdPriority);
                }
                return null;
            }
            set
            {
                CustomPlayerPrefs.SetString("LL_AdPriorityList", JsonConvert.SerializeObject(value));
                CustomPlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Holds the weight list the stored priority was built from, so FillUserAdPriority can tell
        /// when newly received weights differ.
        /// </summary>
        private List<int> AdPriorityWeights
        {
            get
            {
                string storedAdPriority = CustomPlayerPrefs.GetString("LL_AdPriorityWeights", string.Empty);
                if (!string.IsNullOrEmpty(storedAdPriority))
                {
                    return JsonConvert.DeserializeObject<List<int>>(storedAdPriority);
                }
                return null;
            }
            set
            {
                CustomPlayerPrefs.SetString("LL_AdPriorityWeights", JsonConvert.SerializeObject(value));
                CustomPlayerPrefs.Save();
            }
        }

        private GameManager cachedGameManager = null;
        private GameManager CachedGameManager
        {
            get
            {
                if (cachedGameManager == null)
                {
                    cachedGameManager = GameManager.Instance;
                }
                return cachedGameManager;
            }
        }

        private StatisticsManager cachedStatisticsManager = null;
        private StatisticsManager CachedStatisticsManager
        {
            get
            {
                if (cachedStatisticsManager == null)
                {
                    cachedStatisticsManager = StatisticsManager.Instance;
                }
                return cachedStatisticsManager;
            }
        }

        private ILLAudioManager _audioManager;

        /// <summary>
        /// Turns every ad type off, so calls made before Run report nothing available and callbacks
        /// get false.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            EnableInterstitial = false;
            EnableRewardedVideo = false;
            EnableBanner = false;
            EnableCrossPromo = false;
        }

        /// <summary>
        /// Copies the settings first, because OnEnable and GameManager_OnGameLoad read them;
        /// OnEnable is called here in case Unity has not yet called it, and its guard stops a
        /// second subscription.
        /// </summary>
        internal void Run(AdvertisingManagerSettings settings)
        {
            EnableCrossPromo = settings.EnableCrossPromo;
            AutoshowCrossPromoOnStart = settings.AutoshowCrossPromoOnStart;
            AutoshowCrossPromoOnResume = settings.AutoshowCrossPromo;
            CrossPromoType = settings.CrossPromoDefaultNetwork;
            _autoshowCrossPromoOnStartDelay = settings.AutoshowCrossPromoOnStartDelay;
            EnableInterstitial = settings.EnableInterstitial;
            EnableRewardedVideo = settings.EnableRewardedVideo;
            EnableBanner = settings.EnableBanner;

            _adsConfigUrl = settings.AdsConfigUrl;
            _revenueConfigUrl = settings.RevenueConfigUrl;

            _audioManager = settings.AudioManager;

            OnEnable();
            GameManager_OnGameLoad();
        }

        private bool _managerEnabled;

        /// <summary>
        /// _managerEnabled makes this idempotent, so the explicit call from Run and Unity's own
        /// call subscribe each handler only once; OnDisable clears the flag so a later enable
        /// subscribes again.
        /// </summary>
        void OnEnable()
        {
            if (_managerEnabled)
            {
                return;
            }

            _managerEnabled = true;

            HiveFoundation.Instance.Pause += OnAppPause;
            HiveFoundation.Instance.Resume += OnAppResume;

            LLIronSourceManager.OnIronSourceVideoShow += LLIronSourceManager_OnIronSourceVideoShow;
            LLIronSourceManager.OnIronSourceVideoFinish += LLIronSourceManager_OnIronSourceVideoFinish;
            LLIronSourceManager.OnIronSourceInterstitialShow += LLIronSourceManager_OnIronSourceInterstitialShow;
            LLIronSourceManager.OnIronSourceInterstitialFinish += LLIronSourceManager_OnIronSourceInterstitialFinish;
            LLIronSourceManager.OnIronSourceBannerDidLoad += LLIronSource_OnBannerDidLoad;

            LLTapdaqManager.OnTapdaqInterstitialFinish += LLTapdaqManager_OnTapdaqInterstitialFinish;

            LLAdmobManager.OnBannerLoad += LLAdmobManager_OnBannerLoad;

            OnRemoteSettingsUpdated();
            RemoteSettings.Updated += OnRemoteSettingsUpdated;
        }

        void OnDisable()
        {
            if (!_managerEnabled)
            {
                return;
            }

            _managerEnabled = false;

            HiveFoundation.Instance.Pause -= OnAppPause;
            HiveFoundation.Instance.Resume -= OnAppResume;

            LLIronSourceManager.OnIronSourceVideoShow -= LLIronSourceManager_OnIronSourceVideoShow;
            LLIronSourceManager.OnIronSourceVideoFinish -= LLIronSourceManager_OnIronSourceVideoFinish;
            LLIronSourceManager.OnIronSourceInterstitialShow -= LLIronSourceManager_OnIronSourceInterstitialShow;
            LLIronSourceManager.OnIronSourceInterstitialFinish -= LLIronSourceManager_OnIronSourceInterstitialFinish;
            LLIronSourceManager.OnIronSourceBannerDidLoad -= LLIronSource_OnBannerDidLoad;

            LLTapdaqManager.OnTapdaqInterstitialFinish -= LLTapdaqManager_OnTapdaqInterstitialFinish;

            LLAdmobManager.OnBannerLoad -= LLAdmobManager_OnBannerLoad;

            RemoteSettings.Updated -= OnRemoteSettingsUpdated;
        }

        private float _appPauseTimestamp;
        private const float CROSSPROMO_ON_START_AWAITING_TIME = 2.0f;
        private const float CROSSPROMO_SESSION_PAUSE_TIME = 10.0f;

        internal const float CROSSPROMO_SHOW_DELAY = 0.2f;

        public CrossPromoType CrossPromoType { get; private set; }

        /// <summary>
        /// Records the real time of the pause so OnAppResume can measure how long the app was away,
        /// then notifies both suppression strategies.
        /// </summary>
        private void OnAppPause()
        {
            _appPauseTimestamp = Time.realtimeSinceStartup;

            _internalCrossPromoSuppressionStrategy.OnPause();
            if (_crossPromoSuppressionStrategy != null) {
                _crossPromoSuppressionStrategy.OnPause();
            }
        }

        /// <summary>
        /// Both strategies are told before and after the resume decision, so they can take part in
        /// the cross-promo or offer choice made in between.
        /// </summary>
        private void OnAppResume()
        {
            _internalCrossPromoSuppressionStrategy.OnBeforeResume();
            // A local copy keeps the same instance for OnAfterResume even if the field is replaced
            // or cleared by the calls in between.
            var suppressionStrategy = _crossPromoSuppressionStrategy;
            if (suppressionStrategy != null) {
                suppressionStrategy.OnBeforeResume();
            }

            // The timestamp is still 0 only if no pause was recorded, which is taken as a fresh
            // launch; the launch path waits up to 2 seconds in total for the cross promo to load.
            if (_appPauseTimestamp == 0) { // Session launched
                _needToShowSubscriptionsOffer = true;
                if (AutoshowCrossPromoOnStart) {
                    ShowCrossPromo(_autoshowCrossPromoOnStartDelay, CROSSPROMO_ON_START_AWAITING_TIME);
                } else {
                    OnShowSubscriptionsOffer(SUBSCRIPTIONS_OFFER_DEFAULT_PREDELAY);
                }
            } else if (Time.realtimeSinceStartup - _appPauseTimestamp > CROSSPROMO_SESSION_PAUSE_TIME) { // Session restored after a while
                _needToShowSubscriptionsOffer = true;
                if (AutoshowCrossPromoOnResume) {
                    ShowCrossPromo(CROSSPROMO_SHOW_DELAY);
                } else {
                    OnShowSubscriptionsOffer(SUBSCRIPTIONS_OFFER_DEFAULT_PREDELAY);
                }
            }

            _internalCrossPromoSuppressionStrategy.OnAfterResume();
            if (suppressionStrategy != null) {
                suppressionStrategy.OnAfterResume();
            }
        }

        private const float SUBSCRIPTIONS_OFFER_DEFAULT_PREDELAY = 0.5f;
        /// <summary>
        /// Raises ShowSubscriptionsOffer at most once per pending request and never while cross
        /// promo is suppressed; a positive predelay defers the raise through an AsyncScenario.
        /// </summary>
        private void OnShowSubscriptionsOffer(float predelay = 0)
        {
            // The launch flag is consumed on every call, including calls that return early, so
            // only the very first attempt can report true.
            var appLaunch = _appLaunch;
            _appLaunch = false;

            // The pending flag is cleared even when nothing is raised, so a skipped offer is not
            // retried later.
            if (!_needToShowSubscriptionsOffer || ShowSubscriptionsOffer == null || CrossPromoSuppressed) {
                _needToShowSubscriptionsOffer = false;
                return;
            }
            _needToShowSubscriptionsOffer = false;

            int sessionsCount = 0;
            if (AnalyticsHelper.Data != null) {
                sessionsCount = AnalyticsHelper.Data.AppSessionsCount;
            }

            if (predelay <= 0) {
                ShowSubscriptionsOffer(appLaunch, sessionsCount);
            } else {
                // The values are captured now, and the event is checked for null again after the
                // wait because its subscribers may change meanwhile.
                var launchScenario = new AsyncScenario(
                    new TimeWaiterScenarioItem(predelay),
                    new ActionScenarioItem(() => { if (ShowSubscriptionsOffer != null) ShowSubscriptionsOffer(appLaunch, sessionsCount); })
                );
                launchScenario.Play();
            }
        }

        /// <summary>
        /// Gives false while rewarded video is off, offline, a video is already playing or no
        /// priority exists; otherwise true if any network in priority order reports a video ready.
        /// </summary>
        public bool IsVideoAvailable(string zoneIdentifier = "")
        {
            if (!EnableRewardedVideo)
            {
                return false;
            }

            // Lazy initialization, so availability can be asked before GameManager_OnGameLoad has
            // run.
            if (!isAdsInitialized)
            {
                InitializeAds();
            }

            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable || isVideoShowing || adPriority == null)
            {
                return false;
            }

            for (int i = 0; i < adPriority.Count; ++i)
            {
                if (IsVideoAvailableForAd(adPriority[i], zoneIdentifier))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsInterstitialAvailable(string zoneIdentifier = "")
        {
            if (!EnableInterstitial)
            {
                return false;
            }

            if (!isAdsInitialized)
            {
                InitializeAds();
            }

            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable || isInterstitialShowing || adPriority == null)
            {
                return false;
            }

            for (int i = 0; i < adPriority.Count; ++i)
            {
                if (IsInterstitialAvailableForAd(adPriority[i], zoneIdentifier))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every failure before a network is chosen calls the callback with false at once; once a
        /// network is chosen, the callback is kept and answered by OnVideoShow or OnVideoFinish.
        /// </summary>
        public void ShowVideo(string zoneIdentifier = "", string analyticKey = "", Action<bool> callback = null)
        {
            if (!EnableRewardedVideo)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            // Counted before the availability check, so this counts requests, including ones that
            // then fail.
            CachedStatisticsManager.VideoShowed++;

            AnalyticsHelper.OnRewardedVideoRequested();

            if (!IsVideoAvailable(zoneIdentifier))
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            // Stored before muting and pausing; OnVideoShow(false) or OnVideoFinish undoes both
            // and clears the callback.
            callbackVideo = callback;

            if (_audioManager != null) {
                _audioManager.Mute();
            }
            CachedGameManager.PauseGame(true, this);

            // Blocks cross promo while the video runs; the network's show-failure or finish
            // handler lifts it.
            _internalCrossPromoSuppressionStrategy.SuppressManually = true;

            if (adPriority != null)
            {
                for (int i = 0; i < adPriority.Count; ++i)
                {
                    if (IsVideoAvailableForAd(adPriority[i], zoneIdentifier))
                    {
                        ShowVideoForAd(adPriority[i], zoneIdentifier, analyticKey);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike videos, audio and the game are paused only once the network confirms the show, in
        /// OnInterstitialShow.
        /// </summary>
        public void ShowInterstitial(string zoneIdentifier = "", Action<bool> callback = null)
        {
            if (!EnableInterstitial)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            if (!IsInterstitialAvailable(zoneIdentifier))
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            AnalyticsHelper.OnInterstitialRequested();

            if (adPriority != null)
            {
                // Cross promo is blocked before the network is picked, and the network's
                // show-failure or finish handler lifts it again.
                _internalCrossPromoSuppressionStrategy.SuppressManually = true;

                for (int i = 0; i < adPriority.Count; ++i)
                {
                    if (IsInterstitialAvailableForAd(adPriority[i], zoneIdentifier))
                    {
                        // The callback is stored only when a network is found, so it can't be
                        // answered for a request that never reached a network.
                        callbackInterstitial = callback;
                        ShowInterstitialForAd(adPriority[i], zoneIdentifier);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// When the banner is not loaded yet, the request is remembered and the IsBannerLoaded
        /// setter calls this again once a load succeeds.
        /// </summary>
        public void ShowBanner()
        {
            if (!EnableBanner)
            {
                return;
            }

            if (IsBannerLoaded)
            {
                LLAdmobManager.ShowBanner();
                isNeedShowBannerAfterLoad = false;
            }
            else
            {
                isNeedShowBannerAfterLoad = true;
            }
            // Marks the banner as requested even while it waits for a load; the load handlers use
            // this to decide whether to report an impression and raise visibility.
            isBannerShowing = true;
        }

        /// <summary>
        /// Works even when banners are disabled, and drops any deferred show so a later load does
        /// not bring the banner back.
        /// </summary>
        public void HideBanner()
        {
            LLAdmobManager.HideBanner();
            isBannerShowing = false;
            isNeedShowBannerAfterLoad = false;
            SetBannerVisibilityChanged(false);
        }

        /// <summary>
        /// Only sets a flag; availability checks call it lazily so initialization happens once.
        /// </summary>
        private void InitializeAds()
        {
            if (isAdsInitialized)
            {
                return;
            }

            isAdsInitialized = true;
        }

        /// <summary>
        /// Builds adPriority: the first network is drawn at random by weight and the rest follow in
        /// shuffled order; the result is stored, so a user keeps the same order until the weights
        /// change.
        /// </summary>
        private void FillUserAdPriority(List<int> receivedAdWeights = null)
        {
            List<int> priorityWeightsArray = AdPriorityWeights;
            List<AdType> priorityArray = AdPriorityList;
            // The number of networks in the enum caps how many weights are used; any extra
            // received weights are stored but ignored.
            int networksCount = Enum.GetNames(typeof(AdType)).Length;

            // A rebuild is needed when either stored list is missing or received weights differ
            // from the stored ones in length or in any value.
            bool priorityNeedFilling = false;
            if (priorityArray == null)
            {
                priorityNeedFilling = true;
            }
            else if (priorityWeightsArray == null)
            {
                priorityNeedFilling = true;
            }
            else if (receivedAdWeights != null)
            {
                if (receivedAdWeights.Count != priorityWeightsArray.Count)
                {
                    priorityNeedFilling = true;
                }
                else
                {
                    for (int i = 0; i < priorityWeightsArray.Count; ++i)
                    {
                        if (priorityWeightsArray[i] != receivedAdWeights[i])
                        {
                            priorityNeedFilling = true;
                            break;
                        }
                    }
                }
            }

            if (priorityNeedFilling)
            {
                // Without received weights, any stored weights are kept; if none exist, a single
                // weight of 1 is used, which makes the first enum entry the only candidate.
                if (receivedAdWeights == null)
                {
                    // Fill with only iron source
                    if (priorityWeightsArray == null)
                    {
                        priorityWeightsArray = new List<int>();
                        if (networksCount > 0)
                        {
                            priorityWeightsArray.Add(1);
                        }
                    }
                }
                else
                {
                    // Received weights replace the stored ones as a whole, so the next comparison
                    // is made against them.
                    priorityWeightsArray = receivedAdWeights;
                }
                AdPriorityWeights = priorityWeightsArray;

                priorityArray = new List<AdType>();
                int weightsSum = 0;
                // Example: weights [1] with 2 networks give length 1, so only AdType 0 is
                // considered.
                int checkArrayLength = Mathf.Min(priorityWeightsArray.Count, networksCount);
                for (int i = 0; i < checkArrayLength; ++i)
                {
                    weightsSum += priorityWeightsArray[i];
                }

                // A sum of zero or less leaves the list empty; it is still stored, so no network
                // is offered until different weights arrive.
                if (weightsSum > 0)
                {
                    // Each border is the cumulative share of the total: weights [3,1] give borders
                    // 0.75 and 1.0.
                    List<float> borders = new List<float>(checkArrayLength);                            
                    int collectedWeight = 0;
                    for (int i = 0; i < checkArrayLength; ++i)
                    {
                        collectedWeight += priorityWeightsArray[i];
                        borders.Add((float)collectedWeight / (float)weightsSum);
                    }
                    // The last border is forced to exactly 1 so that rounding in the division
                    // can't leave a random point of up to 1.0 unmatched.
                    borders[checkArrayLength - 1] = 1;

                    // Random.value can return 1.0, which the forced last border still catches;
                    // with borders 0.75 and 1.0, a point of 0.8 picks AdType 1 first.
                    float randomPoint = UnityEngine.Random.value;
                    for (int i = 0; i < borders.Count; ++i)
                    {
                        if (randomPoint <= borders[i])
                        {
                            priorityArray.Add((AdType)i);
                            break;
                        }
                    }

                    // Collects every considered network except the one just drawn, keeping enum
                    // order before shuffling.
                    List<AdType> otherAdTypes = new List<AdType>();
                    for (int i = 0; i < checkArrayLength; ++i)
                    {
                        AdType adType = (AdType)i;
                        if (adType != priorityArray[0])
                        {
                            otherAdTypes.Add(adType);
                        }
                    }

                    int othersLength = otherAdTypes.Count;
                    // Fisher–Yates shuffle, so every order of the remaining networks is equally
                    // likely.
                    for (int i = 0; i < othersLength - 1; ++i)
                    {
                        int randomNumberIndex = UnityEngine.Random.Range(i, othersLength);
                        AdType tempAdType = otherAdTypes[i];
                        otherAdTypes[i] = otherAdTypes[randomNumberIndex];
                        otherAdTypes[randomNumberIndex] = tempAdType;
                    }

                    for (int i = 0; i < othersLength; ++i)
                    {
                        priorityArray.Add(otherAdTypes[i]);
                    }
                }

                // Saved to prefs and used in memory, so the draw is not repeated on the next
                // launch unless the weights change.
                AdPriorityList = priorityArray;
                adPriority = priorityArray;
            }
            else
            {
                // No rebuild is needed, so the order saved earlier is reloaded from prefs.
                adPriority = AdPriorityList;
            }
        }

        /// <summary>
        /// Only the IronSource case can return true; any other type gives false, which makes the
        /// priority loop skip to the next entry.
        /// </summary>
        private bool IsInterstitialAvailableForAd(AdType currentAdType, string zoneIdentifier)
        {
            switch (currentAdType)
            {
                case AdType.IronSource:
                    {
                        bool result = LLIronSourceManager.IsInterstitialAvailable;
                        if (!result)
                        {
                            // An availability miss also asks the network to load one, so a later
                            // check can succeed.
                            LLIronSourceManager.RequestInterstitial();
                        }
                        return result;
                    }
            }
            return false;
        }

        private bool IsVideoAvailableForAd(AdType currentAdType, string zoneIdentifier)
        {
            switch (currentAdType)
            {
                case AdType.IronSource:
                    return LLIronSourceManager.IsVideoAvailable;
            }
            return false;
        }

        private void ShowInterstitialForAd(AdType currentAdType, string zoneIdentifier)
        {
            switch (currentAdType) {
                case AdType.IronSource:
                    LLIronSourceManager.ShowInterstitial();
                    break;
            }
            CachedStatisticsManager.InterstitialShowed++;
        }

        /// <summary>
        /// Only the IronSource case starts a video; the event name has no separator, so key
        /// "level_end" gives "level_endironsource".
        /// </summary>
        private void ShowVideoForAd(AdType currentAdType, string zoneIdentifier, string analyticKey)
        {
            switch (currentAdType)
            {
                case AdType.IronSource:
                    currentShowVideoEventName = analyticKey + IRONSOURCE_POSTFIX;
                    LLIronSourceManager.ShowVideo();
                    break;
            }
        }

        /// <summary>
        /// A failed start undoes the mute and pause from ShowVideo and reports false to the event
        /// and the stored callback; a successful one marks the video as playing and logs the
        /// analytic event.
        /// </summary>
        private void OnVideoShow(bool result)
        {
            if (!result)
            {
                if (_audioManager != null) {
                    _audioManager.UnMute();
                }
                CachedGameManager.PauseGame(false, this);

                if (OnVideoAdFinish != null)
                {
                    OnVideoAdFinish(false);
                }

                if (callbackVideo != null)
                {
                    callbackVideo(false);
                    callbackVideo = null;
                }
            }
            else
            {
                isVideoShowing = true;
                if (!string.IsNullOrEmpty(currentShowVideoEventName))
                {
                    UnityEngine.Analytics.Analytics.CustomEvent(currentShowVideoEventName);
                }
                else
                {
                    CustomDebug.LogWarning("Video event name should be nonempty");
                }
            }

            // Cleared on both paths so the next video can't reuse a stale name.
            currentShowVideoEventName = string.Empty;
        }

        /// <summary>
        /// Called for both completed and aborted videos; the full-watch statistic and analytics are
        /// recorded only when the result is true.
        /// </summary>
        private void OnVideoFinish(bool result)
        {
            if (_audioManager != null) {
                _audioManager.UnMute();
            }
            CachedGameManager.PauseGame(false, this);
            
            if (OnVideoAdFinish != null)
            {
                OnVideoAdFinish(result);
            }

            if (callbackVideo != null)
            {
                callbackVideo(result);
                callbackVideo = null;
            }
            // Cleared after the callbacks run, so IsVideoAvailable still returns false if a
            // callback asks during its own call.
            isVideoShowing = false;

            if (result)
            {
                CachedStatisticsManager.VideoFullWatched++;
                AnalyticsHelper.OnRewardedVideoClosed();
            }
        }

        /// <summary>
        /// A successful show mutes and pauses here rather than in ShowInterstitial; a failed one
        /// unpauses and answers the stored callback with false.
        /// </summary>
        private void OnInterstitialShow(bool result)
        {
            if (result)
            {
                if (_audioManager != null) {
                    _audioManager.Mute();
                }
                CachedGameManager.PauseGame(true, this);

                isInterstitialShowing = true;

                AnalyticsHelper.OnInterstitialShow();
            }
            else
            {
                if (_audioManager != null) {
                    _audioManager.UnMute();
                }
                CachedGameManager.PauseGame(false, this);

                if (callbackInterstitial != null)
                {
                    callbackInterstitial(false);
                    callbackInterstitial = null;
                }
            }
        }

        /// <summary>
        /// Always reports true to the callback, as interstitials have no watched-or-skipped result
        /// here.
        /// </summary>
        private void OnInterstitialFinish()
        {
            if (_audioManager != null) {
                _audioManager.UnMute();
            }
            CachedGameManager.PauseGame(false, this);
            CachedStatisticsManager.InterstitialFullWatched++;
            isInterstitialShowing = false;
            if (callbackInterstitial != null)
            {
                callbackInterstitial(true);
                callbackInterstitial = null;
            }
        }

        /// <summary>
        /// Cross promo mutes audio but does not pause the game, so finishing only unmutes before
        /// trying the pending subscriptions offer.
        /// </summary>
        private void OnCrossPromoFinish()
        {
            if (_audioManager != null) {
                _audioManager.UnMute();
            }
            OnShowSubscriptionsOffer();
        }

        /// <summary>
        /// Raises the event only when the value changes; the last value starts false, so hiding
        /// before any banner was shown raises nothing.
        /// </summary>
        private void SetBannerVisibilityChanged(bool visible) {
            if (visible == _bannerVisibilityLastValue) {
                return;
            }
            _bannerVisibilityLastValue = visible;
            if (OnBannerVisibilityChanged != null) {
                OnBannerVisibilityChanged(visible);
            }
        }

        /// <summary>
        /// Static, so the last reported visibility is shared by every instance of the manager.
        /// </summary>
        static bool _bannerVisibilityLastValue = false;

        /// <summary>
        /// Each row of the downloaded text is parsed as one integer weight in enum order; a
        /// download error leaves the current priority as it is.
        /// </summary>
        private IEnumerator LoadAdPriorityFromServer()
        {
            WWW downloader = new WWW(_adsConfigUrl);
            yield return downloader;
            if (downloader.error != null)
            {
                CustomDebug.Log("Fail to download ad priority with error " + downloader.error);
            }
            else
            {
                string[] ratios = CSVReader.SplitCsvGridByRows(downloader.text);
                List<int> result = new List<int>(ratios.Length);
                for (int i = 0; i < ratios.Length; ++i)
                {
                    // A row that isn't an integer makes int.Parse throw, which ends the coroutine
                    // before FillUserAdPriority is reached.
                    result.Add(int.Parse(ratios[i]));
                }
                FillUserAdPriority(result);
            }
            downloader.Dispose();
        }

        /// <summary>
        /// Reads one invariant-culture float, so "0.0002" parses the same in every locale; anything
        /// unparsable resets the value to -1, and the default revenue is used instead.
        /// </summary>
        private IEnumerator LoadAdMobRevenueFromServer()
        {
            WWW downloader = new WWW(_revenueConfigUrl);
            yield return downloader;
            if (downloader.error != null)
            {
                CustomDebug.Log("Fail to download ad priority with error " + downloader.error);
            }
            else
            {
                if (!float.TryParse(downloader.text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out receivedAdMobImpressionRevenue))
                {
                    receivedAdMobImpressionRevenue = -1;
                }
            }
            downloader.Dispose();
        }

        /// <summary>
        /// Builds the priority from stored data first, so ads can be offered before the downloads
        /// finish; each download runs only when its URL is set and may rebuild the priority later.
        /// </summary>
        private void GameManager_OnGameLoad()
        {
            if (!isAdsInitialized)
            {
                InitializeAds();
            }

            FillUserAdPriority();

            if (!string.IsNullOrEmpty(_adsConfigUrl))
            {
                StartCoroutine(LoadAdPriorityFromServer());
            }

            if (!string.IsNullOrEmpty(_revenueConfigUrl))
            {
                StartCoroutine(LoadAdMobRevenueFromServer());
            }
        }

        #region Listeners

        /// <summary>
        /// A failed start lifts the manual cross-promo block set by ShowVideo, because no finish
        /// event will follow to lift it.
        /// </summary>
        private void LLIronSourceManager_OnIronSourceVideoShow(bool result)
        {
            if (result)
            {
                AnalyticsHelper.OnIronSourceRewardedVideoShow();
            }
            else
            {
                _internalCrossPromoSuppressionStrategy.SuppressManually = false;
            }
            OnVideoShow(result);
        }

        /// <summary>
        /// The completed-ad report goes through OnAdsShowJPA only for a successful video, before
        /// the shared finish handling.
        /// </summary>
        private void LLIronSourceManager_OnIronSourceVideoFinish(bool result)
        {
            _internalCrossPromoSuppressionStrategy.SuppressManually = false;
            if (result) {
                OnAdsShowJPA.OnAdsShow(AOP.AdviceAds, AdsKind.RewardedVideo);
            }
            OnVideoFinish(result);
        }

        private void LLIronSourceManager_OnIronSourceInterstitialShow(bool result)
        {
            if (result)
            {
                AnalyticsHelper.OnIronSourceInterstitialShow();
            }
            else
            {
                _internalCrossPromoSuppressionStrategy.SuppressManually = false;
            }
            OnInterstitialShow(result);
        }

        /// <summary>
        /// Finishing always lifts the block and reports an interstitial impression, then resumes
        /// audio and the game.
        /// </summary>
        private void LLIronSourceManager_OnIronSourceInterstitialFinish()
        {
            _internalCrossPromoSuppressionStrategy.SuppressManually = false;
            OnAdsShowJPA.OnAdsShow(AOP.AdviceAds, AdsKind.Interstitial);
            OnInterstitialFinish();
        }

        private void LLAppLovinManager_OnAppLovinVideoShow(bool result)
        {
            if (result)
            {
                AnalyticsHelper.OnAppLovinRewardedVideoShow();
            }
            else
            {
                _internalCrossPromoSuppressionStrategy.SuppressManually = false;
            }
            OnVideoShow(result);
        }

        /// <summary>
        /// This finish event carries no result, so it is passed on as a completed video.
        /// </summary>
        private void LLAppLovinManager_OnAppLovinVideoFinish()
        {
            _internalCrossPromoSuppressionStrategy.SuppressManually = false;
            OnAdsShowJPA.OnAdsShow(AOP.AdviceAds, AdsKind.RewardedVideo);
            OnVideoFinish(true);
        }

        private void LLAppLovinManager_OnAppLovinInterstitialShow(bool result)
        {
            if (result)
            {
                AnalyticsHelper.OnAppLovinInterstitialShow();
            }
            else
            {
                _internalCrossPromoSuppressionStrategy.SuppressManually = false;
            }
            OnInterstitialShow(result);
        }

        private void LLAppLovinManager_OnAppLovinInterstitialFinish()
        {
            _internalCrossPromoSuppressionStrategy.SuppressManually = false;
            OnAdsShowJPA.OnAdsShow(AOP.AdviceAds, AdsKind.Interstitial);
            OnInterstitialFinish();
        }

        /// <summary>
        /// Clears the showing flag first so a cross promo can be started again from within
        /// OnCrossPromoFinish or the offer it raises.
        /// </summary>
        private void LLTapdaqManager_OnTapdaqInterstitialFinish()
        {
            isCrossPromoShowing = false;
            OnCrossPromoFinish();
        }

        private void LLCrossPromo_OnCrossPromoFinishPromo()
        {
            isCrossPromoShowing = false;
            OnCrossPromoFinish();
        }

        /// <summary>
        /// Stores the load result through the setter, which may show a deferred banner; an
        /// impression is reported only for a successful load while the banner is requested.
        /// </summary>
        private void LLAdmobManager_OnBannerLoad(bool result)
        {
            IsBannerLoaded = result;
            if (result && isBannerShowing)
            {
                // A server revenue above zero takes precedence; otherwise the built-in default
                // value is reported.
                float bannerRevenue = ADMOB_IMPRESSION_DEFAULT_REVENUE;
                if (receivedAdMobImpressionRevenue > 0)
                {
                    bannerRevenue = receivedAdMobImpressionRevenue;
                }
                AnalyticsHelper.OnAdMobBannerChanged(bannerRevenue);
                OnAdsShowJPA.OnAdsShow(AOP.AdviceAds, AdsKind.Banner);
                SetBannerVisibilityChanged(true);
            }
        }

        private void LLIronSource_OnBannerDidLoad(string message) {
            // A null message means the load succeeded; the assignment updates the loaded state
            // before the showing check.
            if ((IsBannerLoaded = (message == null)) && isBannerShowing) {
                AnalyticsHelper.OnIronSourceBannerShow();
                OnAdsShowJPA.OnAdsShow(AOP.AdviceAds, AdsKind.Banner);
                SetBannerVisibilityChanged(true);
            }
        }

        #endregion

        #region Cross promo implementation

        private const string EMPTY_STRING = "";
        private const string IRONSOURCE_POSTFIX = "ironsource";
        private const string APPLOVIN_POSTFIX = "applovin";

        /// <summary>
        /// Used for banner revenue until a positive value arrives from the revenue config.
        /// </summary>
        private const float ADMOB_IMPRESSION_DEFAULT_REVENUE = 0.00016f;

        /// <summary>
        /// Replaced by the settings value in Run; only the launch path uses it.
        /// </summary>
        private float _autoshowCrossPromoOnStartDelay = CROSSPROMO_SHOW_DELAY;

        private Coroutine _showCrossPromoRoutine;

        /// <summary>
        /// Optional outside strategy set by SuppressCrossPromo; it is dropped once a cross-promo
        /// attempt passes CanShowCrossPromo with no delay left.
        /// </summary>
        private CrossPromoSuppressionStrategy _crossPromoSuppressionStrategy;
        /// <summary>
        /// Internal strategy whose manual flag blocks cross promo while a video or interstitial is
        /// in progress.
        /// </summary>
        private ManualCrossPromoSuppressionStrategy _internalCrossPromoSuppressionStrategy = new ManualCrossPromoSuppressionStrategy(false);

        private void OnRemoteSettingsUpdated()
        {
        }

        public void SuppressCrossPromo(CrossPromoSuppressionStrategy suppressionStrategy)
        {
            _crossPromoSuppressionStrategy = suppressionStrategy;
        }

        /// <summary>
        /// Requires cross promo to be enabled and neither strategy to be suppressing; a missing
        /// outside strategy counts as not suppressing.
        /// </summary>
        public bool CanShowCrossPromo
        {
            get
            {
                return EnableCrossPromo 
                    && !_internalCrossPromoSuppressionStrategy.Suppressed 
                    && (_crossPromoSuppressionStrategy == null || !_crossPromoSuppressionStrategy.Suppressed);
            }
        }

        /// <summary>
        /// Unlike CanShowCrossPromo, this ignores EnableCrossPromo, so a disabled cross promo still
        /// lets the subscriptions offer through.
        /// </summary>
        public bool CrossPromoSuppressed
        {
            get
            {
                return _internalCrossPromoSuppressionStrategy.Suppressed 
                    || (_crossPromoSuppressionStrategy != null && _crossPromoSuppressionStrategy.Suppressed);
            }
        }

        public bool IsCrossPromoAvailable
        {
            get
            {
                return LLTapdaqManager.IsInterstitialAvailable;
            }
        }

        /// <summary>
        /// The showing flag stops a second attempt from overlapping; every path that does not show
        /// the promo clears it again.
        /// </summary>
        public void ShowCrossPromo(float delay = 0, float loadingTimeout = 0)
        {
            if (isCrossPromoShowing) {
                return;
            }
            isCrossPromoShowing = true;
            ShowCrossPromoInternal(delay, loadingTimeout);
        }

        /// <summary>
        /// Every path ends in either showing the promo, whose finish event raises the offer, or
        /// calling OnShowSubscriptionsOffer directly.
        /// </summary>
        private void ShowCrossPromoInternal(float delay, float loadingTimeout)
        {
            // Any earlier waiting routine is stopped, so only one delayed attempt can be pending.
            if (_showCrossPromoRoutine != null) {
                StopCoroutine(_showCrossPromoRoutine);
                _showCrossPromoRoutine = null;
            }
            // With a delay or timeout, suppression is checked now and again after waiting, since
            // the routine calls back with zeros.
            if (delay > 0 || loadingTimeout > 0) {
                if (CanShowCrossPromo) {
                    _showCrossPromoRoutine = StartCoroutine(ShowCrossPromoRoutine(delay, loadingTimeout));
                } else {
                    isCrossPromoShowing = false;
                    OnShowSubscriptionsOffer();
                }
                return;
            }

            if (!CanShowCrossPromo) {
                isCrossPromoShowing = false;
                OnShowSubscriptionsOffer();
                return;
            }

            // The outside strategy applies to one attempt only, and it is cleared before the
            // availability check.
            _crossPromoSuppressionStrategy = null;

            if (IsCrossPromoAvailable) {
                if (_audioManager != null) {
                    _audioManager.Mute();
                }
                LLTapdaqManager.ShowInterstitial();
            } else {
                isCrossPromoShowing = false;
                OnShowSubscriptionsOffer();
            }
        }

        /// <summary>
        /// Waits the delay, then polls availability every 0.3 seconds for the rest of the timeout
        /// before trying again with no delay.
        /// </summary>
        private IEnumerator ShowCrossPromoRoutine(float delay, float loadingTimeout)
        {
            if (delay > 0) {
                yield return new WaitForSeconds(delay);
            }

            // The timeout counts from the original call: delay 0.2 and timeout 2 leave about 1.8
            // seconds of polling, and a timeout at or below the delay skips polling.
            loadingTimeout = Mathf.Max(0, loadingTimeout - delay);

            if (loadingTimeout > 0) {
                float time = Time.realtimeSinceStartup;
                // The time budget uses real time, while each 0.3 second wait is measured in
                // Unity's scaled time.
                while (!IsCrossPromoAvailable && Time.realtimeSinceStartup - time < loadingTimeout) {
                    yield return new WaitForSeconds(0.3f);
                }
            }

            // Cleared before the call, so the final attempt does not stop this routine while it is
            // still running.
            _showCrossPromoRoutine = null;

            ShowCrossPromoInternal(0, 0);
        }

        #endregion
    }
}
