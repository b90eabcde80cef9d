/*
 * Collects plugins, AOP join points, aspects, storages and storage file definitions through
 * chained calls, then wires them together in a fixed order in BuildAndRun. Creating the builder
 * runs foundation stage 1. BuildAndRun adds built-in locked join points and merges extra
 * declarations from plugins that implement the declarator interfaces. It then registers storages
 * and file definitions with StoragesManager, initializes AopManager, validates plugins and runs
 * stage 2. Finally it configures each plugin and hands the plugin list to HostRunningContext,
 * which runs the plugins one by one.
 */
using System;
using System.Collections.Generic;
using Hive.AopParadigm;
using Hive.Impl.AopParadigm.JoinPoints.Foundation;
using Hive.IO.Storages;
using Hive.IO.StorageFiles;
using Hive.Validation;

namespace Hive
{
    /// <summary>
    /// Provides functionality of host package building 
    /// </summary>
    internal class HiveHostBuilder : IHiveHostBuilder
    {
        /// <summary>
        /// Registration order here is the order in which plugins are validated, configured and run.
        /// </summary>
        private List<IHivePlugin> _plugins = new List<IHivePlugin>();
        /// <summary>
        /// Locked join points are only appended, never checked for duplicates, so the same id can
        /// appear more than once.
        /// </summary>
        private List<IAopJoinPointDefinition> _lockedJoinPoints = new List<IAopJoinPointDefinition>();
        private List<IAopJoinPointDefinition> _joinPoints = new List<IAopJoinPointDefinition>();
        /// <summary>
        /// Ids already held in _joinPoints, so the first definition registered for an id wins.
        /// </summary>
        private HashSet<string> _joinPointIds = new HashSet<string>();
        private List<IAopAspect> _aspects = new List<IAopAspect>();
        private List<IStorage> _storages = new List<IStorage>();
        private List<IStorageFileDefinition> _fileDefs = new List<IStorageFileDefinition>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public HiveHostBuilder() {
            // Stage 1 runs as soon as a builder exists, before anything is registered.
            HiveFoundation.Instance.RunStage1();
        }

        #region IHiveHostBuilder impl

        public IHiveHostBuilder AddPlugin(IHivePlugin plugin) {
            if (plugin == null)
                throw new ArgumentNullException("plugin");

            // List.Contains uses the plugin's Equals, which is reference equality unless the
            // plugin overrides it.
            if (_plugins.Contains(plugin))
                throw new InvalidOperationException(string.Format("Plugin '{0}' is already registered", plugin.Name));

            _plugins.Add(plugin);
            
            return this;
        }

        /// <summary>
        /// Groups several registration calls into one chained step; a null action is ignored.
        /// </summary>
        public IHiveHostBuilder Include(Action<IHiveHostBuilder> action) {
            if (action != null)
                action(this);

            return this;
        }

        /// <summary>
        /// The action runs only when both delegates are non-null and the predicate, given this
        /// builder, returns true.
        /// </summary>
        public IHiveHostBuilder Include(Predicate<IHiveHostBuilder> predicate, Action<IHiveHostBuilder> action) {
            if (predicate != null && predicate(this) && action != null)
                action(this);

            return this;
        }

        /// <summary>
        /// Example: definitions with ids "A", "B", "A" leave two entries, and the second "A" is
        /// dropped silently; a null sequence throws in foreach.
        /// </summary>
        public IHiveHostBuilder AddAopJoinPoints(IEnumerable<IAopJoinPointDefinition> joinPointDefinitions) {
            foreach (var jpd in joinPointDefinitions) {
                if (!_joinPointIds.Contains(jpd.JoinPointId)) {
                    _joinPointIds.Add(jpd.JoinPointId);
                    _joinPoints.Add(jpd);
                }
            }

            return this;
        }

        public IHiveHostBuilder AddAopJoinPoints(params IAopJoinPointDefinition[] joinPointDefinitions) {
            return AddAopJoinPoints((IEnumerable<IAopJoinPointDefinition>)joinPointDefinitions);
        }

        /// <summary>
        /// This and the AddRange methods below do no duplicate check, and AddRange throws
        /// ArgumentNullException on a null sequence.
        /// </summary>
        public IHiveHostBuilder AddAopLockedJoinPoints(params IAopJoinPointDefinition[] joinPointDefinitions) {
            _lockedJoinPoints.AddRange(joinPointDefinitions);

            return this;
        }

        public IHiveHostBuilder AddAopLockedJoinPoints(IEnumerable<IAopJoinPointDefinition> joinPointDefinitions) {
            _lockedJoinPoints.AddRange(joinPointDefinitions);

            return this;
        }

        public IHiveHostBuilder AddAopAspects(params IAopAspect[] aspects) {
            _aspects.AddRange(aspects);

            return this;
        }

        public IHiveHostBuilder AddAopAspects(IEnumerable<IAopAspect> aspects) {
            _aspects.AddRange(aspects);

            return this;
        }

        public IHiveHostBuilder AddStorages(params IStorage[] storages) {
            _storages.AddRange(storages);

            return this;
        }

        public IHiveHostBuilder AddStorages(IEnumerable<IStorage> storages) {
            _storages.AddRange(storages);

            return this;
        }

        public IHiveHostBuilder AddStorageFileDefinitions(params IStorageFileDefinition[] fileDefinitions) {
            _fileDefs.AddRange(fileDefinitions);

            return this;
        }

        public IHiveHostBuilder AddStorageFileDefinitions(IEnumerable<IStorageFileDefinition> fileDefinitions) {
            _fileDefs.AddRange(fileDefinitions);

            return this;
        }
        
        public void BuildAndRun() {
            // The built-in app, seance and geo lifecycle join points are appended after anything
            // the caller added.
            _lockedJoinPoints.AddRange(new IAopJoinPointDefinition[] {
                new OnAppLaunchJPD(),
                new OnAppPauseJPD(),
                new OnAppResumeJPD(),
                new OnAppQuitJPD(),
                new OnSeanceStartJPD(),
                new OnSeancePauseJPD(),
                new OnSeanceResumeJPD(),
                new OnSeanceCompleteJPD(),
                new OnDeviceGeoRefreshJPD(),
            });
            
            // Plugin join points go through AddAopJoinPoints, so id de-duplication applies to
            // them, while their locked join points and storages are appended directly; null
            // results are skipped.
            foreach (var plugin in _plugins) {
                var joinPointsDeclarator = plugin as IAopJoinPointsDeclarator;
                if (joinPointsDeclarator != null) {
                    var jps = joinPointsDeclarator.GetAopJoinPoints();
                    if (jps != null) {
                        AddAopJoinPoints(jps);
                    }

                    var ljps = joinPointsDeclarator.GetAopLockedJoinPoints();
                    if (ljps != null) {
                        _lockedJoinPoints.AddRange(ljps);
                    }
                }
                
                var storageDeclarator = plugin as IStorageDeclarator;
                if (storageDeclarator != null) {
                    var storages = storageDeclarator.GetStorages();
                    if (storages != null) {
                        _storages.AddRange(storages);
                    }

                    var storageFileDefs = storageDeclarator.GetStorageFileDefinitions();
                    if (storageFileDefs != null) {
                        _fileDefs.AddRange(storageFileDefs);
                    }
                }
            }

            // Storages are registered first, then file definitions, covering both caller-added and
            // plugin-declared entries.
            foreach (var storage in _storages) {
                StoragesManager.Instance.RegisterStorage(storage);
            }

            foreach (var fileDef in _fileDefs) {
                StoragesManager.Instance.RegisterFileDefinition(fileDef);
            }
            
            // AOP is initialized only after all plugin declarations are merged, so they are
            // included.
            AopManager.Instance.Initialize(_joinPoints, _lockedJoinPoints, _aspects); 
            
            // A fatal validation result throws here, so stage 2 never runs and no plugin is
            // configured or run.
            validate();

            HiveFoundation.Instance.RunStage2();

            foreach (var plugin in _plugins) {
                plugin.Configure();
            }

            // Only the first plugin is started here; each plugin's Run must call RunNext for the
            // chain to continue.
            var runningContext = new HostRunningContext(_plugins);
            runningContext.RunNext();
        }

        #endregion
        
        /// <summary>
        /// Gathers results from every plugin implementing IValidatable into one context and logs
        /// them to the Unity log; only FatalError throws, and lesser results are just logged.
        /// </summary>
        private void validate() {
            var context = new Validation.ValidationContext();
            
            foreach (var plugin in _plugins) {
                var validatablePlugin = plugin as Validation.IValidatable;
                if (validatablePlugin != null) {
                    validatablePlugin.Validate(context);
                }
            }
            
            context.PrintToUnityLog();

            if (context.ValidationResult == Validation.ValidationResult.FatalError) {
                throw new Validation.ValidationException();
            }
        }
    }
}
