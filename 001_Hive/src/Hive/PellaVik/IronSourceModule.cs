/*
 * Combinable bit flags for ad modules; there is no zero-valued member.
 */
using System;

namespace Hive.PellaVik
{
    [Flags]
    public enum IronSourceModule
    {
        RewardedVideo = 1,
        Interstitial = 2,
        Banner = 4,
        Offerwall = 8
    }
}
