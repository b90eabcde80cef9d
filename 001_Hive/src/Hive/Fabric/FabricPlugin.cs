/*
 * Registers the component as a host plugin. Configure does nothing, and Run starts the component
 * with the settings object and then runs the next plugin. A start failure is logged inside
 * Fabric.Run and does not stop the chain. The AddFabric overloads all end in the one taking a
 * settings object, reading the default from the global profile and letting setup edit it in place.
 */
using System;
using UnityEngine;
using Hive;

namespace Hive.Fabric
{
    //============================================

    internal class FabricPlugin : IHivePlugin
    {
        private readonly global::FabricExtension _settings;

        //-------------------------------------------------

        public FabricPlugin(global::FabricExtension settings) { _settings = settings; }

        //-------------------------------------------------

        #region IHivePlugin implementation

        public string Name { get { return "Fabric"; } }

        //-------------------------------------------------

        public void Configure() { }

        //-------------------------------------------------

        public void Run(IHostRunningContext context)
        {
            // Fabric.Run ignores repeat calls after a successful start, so running the host again
            // does not restart it.
            Fabric.Run(_settings);
            context.RunNext();
        }

        #endregion
    }

    //============================================

    public static class FabricPluginExtension
    {
        public static IHiveHostBuilder AddFabric(this IHiveHostBuilder builder)
        {
            var settings = global::AppProfile.Instance.Fabric;
            return builder.AddFabric(settings);
        }

        public static IHiveHostBuilder AddFabric(this IHiveHostBuilder builder, Action<global::FabricExtension> setup)
        {
            var settings = global::AppProfile.Instance.Fabric;
            if (setup != null)
                setup(settings);
            return builder.AddFabric(settings);
        }

        public static IHiveHostBuilder AddFabric(this IHiveHostBuilder builder, global::FabricExtension settings)
        {
            return builder.AddPlugin(new FabricPlugin(settings));
        }
    }
}
