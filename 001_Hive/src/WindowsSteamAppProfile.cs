/*
 * Steam build profile adding the numeric Steam AppId, stored unsigned and hidden from the
 * inspector.
 */
using UnityEngine;
using Hive.Application;

/// <summary>
/// App Profile for Windows Steam.
/// </summary>
[AppProfileEntry("Windows - Steam")]
public sealed class WindowsSteamAppProfile : WindowsAppProfile {
    #region Public props

    [HideInInspector]
    public uint AppId;

    #endregion
}
