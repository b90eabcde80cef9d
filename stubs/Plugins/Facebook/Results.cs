// Stand-in for the Facebook SDK's result types (IResult, IGraphResult, ILoginResult,
// IAccessTokenRefreshResult): what FB's stand-in hands its callbacks, a cancelled login or the
// Graph API's error for a call made without a signed-in user.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
    }

    internal class Result : IGraphResult, ILoginResult, IAccessTokenRefreshResult
    {
        private const string NoTokenMessage = "An active access token must be used to query information about the current user.";

        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }
        /// <summary>
        /// Always null in this stub, unlike the Facebook SDK, where a Graph API call whose response
        /// is an image fills this texture.
        /// </summary>
        public Texture2D Texture { get { return null; } }

        internal static Result LoginCancelled()
        {
            return new Result { Cancelled = true, RawResult = "{\"cancelled\":true}", ResultDictionary = new Dictionary<string, object> { { "cancelled", true } } };
        }

        internal static Result NotSignedIn()
        {
            var error = new Dictionary<string, object> { { "message", NoTokenMessage }, { "type", "OAuthException" }, { "code", 2500 } };
            return new Result
            {
                Error = NoTokenMessage,
                RawResult = "{\"error\":{\"message\":\"" + NoTokenMessage + "\",\"type\":\"OAuthException\",\"code\":2500}}",
                ResultDictionary = new Dictionary<string, object> { { "error", error } }
            };
        }
    }
}
