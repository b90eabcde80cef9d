// Stand-in for the LL SDK's LLSocialMediaSubscriberSettings: the social media accounts by placement.
using System;
using System.Collections.Generic;

namespace Hive.PellaVik
{
    [Serializable]
    public class LLSocialMediaSubscriberSettings
    {
        public Dictionary<string, string> DefaultUrls = new Dictionary<string, string>();
    }
}
