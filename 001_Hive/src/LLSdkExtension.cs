using System;
using Hive.PellaVik;

//====================================================

/// <summary>
/// Settings of the ads, attribution and analytics SDK (LL SDK, namespace Hive.PellaVik).
/// </summary>
[Serializable]
public sealed class LLSdkExtension : AppProfileExtension
{
    /// <summary>
    /// Counters kept by AnalyticsHelper; the game sets them before the plugin runs.
    /// </summary>
    [NonSerialized]
    public IAnalyticsHelperData AnalyticsData;

    public AdvertisingManagerSettings AdvertisingManagerSettings = new AdvertisingManagerSettings();
    public LLSocialMediaSubscriberSettings SocialMediaSubscriberSettings = new LLSocialMediaSubscriberSettings();
    public LLPrivacySettings PrivacySettings = new LLPrivacySettings();

    public LLTapdaqSettings TapdaqSettings = new LLTapdaqSettings();
    public LLIronSourceSettings IronSourceSettings = new LLIronSourceSettings();
    public LLAdMobSettings AdMobSettings = new LLAdMobSettings();
    public LLTenjinSettings TenjinSettings = new LLTenjinSettings();
    public LLTapjoySettings TapjoySettings = new LLTapjoySettings();
    public LLAppsFlyerSettings AppsFlyerSettings = new LLAppsFlyerSettings();
}
