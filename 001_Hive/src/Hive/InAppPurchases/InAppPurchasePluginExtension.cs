/*
 * Builder extensions that all end in the settings overload, which adds one InAppPurchasePlugin.
 * The product and setup overloads take the settings object from AppProfile.Instance and change it
 * in place, either by adding products or by running the setup callback, so those changes land in
 * the shared profile.
 */
using System.Collections.Generic;

namespace Hive.InAppPurchases
{
    public static class InAppPurchasePluginExtension
    {
        public static IHiveHostBuilder AddInAppPurchase(this IHiveHostBuilder builder, IEnumerable<InAppProduct> products)
        {
            var profile = AppProfile.Instance;
            var settings = profile.InAppPurchases;

            if (products != null)
            {
                foreach (var product in products)
                {
                    // Add throws on a duplicate identifier, so calling this twice with the same
                    // products throws InvalidOperationException. It also throws if the collection
                    // is read-only.
                    settings.Products.Add(product);
                }
            }

            return builder.AddInAppPurchase(settings);
        }
        
        public static IHiveHostBuilder AddInAppPurchase(this IHiveHostBuilder builder,  params InAppProduct[] products)
        {
            // The cast selects the IEnumerable overload instead of calling this params overload
            // again.
            return builder.AddInAppPurchase(products as IEnumerable<InAppProduct>);
        }
        
        public static IHiveHostBuilder AddInAppPurchase(this IHiveHostBuilder builder, System.Action<InAppPurchasesExtension> setup)
        {
            var profile = AppProfile.Instance;
            var settings = profile.InAppPurchases;

            if (setup != null)
            {
                setup(settings);
            }

            return builder.AddInAppPurchase(settings);
        }
        
        public static IHiveHostBuilder AddInAppPurchase(this IHiveHostBuilder builder, InAppPurchasesExtension settings)
        {
            return builder
                .AddPlugin(new InAppPurchasePlugin(settings));
        }
    }
}
