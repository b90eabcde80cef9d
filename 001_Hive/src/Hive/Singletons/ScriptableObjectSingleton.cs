/*
 * Provides one lasting settings asset per TSettings type. The first read of Instance asks a
 * TSettingsPath for a folder and object name, loads or creates the asset through
 * ScriptableObjectHelper.LoadOrCreate, runs Init on it and caches it in a static field. After the
 * cached asset is destroyed, a flag makes Instance return null instead of building it again.
 */
using UnityEngine;

namespace Hive.Singletons {
    public abstract class ScriptableObjectSingleton<TSettings, TSettingsPath> : ScriptableObject
        where TSettings : ScriptableObject
        where TSettingsPath : IScriptableObjectPath, new()
    {
        private static TSettings _instance;

        public static TSettings Instance {
            get {
                if (applicationIsQuitting) {
                    Debug.Log("Instance '" + typeof(TSettings) +
                              "' already destroyed on application quit." +
                              " Won't create again - returning null.");
                    return null;
                }

                if (_instance == null) {
                    var pathProvider = new TSettingsPath();
                    
                    var folder = pathProvider.GetFolder();
                    if (string.IsNullOrEmpty(folder)) {
                        Debug.LogError("path is null or empty");
                    }
                    
                    // Name of the game object / scriptable object
                    var fileName = pathProvider.GetObjectName();
                    if (string.IsNullOrEmpty(fileName)) {
                        Debug.LogError("file name is null or empty");
                    }
                    
                    // An empty folder or name is only logged, and loading still goes ahead with
                    // those values.
                    _instance = Helpers.ScriptableObjectHelper.LoadOrCreate<TSettings>(folder, fileName);
                    (_instance as ScriptableObjectSingleton<TSettings, TSettingsPath>).Init();
                    return _instance;
                }

                return _instance;
            }
        }
        
        protected virtual void Init() { }
       

        /// <summary>
        /// This field is static per closed generic type, so each settings type tracks its own
        /// quitting state.
        /// </summary>
        private static bool applicationIsQuitting = false;
        private void OnDestroy () {
            if (ReferenceEquals(this, Instance)) {
                applicationIsQuitting = true;
            }
        }
    }
}
