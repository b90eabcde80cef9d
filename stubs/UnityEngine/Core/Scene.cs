// Stand-in for Unity's scenes: the boot scene, the DontDestroyOnLoad scene, scenes made by
// CreateScene and scenes that tests register with SceneManager.RegisterScene. Scenes are not in the
// sources: loading a scene nobody registered logs Unity's error and returns null, as Unity does for a
// scene missing from the build settings. Loads and unloads finish on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public partial struct Scene
    {
        internal const int ActiveHandle = 1;
        internal const int DontDestroyOnLoadHandle = -1;
        internal const string BootName = "Boot";
        internal static readonly Dictionary<int, string> Names = new Dictionary<int, string> { { ActiveHandle, BootName } };
        internal static readonly List<int> Open = new List<int> { ActiveHandle };
        internal static readonly HashSet<int> Loaded = new HashSet<int> { ActiveHandle };
        internal static int NextHandle = 2;

        private int _handle;

        internal static Scene FromHandle(int handle)
        {
            return new Scene { _handle = handle };
        }

        public int handle
        {
            get { return _handle; }
        }

        public string name
        {
            get { return _handle == DontDestroyOnLoadHandle ? "DontDestroyOnLoad" : Names.TryGetValue(_handle, out var n) ? n : null; }
        }

        public bool isLoaded
        {
            get { return _handle == DontDestroyOnLoadHandle || Loaded.Contains(_handle); }
        }

        public bool IsValid()
        {
            return _handle == DontDestroyOnLoadHandle || Open.Contains(_handle);
        }

        public int rootCount
        {
            get { return GetRootGameObjects().Length; }
        }

        /// <summary>
        /// Unity throws an ArgumentException when the scene is not loaded; this stub never checks
        /// and returns whatever root objects carry the handle, so an unloaded or default scene
        /// gives an empty array.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            int h = _handle;
            return GameObject.All.Where(g => g && g.transform.parent == null && g.SceneHandle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a._handle == b._handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a._handle != b._handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s._handle == _handle;
        }

        public override int GetHashCode()
        {
            return _handle;
        }
    }

    public static partial class SceneManager
    {
        private static readonly Dictionary<string, Action<Scene>> Registered = new Dictionary<string, Action<Scene>>();
        private static readonly HashSet<int> Unloading = new HashSet<int>();
        private static int _active = Scene.ActiveHandle;

        static SceneManager()
        {
            PlayerLoop.Resetting += Reset;
        }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static event Action<Scene> sceneUnloaded;

        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>Test hook: says what the scene of this name holds. The build runs while the scene loads, with the scene active, so the objects it creates land in it.</summary>
        public static void RegisterScene(string name, Action<Scene> build)
        {
            Registered[name] = build;
        }

        public static int sceneCount
        {
            get { return Scene.Open.Count; }
        }

        public static Scene GetActiveScene()
        {
            return Scene.FromHandle(_active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.handle == Scene.DontDestroyOnLoadHandle)
                return false;
            ChangeActive(scene.handle);
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= Scene.Open.Count)
                throw new ArgumentException("Invalid scene index " + index);
            return Scene.FromHandle(Scene.Open[index]);
        }

        /// <summary>
        /// Only exact names of open scenes match here; Unity also accepts a scene's path.
        /// </summary>
        public static Scene GetSceneByName(string name)
        {
            foreach (int h in Scene.Open)
                if (Scene.Names[h] == name)
                    return Scene.FromHandle(h);
            return default(Scene);
        }

        public static Scene CreateScene(string sceneName)
        {
            if (GetSceneByName(sceneName).IsValid())
                throw new ArgumentException("A scene named '" + sceneName + "' already exists.");
            var scene = AddScene(sceneName);
            Scene.Loaded.Add(scene.handle);
            return scene;
        }

        public static void MergeScenes(Scene sourceScene, Scene destinationScene)
        {
            if (!sourceScene.isLoaded || !destinationScene.isLoaded || sourceScene == destinationScene || sourceScene.handle == Scene.DontDestroyOnLoadHandle)
                throw new ArgumentException("MergeScenes needs two different loaded scenes.");
            foreach (var go in sourceScene.GetRootGameObjects())
                go.SceneHandle = destinationScene.handle;
            Remove(sourceScene.handle);
            if (_active == sourceScene.handle)
                ChangeActive(destinationScene.handle);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go == null || go.transform.parent != null)
                throw new ArgumentException("Gameobject is not a root in a scene");
            if (!scene.isLoaded)
                throw new ArgumentException("Scene is not loaded");
            go.SceneHandle = scene.handle;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (sceneName == null || !Registered.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
                return null;
            }
            var scene = AddScene(sceneName);
            var operation = new AsyncOperation();
            LaterFrame.Run(() => FinishLoad(scene, build, mode, operation));
            return operation;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.IsValid() || scene.handle == Scene.DontDestroyOnLoadHandle)
                throw new ArgumentException("Scene to unload is invalid");
            if (!scene.isLoaded || Unloading.Contains(scene.handle))
                return null;
            if (Scene.Loaded.Count(h => !Unloading.Contains(h)) <= 1)
            {
                Debug.LogError("Unloading the last loaded scene " + scene.name + ", is not supported. Please use SceneManager.LoadScene()/EditorSceneManager.OpenScene() to switch to another scene.");
                return null;
            }
            Unloading.Add(scene.handle);
            var operation = new AsyncOperation();
            LaterFrame.Run(() =>
            {
                Unload(scene);
                operation.Complete();
            });
            return operation;
        }

        private static Scene AddScene(string name)
        {
            int h = Scene.NextHandle++;
            Scene.Names[h] = name;
            Scene.Open.Add(h);
            return Scene.FromHandle(h);
        }

        private static void FinishLoad(Scene scene, Action<Scene> build, LoadSceneMode mode, AsyncOperation operation)
        {
            if (mode == LoadSceneMode.Single)
                foreach (int h in Scene.Open.Where(h => h != scene.handle && Scene.Loaded.Contains(h)).ToArray())
                    Unload(Scene.FromHandle(h));
            int previous = _active;
            _active = scene.handle;
            try
            {
                build(scene);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _active = previous;
            }
            Scene.Loaded.Add(scene.handle);
            if (mode == LoadSceneMode.Single || !Scene.Loaded.Contains(_active))
                ChangeActive(scene.handle);
            sceneLoaded?.Invoke(scene, mode);
            operation.Complete();
        }

        private static void Unload(Scene scene)
        {
            if (!Scene.Open.Contains(scene.handle))
                return;
            foreach (var go in scene.GetRootGameObjects())
                go.DestroyNow();
            Remove(scene.handle);
            if (_active == scene.handle && Scene.Loaded.Count > 0)
                ChangeActive(Scene.Open.First(h => Scene.Loaded.Contains(h)));
            sceneUnloaded?.Invoke(scene);
        }

        private static void Remove(int handle)
        {
            Scene.Open.Remove(handle);
            Scene.Loaded.Remove(handle);
            Unloading.Remove(handle);
        }

        private static void ChangeActive(int handle)
        {
            if (_active == handle)
                return;
            var previous = Scene.FromHandle(_active);
            _active = handle;
            activeSceneChanged?.Invoke(previous, Scene.FromHandle(handle));
        }

        private static void Reset()
        {
            Registered.Clear();
            Unloading.Clear();
            Scene.Names.Clear();
            Scene.Names[Scene.ActiveHandle] = Scene.BootName;
            Scene.Open.Clear();
            Scene.Open.Add(Scene.ActiveHandle);
            Scene.Loaded.Clear();
            Scene.Loaded.Add(Scene.ActiveHandle);
            Scene.NextHandle = 2;
            _active = Scene.ActiveHandle;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
