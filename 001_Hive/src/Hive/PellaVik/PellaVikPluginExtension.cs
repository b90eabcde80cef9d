/*
 * Offers three ways to register the plugin on a Hive host builder. All of them end in the settings
 * overload, and the first two take the settings from AppProfile.Instance.LLSdk.
 */
namespace Hive.PellaVik
{
    public static class PellaVikPluginExtension
    {
        public static IHiveHostBuilder AddPellaVik(this IHiveHostBuilder builder)
        {
            var settings = global::AppProfile.Instance.LLSdk;
            return AddPellaVik(builder, settings);
        }

        /// <summary>
        /// setup is called with the AppProfile settings before they are passed on; a null setup
        /// leaves them as loaded.
        /// </summary>
        public static IHiveHostBuilder AddPellaVik(this IHiveHostBuilder builder, System.Action<global::LLSdkExtension> setup)
        {
            var settings = global::AppProfile.Instance.LLSdk;
            if (setup != null)
            {
                setup(settings);    
            }
            
            return AddPellaVik(builder, settings);
        }

        public static IHiveHostBuilder AddPellaVik(this IHiveHostBuilder builder, global::LLSdkExtension settings)
        {
            return builder.AddPlugin(new PellaVikPlugin(settings));
        }


    }
}
