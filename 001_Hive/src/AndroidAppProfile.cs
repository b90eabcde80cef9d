/*
 * Android store profile adding a bundle version code and a shared-files provider authority formed
 * by suffixing BundleId.
 */
using UnityEngine;

/// <summary>
/// Android app profile.
/// </summary>
public class AndroidAppProfile : AppProfile {

    #region Public poprs

    [HideInInspector]
    public int BundleVersionCode = 1;

    #endregion

    #region Public methods

    public string GetSharedFilesProviderAuthorities() {
        return BundleId + ".hive.sharedfilesprovider";
    }

    #endregion
}
