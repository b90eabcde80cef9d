// Stand-in for the LL SDK's StatisticsManager: the ad show counters, kept in memory.
using UnityEngine;

namespace Hive.PellaVik
{
    public class StatisticsManager
    {
        private static StatisticsManager _instance;

        static StatisticsManager()
        {
            PlayerLoop.Resetting += () => _instance = null;
        }

        public static StatisticsManager Instance
        {
            get { return _instance ?? (_instance = new StatisticsManager()); }
        }

        public int VideoShowed { get; set; }
        public int VideoFullWatched { get; set; }
        public int InterstitialShowed { get; set; }
        public int InterstitialFullWatched { get; set; }
    }
}
