// Stand-in for the LL SDK's LLAppsFlyerSettings: the AppsFlyer section of the SDK settings.
using System;

namespace Hive.PellaVik
{
    [Serializable]
    public class LLAppsFlyerSettings
    {
    }
}
