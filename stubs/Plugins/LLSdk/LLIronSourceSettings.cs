// Stand-in for the LL SDK's LLIronSourceSettings: the IronSource section of the SDK settings.
using System;

namespace Hive.PellaVik
{
    [Serializable]
    public class LLIronSourceSettings
    {
    }
}
