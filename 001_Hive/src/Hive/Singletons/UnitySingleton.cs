using UnityEngine;

namespace Hive.Singletons {
    /// <summary>
    /// Keeps one DontDestroyOnLoad instance of component T: an existing one is found in the loaded
    /// scenes, else a new object is created with it and Init is called with that object.
    /// </summary>
    public abstract class UnitySingleton<T> : UnitySingletonImpl where T : UnitySingleton<T> {

        private static T _instance;

        public static T Instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null) {
                        var singleton = new GameObject("(singleton) " + typeof(T));
                        DontDestroyOnLoad(singleton);
                        _instance = singleton.AddComponent<T>();
                        _instance.Init(singleton);
                    }
                }
                return _instance;
            }
        }
    }
}
