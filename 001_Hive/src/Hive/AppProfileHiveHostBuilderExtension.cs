/*
 * Each method wraps IHiveHostBuilder.Include with a condition on the current AppProfile.Instance,
 * so services set up in the action are registered only for matching builds. The conditions are
 * lambdas that read AppProfile.Instance when the builder evaluates them, not when these methods
 * are called. Matching can go by an arbitrary predicate, by Identifier or by Name.
 */
using System;

namespace Hive {
    /// <summary>
    /// Defines a set of IHiveHostBuilder extension methods for appprofile-specific setup.
    /// </summary>
    public static class AppProfileHiveHostBuilderExtension {
        #region Public methods

        /// <summary>
        /// Defines the context for a child space of the current IHiveHostBuilder by predicate to app profile. 
        /// All services and context for child host builder will be registered if predicate returns true.
        /// </summary>
        /// <param name="builder">The IHiveHostBuilder to include.</param>
        /// <param name="predicate">The app profile predicate.</param>
        /// <param name="action">The IHiveHostBuilder setup action.</param>
        /// <returns>The original IHiveHostBuilder instance.</returns>
        public static IHiveHostBuilder IncludeWithAppProfile(this IHiveHostBuilder builder, Predicate<AppProfile> predicate, Action<IHiveHostBuilder> action) {
            // A null predicate or action leaves the builder unchanged and includes nothing.
            if(null == predicate || null == action) {
                return builder;
            }
            return builder.Include(host => predicate(AppProfile.Instance), action);
        }

        /// <summary>
        /// Defines the context for a child space of the current IHiveHostBuilder by app profile id. 
        /// All services and context for child host builder will be registered if app profile has the same id.
        /// </summary>
        /// <param name="builder">The IHiveHostBuilder to include.</param>
        /// <param name="appProfileId">The app profile identifier.</param>
        /// <param name="action">The IHiveHostBuilder setup action.</param>
        /// <returns>The original IHiveHostBuilder instance.</returns>
        public static IHiveHostBuilder IncludeWithAppProfileId(this IHiveHostBuilder builder, string appProfileId, Action<IHiveHostBuilder> action) {
            // string.Equals is ordinal and case-sensitive, and two nulls compare equal, so a null
            // appProfileId matches a profile whose Identifier is null.
            return builder.Include(host => string.Equals(appProfileId, AppProfile.Instance.Identifier), action);
        }

        /// <summary>
        /// Defines the context for a child space of the current IHiveHostBuilder by app profile name. 
        /// All services and context for child host builder will be registered if app profile has the same name.
        /// </summary>
        /// <param name="builder">The IHiveHostBuilder to include.</param>
        /// <param name="appProfileName">The app profile name.</param>
        /// <param name="action">The IHiveHostBuilder setup action.</param>
        /// <returns>The original IHiveHostBuilder instance.</returns>
        public static IHiveHostBuilder IncludeWithAppProfileName(this IHiveHostBuilder builder, string appProfileName, Action<IHiveHostBuilder> action) {
            // Same comparison rule as the id variant, applied to the profile Name.
            return builder.Include(host => string.Equals(appProfileName, AppProfile.Instance.Name), action);
        }

        #endregion
    }
}
