/*
 * Declares a serializable settings block with two string fields that may be disabled, and an
 * abstract profile base that derives from the Hive.Application profile. The base holds one
 * default-constructed instance each of four extension settings objects. Each is tagged with
 * AppProfileFilter attributes naming the profile subclasses it applies to. Static accessors cast
 * the shared base Instance to a platform subclass, and the plugin builders for Facebook and Fabric
 * read their settings from Instance through the instance getters.
 */
using System;
using UnityEngine;
using Hive.Application;

//====================================================

/// <summary>
/// Fabric settings
/// </summary>
[Serializable]
public sealed class FabricExtension : AppProfileExtension
{
    /// <summary>
    /// Public fields of a [Serializable] class, so Unity stores them with the enclosing profile
    /// field; FabricPlugin hands the whole object to Fabric.Run.
    /// </summary>
    public string ApiKey;
    public string BuildSecret;

    //----------------------------------

    #region AppProfileExtension implementation
    public override bool CanDisable { get { return true; } }
    #endregion
}

//====================================================

public abstract class AppProfile : Hive.Application.AppProfile
{
    //-------------------------------------------------

    #region Extensions
    [SerializeField, AppProfileFilter(ProfileType = typeof(IosAppProfile))]
    private FabricExtension _fabric = new FabricExtension();
    /// <summary>
    /// The field initializer gives a default object, so a fresh profile already has settings to
    /// return here.
    /// </summary>
    public FabricExtension Fabric { get { return _fabric; } }

    /// <summary>
    /// One AppProfileFilter attribute per applicable profile type; this extension lists both the
    /// iOS and the Android profile types.
    /// </summary>
    [SerializeField]
    [AppProfileFilter(ProfileType = typeof(IosAppProfile))]
    [AppProfileFilter(ProfileType = typeof(AndroidAppProfile))]
    private FacebookExtension _facebook = new FacebookExtension();
    /// <summary>
    /// AddFacebook reads this object and may let its setup action change it in place.
    /// </summary>
    public FacebookExtension Facebook { get { return _facebook; } }

    [SerializeField]
    [AppProfileFilter(ProfileType = typeof(IosAppProfile))]
    [AppProfileFilter(ProfileType = typeof(GooglePlayAppProfile))]
    private InAppPurchasesExtension _inAppPurchases = new InAppPurchasesExtension();
    /// <summary>
    /// Filtered to the iOS and Google Play profile types only.
    /// </summary>
    public InAppPurchasesExtension InAppPurchases { get { return _inAppPurchases; } }

    /// <summary>
    /// Exposed through LLSdk in the Properties region below.
    /// </summary>
    [SerializeField]
    [AppProfileFilter(ProfileType = typeof(IosAppProfile))]
    [AppProfileFilter(ProfileType = typeof(AndroidAppProfile))]
    private LLSdkExtension _llSdk = new LLSdkExtension();
    #endregion

    //-------------------------------------------------

    #region Platform specific methods
    public virtual string GetApplicationPageUrl(AppUrlType urlType = AppUrlType.PlatformDefault, string storeIdentifier = null) { return null; }

    /// <summary>
    /// The base returns null for both URL getters, so callers must handle null from any profile
    /// that does not override them.
    /// </summary>
    public virtual string GetApplicationReviewPageUrl(AppUrlType urlType = AppUrlType.PlatformDefault,
                                                         string storeIdentifier = null) { return null; }
    #endregion
    
    //-------------------------------------------------

    #region Properties
    public static new AppProfile Instance { get { return (AppProfile)Hive.Application.AppProfile.Instance; } }
    /// <summary>
    /// Each accessor uses a direct cast, so it throws InvalidCastException when the active profile
    /// is neither that type nor derived from it, and returns null when the base Instance is null.
    /// </summary>
    public static AndroidAppProfile Android { get { return (AndroidAppProfile)Hive.Application.AppProfile.Instance; } }
    public static GooglePlayAppProfile GooglePlay { get { return (GooglePlayAppProfile)Hive.Application.AppProfile.Instance; } }
    public static IosAppProfile Ios { get { return (IosAppProfile)Hive.Application.AppProfile.Instance; } }
    public static WindowsAppProfile Windows { get { return (WindowsAppProfile)Hive.Application.AppProfile.Instance; } }
    public static WindowsStandaloneAppProfile WindowsStandalone { get { return (WindowsStandaloneAppProfile)Hive.Application.AppProfile.Instance; } }
    public static WindowsSteamAppProfile WindowsSteam { get { return (WindowsSteamAppProfile)Hive.Application.AppProfile.Instance; } }

    public LLSdkExtension LLSdk { get { return _llSdk; } }

    #endregion

    //-------------------------------------------------

}
