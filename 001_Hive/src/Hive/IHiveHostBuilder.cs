/*
 * A fluent builder for the host. Every Add and Include call returns the builder, so calls chain,
 * and BuildAndRun ends the chain and returns nothing.
 */
using System;
using System.Collections.Generic;
using Hive.AopParadigm;
using Hive.IO.Storages;

namespace Hive
{
    /// <summary>
    /// Plugins, join points, aspects, storages and file definitions are all collected through this
    /// one builder before BuildAndRun.
    /// </summary>
    public interface IHiveHostBuilder
    {
        IHiveHostBuilder AddPlugin(IHivePlugin plugin);
        IHiveHostBuilder Include(Action<IHiveHostBuilder> action);
        IHiveHostBuilder Include(Predicate<IHiveHostBuilder> predicate, Action<IHiveHostBuilder> action);
        IHiveHostBuilder AddAopJoinPoints(params IAopJoinPointDefinition[] joinPointDefinitions);
        /// <summary>
        /// Each Add method comes as a params-array overload and an IEnumerable overload, so callers
        /// can pass items inline or as an existing collection.
        /// </summary>
        IHiveHostBuilder AddAopJoinPoints(IEnumerable<IAopJoinPointDefinition> joinPointDefinitions);
        /// <summary>
        /// Locked join points go through their own pair of overloads, separate from the ordinary
        /// join points.
        /// </summary>
        IHiveHostBuilder AddAopLockedJoinPoints(params IAopJoinPointDefinition[] joinPointDefinitions);
        IHiveHostBuilder AddAopLockedJoinPoints(IEnumerable<IAopJoinPointDefinition> joinPointDefinitions);
        IHiveHostBuilder AddAopAspects(params IAopAspect[] aspects);
        IHiveHostBuilder AddAopAspects(IEnumerable<IAopAspect> aspects);
        IHiveHostBuilder AddStorages(params IStorage[] storages);
        IHiveHostBuilder AddStorages(IEnumerable<IStorage> storages);
        IHiveHostBuilder AddStorageFileDefinitions(params IStorageFileDefinition[] fileDefinitions);
        IHiveHostBuilder AddStorageFileDefinitions(IEnumerable<IStorageFileDefinition> fileDefinitions);
        void BuildAndRun();
    }
}
