// Stand-in for the LL SDK's LLAdMobSettings: the AdMob section of the SDK settings.
using System;

namespace Hive.PellaVik
{
    [Serializable]
    public class LLAdMobSettings
    {
    }
}
