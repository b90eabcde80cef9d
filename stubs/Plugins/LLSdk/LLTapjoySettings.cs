// Stand-in for the LL SDK's LLTapjoySettings: the Tapjoy section of the SDK settings.
using System;

namespace Hive.PellaVik
{
    [Serializable]
    public class LLTapjoySettings
    {
    }
}
