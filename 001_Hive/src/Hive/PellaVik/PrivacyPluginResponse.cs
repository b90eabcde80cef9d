/*
 * A privacy plugin reply: None (zero), or application initialization available.
 */
namespace Hive.PellaVik
{
    public enum PrivacyPluginResponse
    {
        None = 0,
        AppInitializationAvailable = 1
    }
}
