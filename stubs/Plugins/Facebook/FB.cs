// Stand-in for the Facebook SDK's FB class: sign-in is not rebuilt. Init completes at once through its
// callback, nobody is ever signed in, a login comes back cancelled, and a Graph API call or a token
// refresh comes back with an error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public static class FB
    {
        private static bool _isInitialized;

        static FB()
        {
            PlayerLoop.Resetting += () => _isInitialized = false;
        }

        public static bool IsInitialized
        {
            get { return _isInitialized; }
        }

        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static string AppId { get; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            _isInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            callback?.Invoke(Result.LoginCancelled());
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            callback?.Invoke(Result.LoginCancelled());
        }

        public static void LogOut()
        {
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            callback?.Invoke(Result.NotSignedIn());
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                callback?.Invoke(Result.NotSignedIn());
            }
        }
    }
}
