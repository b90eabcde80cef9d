/*
 * Bit flags that select analytics services, so values combine with bitwise OR.
 */
using System;

namespace Hive.PellaVik
{
    [Flags]
    public enum AnalyticsServices
    {
        None = 0,

        AppsFlyer = 1,
        Tenjin = 2,
        UnityAnalytics = 4,

        Facebook = 8,
        Tapjoy = 16,

        Firebase = 32,

        /// <summary>
        /// XOR with All clears the named bits. All is 63, and removing AppsFlyer (1) and Tenjin (2)
        /// leaves 60.
        /// </summary>
        WithoutTenjinAndAppsFlyer = All ^ (Tenjin | AppsFlyer),
        WithoutTenjin = All ^ Tenjin,

        All = AppsFlyer | UnityAnalytics | Tenjin | Facebook | Tapjoy | Firebase
    }
}
