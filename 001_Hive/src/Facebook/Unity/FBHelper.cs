/*
 * Static facade over the Facebook SDK that runs initialization, login, graph calls and leaderboard
 * loading. It caches the current user and the leaders list in static fields. Asynchronous SDK
 * callbacks become sequential steps inside coroutines started on HiveFoundation.Instance, which
 * poll a local trigger each frame until a callback sets it. Each coroutine handle lives in a
 * static field that refuses a second concurrent start and is cleared before the final callback.
 * Login awaits init, then the read and publish permission requests, then LoadUserData.
 * Permissions, picture size and leader count are static settings written by
 * FacebookPlugin.Configure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using Hive.Json;

namespace Facebook.Unity
{
    public static class FBHelper
    {
        #region Public Members
#pragma warning disable CS0618 // Type or member is obsolete

        /// <summary>
        /// Raised whenever an FB.Init started by Run completes, on success or failure, before that
        /// call's own callback; it is not raised when the SDK was already initialized.
        /// </summary>
        public static event FBEventHandler Inited;
        private static void OnInited(FBEventArgs args) { if (Inited != null) Inited(args); }

        /// <summary>
        /// Raised once for each Login call that passes the busy guard, with the final result; on
        /// success it fires only after LoadUserData has finished.
        /// </summary>
        public static event FBEventHandler LoggedIn;
        private static void OnLoggedIn(FBEventArgs args) { if (LoggedIn != null) LoggedIn(args); }

        /// <summary>
        /// Raised only by the public Logout; the internal logout after a failed login leaves it
        /// silent.
        /// </summary>
        public static event Action LoggedOut;
        private static void OnLoggedOut() { if (LoggedOut != null) LoggedOut(); }

        /// <summary>
        /// Set by FacebookPlugin
        /// </summary>
        public static string[] ReadPermissions = new string[] { "user_friends" };

        /// <summary>
        /// Set by FacebookPlugin
        /// </summary>
        public static string[] PublishPermissions = new string[] { "publish_actions" };

        /// <summary>
        /// Set by FacebookPlugin
        /// </summary>
        public static Vector2 DefaultUserPictureSize = new Vector2(128, 128);

        /// <summary>
        /// Returns current user data or null in case if user's not logged in
        /// </summary>
        public static FBUserData User { get { return _user; } }

        /// <summary>
        /// Returns array of leaders, sorted by score or null if not available
        /// </summary>
        public static List<FBUserData> Leaders { get { return _leaders; } }

        /// <summary>
        /// Leaders list max count (Set by FacebookPlugin)
        /// </summary>
        public static int LeadersMaxCount
        {
            get { return _leadersMaxCount; }
            set
            {
                // Negative values are clamped to 0. With 0, LoadLeadersData ends with an empty
                // list, because the user appended after the loop is removed again by the trim to
                // count.
                if (value < 0) value = 0;
                _leadersMaxCount = value;
            }
        }
        /// <summary>
        /// Default of 4 until FacebookPlugin.Configure assigns the table size from settings.
        /// </summary>
        private static int _leadersMaxCount = 4;

        /// <summary>
        /// Deprecated. Please use AddFacebook() instead
        /// </summary>
        [Obsolete("Init() is deprecated, please use AddFacebook() in Hive Host Builder instead")]
        public static void Init(FBEventHandler callback = null) { Run(callback); }

        /// <summary>
        /// When the SDK is already initialized the callback gets Ok at once and Inited is not
        /// raised; otherwise the callback and Inited both wait for FB.Init's completion delegate.
        /// </summary>
        internal static void Run(FBEventHandler callback = null)
        {
            if (FB.IsInitialized)
            {
                if (callback != null)
                    callback(new FBEventArgs(FBResultCode.Ok));
                return;
            }

            FB.Init(delegate ()
            {
                FBEventArgs res = null;
                if (FB.IsInitialized)
                {
                    res = new FBEventArgs(FBResultCode.Ok);
                    // App activation is reported only after a successful init.
                    FB.ActivateApp();
                }
                else
                {
                    Debug.LogError("Failed to initialize Facebook SDK");
                    // A failed init still reaches both Inited and the callback, with the Failed
                    // code.
                    res = new FBEventArgs(FBResultCode.Failed, "Initialization failed");
                }
                OnInited(res);
                if (callback != null)
                    callback(res);
            },
            delegate (bool isGameShown)
            {
            });
        }

        /// <summary>
        /// Login to facebook and set read/publish permissions
        /// </summary>
        /// <param name="callback"></param>
        public static void Login(FBEventHandler callback = null) { Login(false, callback); }

        /// <summary>
        /// Login to facebook and set read/publish permissions
        /// </summary>
        /// <param name="forceRelogin">If true, sign in procedure starts even if user is already logged in</param>
        /// <param name="callback"></param>
        public static void Login(bool forceRelogin, FBEventHandler callback = null)
        {
            // Only one login may run at a time; a second call while one is running is logged, and
            // its callback is never invoked.
            if (_loginCoroutine != null)
            {
                Debug.LogError("FacebookHelper.Login(): you can't call tihs method twice");
                return;
            }
            // The stored handle is what the guard above checks; the coroutine clears it itself
            // before reporting.
            _loginCoroutine = Hive.HiveFoundation.Instance.StartCoroutine(LoginCoroutine(forceRelogin, callback));
        }
        private static IEnumerator LoginCoroutine(bool forceRelogin, FBEventHandler callback)
        {
            // Waits a frame, so the caller has stored this coroutine before its end clears it.
            yield return null;
            // trigger: 0 - busy, 1 - do next op, -1 - stop
            int trigger = 1;
            // Holds the outcome of the most recent step, which becomes the reported result.
            FBEventArgs result = null;

            // Init is awaited through Run; a failed init sets trigger to -1, so every later step
            // is skipped and result carries the Failed code.
            if (!FB.IsInitialized)
            {
                trigger = 0;
                Run((FBEventArgs res) =>
                {
                    result = res;
                    trigger = FB.IsInitialized ? 1 : -1;
                });
                while (trigger == 0)
                    yield return null;
            }

            // Already logged in without forceRelogin: trigger 2 skips both permission steps, since
            // they test for 1, yet is not negative, so no logout happens and user data still loads
            // because result is Ok.
            if (trigger == 1 && !forceRelogin && FB.IsLoggedIn)
            {
                result = new FBEventArgs(FBResultCode.Ok, "Already logged in");
                trigger = 2;
            }

            if (trigger == 1)
            {
                trigger = 0;
                // Read permissions are requested first; only on success does the publish step run.
                FB.LogInWithReadPermissions(ReadPermissions, (ILoginResult res) =>
                {
                    result = new FBEventArgs(res);
                    if (result.Succeeded)
                        trigger = 1;
                    else
                    {
                        trigger = -1;
                        if (result.Cancelled)
                            Debug.LogWarning(result.ToString());
                        else
                            Debug.LogError(result.ToString());
                    }
                });
                while (trigger == 0)
                    yield return null;
            }

            // With a null or empty publish array this step is skipped, and the read-permission
            // result is the final one.
            if (trigger == 1 && PublishPermissions != null && PublishPermissions.Length > 0)
            {
                trigger = 0;
                FB.LogInWithPublishPermissions(PublishPermissions, (ILoginResult res) =>
                {
                    result = new FBEventArgs(res);
                    if (result.Succeeded)
                        trigger = 1;
                    else
                    {
                        trigger = -1;
                        if (result.Cancelled)
                            Debug.LogWarning(result.ToString());
                        else
                            Debug.LogError(result.ToString());
                    }
                });
                while (trigger == 0)
                    yield return null;
            }

            // Cleared before any callback runs, so a LoggedIn handler can start a new Login.
            _loginCoroutine = null;
            // Any failed step with a session open logs out without raising LoggedOut, so a session
            // opened by a successful read step does not stay open after a failed publish step.
            if (trigger < 0 && FB.IsLoggedIn)
                Logout(false);

            if (result != null && result.Succeeded)
            {
                // User data is force-reloaded before LoggedIn and the callback fire; both receive
                // the login result and ignore result2, so a failed profile load still reports the
                // login's success.
                LoadUserData(true, (FBEventArgs result2) =>
                {
                    OnLoggedIn(result);
                    if (callback != null) callback(result);
                });
            }
            else
            {
                OnLoggedIn(result);
                if (callback != null) callback(result);
            }
        }

        /// <summary>
        /// Calls Facebook.Unity.FB.Logout() and rise LoggedOut event if required
        /// </summary>
        public static void Logout() { Logout(true); }
        /// <summary>
        /// LoggedOut fires before the caches are cleared, so handlers can still read User; the
        /// caches are cleared whether or not the SDK had a session.
        /// </summary>
        private static void Logout(bool raiseEvent)
        {
            if (FB.IsLoggedIn)
                FB.LogOut();

            if (raiseEvent)
                OnLoggedOut();
            _user = null;
            _leaders = null;
        }

        /// <summary>
        /// Success or cancellation goes straight to the callback. An AccessTokenExpiredError, when
        /// refreshing is allowed, triggers one token refresh and then one retry with refreshing
        /// turned off, so at most two requests are made. If the refresh fails, the first error
        /// result is passed on; any other error is logged and passed on.
        /// </summary>
        public static void CallApi(string query, HttpMethod method = HttpMethod.GET, IDictionary<string, string> formData = null,
                                   bool refreshAccessTokenIfNeed = true, FBEventHandler callback = null)
        {
            FB.API(query, method, (IGraphResult res) =>
            {
                FBEventArgs r = new FBEventArgs(res);
                if (r.Succeeded || r.Cancelled)
                {
                    if (callback != null)
                        callback(r);
                }
                else if (refreshAccessTokenIfNeed && r.ResultCode == FBResultCode.AccessTokenExpiredError)
                {
                    FB.Mobile.RefreshCurrentAccessToken((IAccessTokenRefreshResult res2) =>
                    {
                        FBEventArgs r2 = new FBEventArgs(res2);
                        Debug.LogFormat("Facebook REFRESH TOKEN: result = '{0}'", r2.ToString());
                        if (r2.Succeeded)
                        {
                            // Repeat initial request
                            CallApi(query, method, formData, false, callback);
                        }
                        else
                        {
                            // Pass original response data
                            if (callback != null)
                                callback(r);
                        }
                    });
                }
                else
                {
                    Debug.LogError(r.ToString());
                    if (callback != null)
                        callback(r);
                }
            }, formData);
        }
        

        /// <summary>
        /// Request an user's photo
        /// </summary>
        /// <param name="userId">Facebook user id. You can use "me" keyword or as null value for this purpose</param>
        /// <param name="width">Image width in pixels (0 by default - using DefaultUserPictureSize)</param>
        /// <param name="height">Image height in pixels (0 by default - using DefaultUserPictureSize)</param>
        /// <param name="type">Photo type ("normal", "album", "small" or "square")</param>
        /// <param name="callback">Result callback function</param>
        public static void RequestUserPicture(string userId = "me", int width = 0, int height = 0, string type = null,
                                              FBEventHandler<Texture2D> callback = null)
        {
            // Without a callback no request is made.
            if (callback == null)
                return;
            var formData = new Dictionary<string, string>();
            if (type != null)
                formData.Add("type", type);

            // Sizes of 0 or less fall back to DefaultUserPictureSize, truncated to int; with the
            // default 128 by 128 the form sends height=128 and width=128.
            if (width <= 0) width = (int)DefaultUserPictureSize.x;
            if (height <= 0) height = (int)DefaultUserPictureSize.y;
            formData.Add("height", height.ToString());
            formData.Add("width", width.ToString());

            // A null userId becomes "me", giving the path me/picture; on failure the callback gets
            // a null texture along with the error.
            CallApi((userId ?? "me") + "/picture", HttpMethod.GET, formData, true, (FBEventArgs res) =>
            {
                Texture2D tex = null;
                if (res.Succeeded)
                    tex = res.GetTexture();
                callback(res, tex);
            });
        }

        /// <summary>
        /// Requests user id and name
        /// </summary>
        /// <param name="userId">Facebook user id. You can use "me" keyword or as null value for this purpose</param>
        /// <param name="callback">Result callback function</param>
        public static void RequestUserIdAndName(string userId = "me", FBEventHandler<FBUserData> callback = null)
        {
            if (callback == null)
                return;
            // When not logged in, AuthenticationError is reported at once and no request is sent.
            if (!FB.IsLoggedIn)
            {
                callback(new FBEventArgs(FBResultCode.AuthenticationError), null);
            }
            else
            {
                // The raw response text is parsed as JSON; a parse failure replaces the result
                // with FormatError and leaves the user null.
                CallApi((userId ?? "me") + "?fields=id,name", HttpMethod.GET, null, true, (FBEventArgs res) =>
                {
                    FBUserData user = null;
                    if (res.Succeeded)
                    {
                        JsonNode json;
                        if (JsonNode.TryParseJsonString(res.GetRawData(), out json))
                            user = new FBUserData(json);
                        else
                            res = new FBEventArgs(FBResultCode.FormatError, "Failed to parse JSON data");
                    }
                    callback(res, user);
                });
            }
        }

        /// <summary>
        /// Requests all available scores for the application
        /// </summary>
        /// <param name="callback">Result callback function</param>
        public static void RequestAppScores(FBEventHandler<FBUserData[]> callback)
        {
            if (callback == null)
                return;
            if (!FB.IsLoggedIn)
            {
                callback(new FBEventArgs(FBResultCode.AuthenticationError), null);
            }
            else
            {
                // Scores are requested from the application's scores edge, addressed by FB.AppId.
                string appId = FB.AppId;
                CallApi(appId + "/scores", HttpMethod.GET, null, true, (FBEventArgs res) =>
                {
                    FBUserData[] users = null;
                    if (res.Succeeded)
                    {
                        JsonNode json;
                        if (JsonNode.TryParseJsonString(res.GetRawData(), out json))
                            json = json.OptArray("data");
                        if (json != null)
                        {
                            int itemsCount = json.Count;
                            users = new FBUserData[itemsCount];
                            for (int i = 0; i < itemsCount; i++)
                            {
                                JsonNode o = json[i];
                                users[i] = new FBUserData(o["user"]);
                                // The JSON constructor sets Score to 0, so the score is copied
                                // here from the entry.
                                users[i].Score = o.OptInt32("score");
                            }
                        }
                        else
                            res = new FBEventArgs(FBResultCode.FormatError, "Failed to parse JSON data");
                    }
                    callback(res, users);
                });
            }
        }

        /// <summary>
        /// Posts the given score to me/scores as the form field "score"; the public overload below
        /// supplies the cached user's score.
        /// </summary>
        private static void SubmitUserScore(int score, FBEventHandler callback = null)
        {
            if (!FB.IsLoggedIn)
            {
                if (callback != null) callback(new FBEventArgs(FBResultCode.AuthenticationError));
                return;
            }
            var formData = new Dictionary<string, string>();
            formData.Add("score", score.ToString());
            CallApi("me/scores", HttpMethod.POST, formData, true, callback);
        }

        /// <summary>
        /// A cached user with no forced reload returns Ok at once; a load already in progress is
        /// refused with Busy rather than queued.
        /// </summary>
        public static void LoadUserData(bool forceReload = false, FBEventHandler callback = null)
        {
            if (!forceReload && _user != null)
            {
                if (callback != null) callback(new FBEventArgs(FBResultCode.Ok));
                return;
            }

            if (_loadUserDataCoroutine != null)
            {
                if (callback != null)
                    callback(new FBEventArgs(FBResultCode.Busy, "Operation is already in progress"));
                return;
            }
            _loadUserDataCoroutine = Hive.HiveFoundation.Instance.StartCoroutine(LoadUserDataCoroutine(callback));
        }
        private static IEnumerator LoadUserDataCoroutine(FBEventHandler callback)
        {
            // Waits a frame, so the caller has stored this coroutine before its end clears it.
            yield return null;
            // Set by each callback below; the loop waits for it one frame at a time.
            bool trigger = false;
            FBUserData user = null;
            FBEventArgs result = null;
            RequestUserIdAndName("me", (FBEventArgs res, FBUserData data) =>
            {
                result = res;
                user = data;
                trigger = true;
            });
            while (!trigger) yield return null;

            // On failure _user keeps its previous value. On success it is replaced before the
            // picture arrives, so User briefly has no Picture.
            if (result.Succeeded)
            {
                _user = user;
                trigger = false;
                // A failed picture request is ignored: tex is null then, and the reported result
                // is still the one from the name request.
                RequestUserPicture("me", 0, 0, null, (FBEventArgs res, Texture2D tex) =>
                {
                    if (user != null) user.Picture = tex;
                    trigger = true;
                });
                while (!trigger) yield return null;
            }
            // Cleared before the callback, so the callback may start another load.
            _loadUserDataCoroutine = null;
            if (callback != null) callback(result);
        }

        /// <summary>
        /// Submits the cached user's Score; without a cached user it reports AuthenticationError
        /// and sends nothing.
        /// </summary>
        public static void SubmitUserScore(FBEventHandler callback = null)
        {
            if (_user == null)
            {
                if (callback != null) callback(new FBEventArgs(FBResultCode.AuthenticationError));
                return;
            }
            SubmitUserScore(_user.Score, callback);
        }

        /// <summary>
        /// Same busy rule as LoadUserData: a concurrent call gets Busy and is not queued.
        /// </summary>
        public static void LoadLeadersData(FBEventHandler callback = null)
        {
            if (_loadLeadersDataCoroutine != null)
            {
                if (callback != null)
                    callback(new FBEventArgs(FBResultCode.Busy, "Operation is already in progress"));
                return;
            }
            _loadLeadersDataCoroutine = Hive.HiveFoundation.Instance.StartCoroutine(LoadLeadersDataCoroutine(callback));
        }
        private static IEnumerator LoadLeadersDataCoroutine(FBEventHandler callback)
        {
            // Waits a frame, so the caller has stored this coroutine before its end clears it.
            yield return null;
            bool trigger = false;
            FBUserData[] users = null;
            FBEventArgs result = null;
            RequestAppScores((FBEventArgs res, FBUserData[] arr) =>
            {
                result = res;
                users = arr;
                trigger = true;
            });
            while (!trigger) yield return null;

            // A failed request or an empty score list leaves _leaders unchanged and passes the
            // request result on; an empty list still reports Ok.
            if (!result.Succeeded || users == null || users.Length == 0)
            {
                _loadLeadersDataCoroutine = null;
                if (callback != null) callback(result);
                yield break;
            }

            var leaders = new List<FBUserData>(users);
            // Sorted by FBUserData.CompareTo, highest score first; List.Sort is not stable, so
            // equal scores may change order.
            leaders.Sort();

            // The lesser of the entry count and the maximum; for example 10 scores with a maximum
            // of 4 keep the top 4.
            int count = leaders.Count < _leadersMaxCount ? leaders.Count : _leadersMaxCount;
            var newLeaders = new List<FBUserData>(count);
            bool userFound = false;

            for (int i = 0; i < count; i++)
            {
                FBUserData leader = leaders[i];
                // The cached user object itself goes into the list, so its Picture and later score
                // changes show in Leaders; its score is raised to the server value when that is
                // higher.
                if (_user != null && leader.Identifier == _user.Identifier)
                {
                    newLeaders.Add(_user);
                    userFound = true;
                    // Update best score
                    if (_user.Score < leader.Score) _user.Score = leader.Score;
                }
                else
                {
                    // Load a leader's photo
                    FBUserData oldLeader = _leaders != null && _leaders.Count > 0 ?
                                              _leaders.Find((FBUserData item) => { return item.Identifier == leader.Identifier; }) : null;
                    // A picture from the previous leaders list is reused by identifier; otherwise
                    // a request is fired without waiting, and the picture fills in later.
                    if (oldLeader != null) leader.Picture = oldLeader.Picture;
                    if (leader.Picture == null) PictureRequest(leader);

                    newLeaders.Add(leader);
                }
            }

            // Show user at the end of leaders table if it wasn't found there and check for the best score
            if (!userFound && _user != null)
            {
                // Searches all scores, not only the top count, for the user's server score,
                // yielding one frame per entry that does not match.
                for (int i = 0; i < users.Length; i++)
                {
                    if (users[i].Identifier == _user.Identifier)
                    {
                        if (_user.Score < users[i].Score) _user.Score = users[i].Score;
                        break;
                    }
                    yield return null;
                }
                // Appends the user, re-sorts and trims back to count by removing index count. For
                // example, with count 4 and leaders 90, 80, 70, 60, a user with 50 is removed
                // again, while a user with 85 pushes the 60 entry out.
                newLeaders.Add(_user);
                newLeaders.Sort();
                if (newLeaders.Count > count) newLeaders.RemoveAt(count);
            }
            else
                newLeaders.Sort();

            // Assigned only after the list is complete, so readers of Leaders never see a partial
            // list.
            _leaders = newLeaders;
            _loadLeadersDataCoroutine = null;
            // Reports a fresh Ok rather than the scores request result.
            if (callback != null) callback(new FBEventArgs(FBResultCode.Ok));
        }
        private static void PictureRequest(FBUserData leader)
        {
            RequestUserPicture(leader.Identifier, 0, 0, null, (FBEventArgs result, Texture2D tex) => {
                // Assigned whenever the request completes, including null on failure, possibly
                // after the leaders list has been replaced.
                leader.Picture = tex;
            });
        }

        #endregion
        #region Private Members
#pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>
        /// Cached user and leaders; both are cleared by Logout.
        /// </summary>
        private static FBUserData _user;
        private static List<FBUserData> _leaders;

        /// <summary>
        /// Non-null while the matching coroutine runs; each serves as that operation's busy flag.
        /// </summary>
        private static Coroutine _loginCoroutine = null;
        private static Coroutine _loadUserDataCoroutine = null;
        private static Coroutine _loadLeadersDataCoroutine = null;

        #endregion
    }
}
