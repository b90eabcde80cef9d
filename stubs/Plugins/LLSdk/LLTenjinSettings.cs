// Stand-in for the LL SDK's LLTenjinSettings: the Tenjin section of the SDK settings.
using System;

namespace Hive.PellaVik
{
    [Serializable]
    public class LLTenjinSettings
    {
    }
}
