// Stand-in for the LL SDK's LLSocialMediaSubscriber: opens a social media page through
// Application.OpenURL, the first of the urls given, else the first of the default urls.
using System.Linq;

namespace Hive.PellaVik
{
    public static class LLSocialMediaSubscriber
    {
        private static LLSocialMediaSubscriberSettings _settings;

        public static void Run(LLSocialMediaSubscriberSettings settings)
        {
            _settings = settings;
        }

        public static void OpenUrlForPlacement(string[] urls)
        {
            var url = urls != null ? urls.FirstOrDefault(u => !string.IsNullOrEmpty(u)) : null;
            if (url == null && _settings != null && _settings.DefaultUrls != null)
            {
                url = _settings.DefaultUrls.Values.FirstOrDefault(u => !string.IsNullOrEmpty(u));
            }
            if (url != null)
            {
                UnityEngine.Application.OpenURL(url);
            }
        }
    }
}
