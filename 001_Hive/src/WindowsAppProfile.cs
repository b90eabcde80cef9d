/*
 * Abstract base for Windows builds holding display defaults: full screen, native resolution and a
 * 1920 by 1080 fallback size.
 */
using UnityEngine;

/// <summary>
/// Windows app profile.
/// </summary>
public abstract class WindowsAppProfile : AppProfile {
    #region Public props

    [HideInInspector]
    public bool ForceToApplyResolution;

    [HideInInspector]
    public bool DefaultIsFullScreen = true;

    [HideInInspector]
    public bool DefaultIsNativeResolution = true;

    [HideInInspector]
    public int DefaultScreenHeight = 1080;

    [HideInInspector]
    public int DefaultScreenWidth = 1920;

    #endregion
}
