/*
 * Boots the app. It registers the lifecycle and privacy handlers, creates the subscription and
 * rewarded-video purchases, and builds the host with aspects, purchases, Facebook, the
 * ad/analytics SDK and Fabric. Once the host reports launch, ads are switched off for subscribers,
 * audio and banners are set up, and the Splash scene loads and then hands over to MainMenu. Pause
 * saves progress and may schedule a daily-bonus reminder, resume clears reminders, and a
 * personal-data deletion request wipes local files.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Profiling;

using SmartLocalization;
using PixelArt;
using Hive;
using Hive.AopParadigm;
using Hive.Application;
using Hive.Fabric;
using Hive.InAppPurchases;
using Hive.IO.StorageFiles;

using System.Collections.Generic;
using Hive.RectGraphics;
using System.Linq;
using Facebook.Unity;
using PixelArt.Products;
using Tween;
using Hive.Market;
using static Analytics;
using Hive.PellaVik;

public class AppDelegate : AppDelegateBase
{
	protected internal override void OnLaunch()
    {
        UnityEngine.Application.targetFrameRate = 60;
        Input.multiTouchEnabled = true;
        UnityEngine.Application.targetFrameRate = 60;
        Input.multiTouchEnabled = true;

        // The handlers are attached before BuildAndRun, so the host's first Launch event is not
        // missed.
        HiveFoundation.Instance.Launch += HiveFoundation_Launch;
        HiveFoundation.Instance.Pause += HiveFoundation_Pause;
        HiveFoundation.Instance.Resume += HiveFoundation_Resume;
        LLPrivacyManager.OnPersonalDataDeletingDetect += OnDeletePersonalData;
		
		// Must run before the host is built, because ConfigureLLSdk reads Consumed.
		SubscriptionMan.Instance.Init();

		// This collection is shared by the three subscription purchases and by AddInAppPurchase,
		// so the host sees the same products the purchases refer to.
		var inAppProducts = new InAppProductsCollection();
		var purchases = PurchaseCollection.Instance;
		purchases.AddRange(
			InAppPurchase.Create(
				"SubscriptionFree",
				new SubscriptionProduct(),
				inAppProducts,
				InAppProductLib.SubscriptionFree),
			InAppPurchase.Create(
				"SubscriptionSmall",
				new SubscriptionProduct(),
				inAppProducts,
				InAppProductLib.SubscriptionSmall),
			InAppPurchase.Create(
				"SubscriptionBig",
				new SubscriptionProduct(),
				inAppProducts,
				InAppProductLib.SubscriptionBig),
			RewardedVideoPurchase.Create(
				"AllBoostersForVideo",
				new AllBoostersProduct(),
				RewardedVideoStuff.Booster)
		);
		
        HiveFoundation.CreateHost()
			.AddAopAspects(PixelArtAop.GetAspects().ToArray())
			.AddAopJoinPoints(PixelArtAop.GetJoinPointDefinitions().ToArray())
			.AddFacebook()
            .AddInAppPurchase(inAppProducts)
			.AddPellaVik(ConfigureLLSdk)
			.AddFabric()
			.BuildAndRun();
	}

	private void ConfigureLLSdk(LLSdkExtension settings)
	{
		settings.AnalyticsData = StorageFileSingleton<GameData>.Instance.Analytics;
		
		AdvertisingManagerSettings adSettings = settings.AdvertisingManagerSettings;
		// The cross-promo is shown at start only after at least one earlier session has been
		// counted, so a first launch skips it.
		adSettings.AutoshowCrossPromoOnStart = settings.AnalyticsData.AppSessionsCount > 0;
		// Subscribers start with every ad type off in the SDK settings, and HiveFoundation_Launch
		// turns them off on the live manager as well.
		if (SubscriptionMan.Instance.Consumed)
		{
			adSettings.EnableCrossPromo = false;
			adSettings.EnableInterstitial = false;
			adSettings.EnableBanner     = false;
		}
        
		var socialSettings = settings.SocialMediaSubscriberSettings;
		var defaultUrls = new Dictionary<string, string>();
		defaultUrls.Add("1", "http://instagram.com/sample_account_one");
		defaultUrls.Add("2", "http://instagram.com/sample_account_two");
		socialSettings.DefaultUrls = defaultUrls;
	}
	
	private void HiveFoundation_Launch()
    {
		if (SubscriptionMan.Instance.Consumed) Ads.DisableAds();

		// One saved flag mutes both music and sound effects.
		var mute = !StorageFileSingleton<GameData>.Instance.SfxEnabled;
        SoundManager.Instance.MuteMusic = mute;
        SoundManager.Instance.MuteSfx = mute;

        Game.DefaultButtonSfxs = new List<AudioClip>
        {
            SoundManager.Instance.GetClip("Audio/Sound/pixel_art_menu_click_01")
        };

		ListColoring.Init();
		Materials.UpdateShaders(false);
        Banner.Init();

		// Splash plays its intro. When that finishes, a white mask is shown instantly, and behind
		// it the splash animates out while MainMenu animates in.
		var transition = new AnimationInTransition("Splash", null, "AnimationIn", splash =>
		{
            Singleton<WhiteMask>.Instance.Show(0f, () =>
            {
                SceneManager.Instance.SwitchScene(
					new AnimationOutTransition(splash, "AnimationOut", null, null, true),
					new AnimationInTransition("MainMenu", null, "AnimationIn", null, null, true)
				);
	        });
		}, null, true);

		if (Game.Instance.LoadingSplash != null)
			transition.Loaded += _ => Game.Instance.LoadingSplash.Destroy(0.3f);

		SceneManager.Instance.LoadScene(transition);
    }

	private void HiveFoundation_Resume()
	{
		LocalNotifications.CancelAll();
		// Pending reminders are dropped when the app comes back, since the player has returned.
		StorageFileSingleton<GameData>.Instance.TryConsumeBoosterPack();
	}
	
	private void HiveFoundation_Pause()
    {
        // Progress is saved before the early return, so it is saved on every pause even when no
        // reminder is scheduled.
        PixelArt.ListColoring.Save();

		// A reminder is scheduled only when the player allows it and a daily bonus exists. It
		// fires when the bonus unlocks.
		if(!StorageFileSingleton<GameData>.Instance.DailyLocalNotification || !DailyBonus.Exists) return;

		var message = LanguageManager.Instance.GetTextValue("DailyBonus.Notification");
		var notifocation = new LocalNotification("DailyBonus", AppProfile.Instance.ProductName, message);
		LocalNotifications.Schedule(notifocation, DailyBonus.TimeUnlock);
	}

	private void OnDeletePersonalData()
	{
		// Cross-promo is suppressed, reminders are cancelled and all stored files are deleted. As
		// a result, nothing saved before the request survives.
		var suppressionStrategy = new ManualCrossPromoSuppressionStrategy(true);
		AdvertisingManager.Instance.SuppressCrossPromo(suppressionStrategy);
		
		LocalNotifications.CancelAll();
		StorageFilesDataManager.Instance.UnloadAndDeleteAllFiles();
	}
}
