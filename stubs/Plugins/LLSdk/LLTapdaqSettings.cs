// Stand-in for the LL SDK's LLTapdaqSettings: the Tapdaq section of the SDK settings.
using System;

namespace Hive.PellaVik
{
    [Serializable]
    public class LLTapdaqSettings
    {
    }
}
