/*
 * Google Play profile whose page and review URLs are built the same way. AppLink or the enum's
 * zero value gives a market: scheme link opened by the store app; any other value gives the Play
 * web page. An empty or null storeIdentifier falls back to BundleId, so with BundleId "app.id" and
 * no arguments both methods return the market link with id=app.id. ApplicationPublicKey has an
 * internal setter, so only code in its own assembly can fill it.
 */
using UnityEngine;
using Hive.Application;

/// <summary>
/// Android app profile for Google Play.
/// </summary>
[AppProfileEntry("Google Play")]
public sealed class GooglePlayAppProfile : AndroidAppProfile {
    #region Public props

    [HideInInspector]
    public string EncodedApplicationPublicKey;

    public string ApplicationPublicKey {
        get;
        internal set;
    }

    #endregion

    #region Public methods

    public override string GetApplicationPageUrl(AppUrlType urlType = AppUrlType.PlatformDefault, string storeIdentifier = null) {
        if(string.IsNullOrEmpty(storeIdentifier)) {
            storeIdentifier = BundleId;
        }
        if(urlType == AppUrlType.AppLink || urlType == default(AppUrlType)) {
            return string.Format("market://details?id={0}", storeIdentifier);
        }
        return string.Format("http://play.google.com/store/apps/details?id={0}", storeIdentifier);
    }

    public override string GetApplicationReviewPageUrl(AppUrlType urlType = AppUrlType.PlatformDefault, string storeIdentifier = null) {
        if(string.IsNullOrEmpty(storeIdentifier)) {
            storeIdentifier = BundleId;
        }
        if(urlType == AppUrlType.AppLink || urlType == default(AppUrlType)) {
            return string.Format("market://details?id={0}", storeIdentifier);
        }
        return string.Format("http://play.google.com/store/apps/details?id={0}", storeIdentifier);
    }

    #endregion
}
