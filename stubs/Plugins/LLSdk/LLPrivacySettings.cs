// Stand-in for the LL SDK's LLPrivacySettings: the privacy (GDPR consent) section of the SDK settings.
using System;

namespace Hive.PellaVik
{
    [Serializable]
    public class LLPrivacySettings
    {
        public string PublisherID;
        public float MaxSecondsBeforeEeaLocationResponse;
        public float AdditionalDelayBeforeFirstGDPRPopup;
    }
}
