/*
 * Offers three ways to register the plugin on a Hive host builder. All of them end in the settings
 * overload, and the first two take the settings from AppProfile.Instance.PellaVik.
 */
namespace Hive.PellaVik
{
    public static class PellaVikPluginExtension
    {
        public static IHiveHostBuilder AddPellaVik(this IHiveHostBuilder builder)
        {
            var settings = global::AppProfile.Instance.PellaVik;
            return AddPellaVik(builder, settings);
        }

        /// <summary>
        /// setup is called with the AppProfile settings before they are passed on; a null setup
        /// leaves them as loaded.
        /// </summary>
        public static IHiveHostBuilder AddPellaVik(this IHiveHostBuilder builder, System.Action<global::PellaVikExtension> setup)
        {
            var settings = global::AppProfile.Instance.PellaVik;
            if (setup != null)
            {
                setup(settings);    
            }
            
            return AddPellaVik(builder, settings);
        }

        public static IHiveHostBuilder AddPellaVik(this IHiveHostBuilder builder, global::PellaVikExtension settings)
        {
            return builder.AddPlugin(new PellaVikPlugin(settings));
        }


    }
}
