/*
 * The ads SDK's analytics counters, kept in the saved game data (GameData.Analytics) so they
 * survive restarts.
 */
using Hive.PellaVik;

namespace PixelArt
{
    public class AnalyticsHelperData : IAnalyticsHelperData
    {
        public int AppLovinShowCount { get; set; }
        public int IronSourceShowCount { get; set; }
        public int AdMobBannerLoadCount { get; set; }
        public int AppSessionsCount { get; set; }
        public int MatchesCompletedCount { get; set; }
        public string LastSubscriptionRequestBody { get; set; }
    }
}
