/*
 * Ad formats, with Undefined as the zero default value.
 */
namespace Hive.Ads
{
    public enum AdsKind
    {
        Undefined = 0,
        Interstitial,
        RewardedVideo,
        Banner,
    }
}
