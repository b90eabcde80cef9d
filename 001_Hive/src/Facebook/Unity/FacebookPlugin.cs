/*
 * Hooks the static Facebook helper into the Hive host builder as a plugin. Configure copies the
 * permission arrays, leaders table size and picture size from the settings object into FBHelper
 * statics. Run starts SDK initialization and then passes control to the next plugin without
 * waiting. When init completes and a session is already logged in, user data and the leaders list
 * load in the background. Every AddFacebook overload ends in the one that takes a settings object;
 * the other two read it from the global app profile.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using Hive;

namespace Facebook.Unity
{
    internal class FacebookPlugin : IHivePlugin
    {
        private readonly global::FacebookExtension _settings;

        //-------------------------------------------------

        public FacebookPlugin(global::FacebookExtension settings) { _settings = settings; }

        //-------------------------------------------------

        #region IHivePlugin implementation

        public string Name { get { return "Facebook"; } }

        //-------------------------------------------------

        public void Configure()
        {
            // Assigned from settings; LeadersTableSize goes through the setter that clamps
            // negatives to 0.
            FBHelper.PublishPermissions = _settings.PublishPermissions;
            FBHelper.ReadPermissions = _settings.ReadPermissions;
            FBHelper.LeadersMaxCount = _settings.LeadersTableSize;
            FBHelper.DefaultUserPictureSize = _settings.DefaultUserPictureSize;
        }

        //-------------------------------------------------

        public void Run(IHostRunningContext context)
        {
            // The init result is ignored; only an existing login triggers the background loads.
            FBHelper.Run((FBEventArgs res) =>
            {
                if (FB.IsLoggedIn)
                {
                    // forceReload false, so a user already cached is kept.
                    FBHelper.LoadUserData(false);
                    FBHelper.LoadLeadersData();
                }
            });
            // Called right after starting init, so later plugins run before the SDK is ready.
            context.RunNext();
        }

        #endregion
    }

    //============================================

    public static class FacebookPluginExtension
    {
        public static IHiveHostBuilder AddFacebook(this IHiveHostBuilder builder)
        {
            var settings = global::AppProfile.Instance.Facebook;
            return builder.AddFacebook(settings);
        }

        public static IHiveHostBuilder AddFacebook(this IHiveHostBuilder builder, Action<global::FacebookExtension> setup)
        {
            // setup changes the profile's own settings object in place, so its edits remain on
            // AppProfile.Instance.Facebook.
            var settings = global::AppProfile.Instance.Facebook;
            if (setup != null)
                setup(settings);
            return builder.AddFacebook(settings);
        }

        public static IHiveHostBuilder AddFacebook(this IHiveHostBuilder builder, global::FacebookExtension settings)
        {
            return builder.AddPlugin(new FacebookPlugin(settings));
        }
    }
}
