/*
 * Read-write counters for ad shows, banner loads, app sessions and completed matches, plus the
 * last subscription request body.
 */
namespace Hive.PellaVik
{
    public interface IAnalyticsHelperData
    {
        int AppLovinShowCount { get; set; }
        int IronSourceShowCount { get; set; }
        int AdMobBannerLoadCount { get; set; }
        int AppSessionsCount { get; set; }
        int MatchesCompletedCount { get; set; }
        string LastSubscriptionRequestBody { get; set; }
    }
}
