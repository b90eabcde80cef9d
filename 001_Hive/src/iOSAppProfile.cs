/*
 * iOS store profile holding App Store metadata. Both URLs use ProductAppleId unless a
 * storeIdentifier is given, and they are the same whatever urlType is passed. The page URL opens
 * the app listing and the review URL adds the write-review action.
 */
using UnityEngine;
using Hive.Application;

/// <summary>
/// iOS app profile.
/// </summary>
[AppProfileEntry("iOS")]
public sealed class IosAppProfile : AppProfile {
    #region Props

    [HideInInspector]
    public string ProductDisplayName;

    [HideInInspector]
    public string ProductAppleId;

    [HideInInspector]
    public int BuildNumber;

    [HideInInspector]
    public bool ReceiveMemoryWarnings = true;

    #endregion

    #region Public methods

    public override string GetApplicationPageUrl(AppUrlType urlType, string storeIdentifier = null) {
        if(string.IsNullOrEmpty(storeIdentifier)) {
            storeIdentifier = ProductAppleId;
        }
        return string.Format("https://itunes.apple.com/app/id{0}?mt=8", storeIdentifier);
    }

    public override string GetApplicationReviewPageUrl(AppUrlType urlType, string storeIdentifier = null) {
        if(string.IsNullOrEmpty(storeIdentifier)) {
            storeIdentifier = ProductAppleId;
        }
        return string.Format("https://itunes.apple.com/app/id{0}?action=write-review", storeIdentifier);
    }

    #endregion
}
