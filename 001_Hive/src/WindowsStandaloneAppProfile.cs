using Hive.Application;

/// <summary>
/// App Profile for Windows Standalone.
/// </summary>
[AppProfileEntry("Windows - Standalone")]
public sealed class WindowsStandaloneAppProfile : WindowsAppProfile {
}
