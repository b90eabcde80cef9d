/*
 * Keeps one DontDestroyOnLoad instance of component T. Instance first looks for an existing T in
 * the loaded scenes. Only when none is found does it load the prefab named by P from Resources,
 * instantiate it, take T from the clone's root and send Init to the clone's components. The result
 * is cached in a static field under a lock. Once any instance is destroyed, a flag makes Instance
 * log and return null for the rest of the run.
 */
using UnityEngine;

namespace Hive.Singletons {
    public abstract class UnityPrefabSingleton<T, P> : UnitySingletonImpl
        where T : UnitySingletonImpl
        where P : IPrefabPath, new() 
    {
   
        private static T _instance;
 
        private static object _lock = new object();
        public static T Instance {
            get {
                if (applicationIsQuitting) {
                    Debug.Log("Instance '" + typeof(T) +
                        "' already destroyed on application quit." +
                        " Won't create again - returning null.");
                    return null;
                }
 
                lock(_lock) {
                    if (null == _instance) {
                        _instance = (T) FindObjectOfType(typeof(T));
 
                        // When there are duplicates, the first one found is cached and returned
                        // without creating anything.
                        if ( FindObjectsOfType(typeof(T)).Length > 1 ) {
                            Debug.Log("Something went really wrong" +
                                " - there should never be more than 1 singleton!" +
                                " Reopenning the scene might fix it.");
                            return _instance;
                        }
 
                        if (null == _instance) {
                            var pathProvider = new P();
                            var prefabPath = pathProvider.GetPrefabPath();
                            if (prefabPath == null) {
                                Debug.LogError("prefabPath is null");
                            }

                            // Resources.Load resolves the path relative to a Resources folder.
                            var templatePrefab = (GameObject) Resources.Load(prefabPath);
                            if (null == templatePrefab) {
                                Debug.LogError("Error! Resource not found by path: '" + prefabPath + "'");
                            }

                            var singleton = Instantiate(templatePrefab);
                            if (null == singleton) {
                                Debug.LogError("Prefab with path: '" + prefabPath + "' does not exist!");
                            }
                            // T must be on the clone's root object, because GetComponent does not
                            // search children.
                            _instance = singleton.GetComponent<T>();
                            singleton.name = "(singleton_p) " + typeof(T);

                            // Calls Init(GameObject) on every component of the root, such as
                            // UnitySingletonImpl.Init overrides, passing the clone; components
                            // without Init are skipped.
                            singleton.SendMessage("Init", singleton, SendMessageOptions.DontRequireReceiver);
                            
                            DontDestroyOnLoad(singleton);
 
                            Debug.Log("An _instance of " + typeof(T) + 
                                " is needed in the scene, so '" + 
                                singleton + 
                                "' was created with DontDestroyOnLoad.");
                        } 
                        else {
                            DontDestroyOnLoad(_instance.gameObject);
                            Debug.Log("Using _instance already created: " + 
                                _instance.gameObject.name);
                        }
                    }
 
                    return _instance;
                }
            }
        }
 
        private static bool applicationIsQuitting = false;
        /// <summary>
        /// Any destroyed instance sets the flag, not only the cached one.
        /// </summary>
        private void OnDestroy () {
            applicationIsQuitting = true;
        }
    }
}
