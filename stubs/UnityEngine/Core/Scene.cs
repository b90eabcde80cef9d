// Stand-in for Unity's scenes: the boot scene, the DontDestroyOnLoad scene and scenes that tests
// register. Scenes are not in the sources: loading a scene nobody registered logs Unity's error and
// returns null, as Unity does for a scene missing from the build settings.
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
        internal static readonly Dictionary<int, string> Names = new Dictionary<int, string>();
        internal static readonly HashSet<int> Loaded = new HashSet<int>();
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
            get { return _handle == DontDestroyOnLoadHandle ? "DontDestroyOnLoad" : _handle == ActiveHandle ? "Boot" : Names.TryGetValue(_handle, out var n) ? n : null; }
        }

        public bool isLoaded
        {
            get { return _handle == ActiveHandle || _handle == DontDestroyOnLoadHandle || Loaded.Contains(_handle); }
        }

        public bool IsValid()
        {
            return _handle != 0;
        }

        public int rootCount
        {
            get { return GetRootGameObjects().Length; }
        }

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
        private static int _active = Scene.ActiveHandle;

        public static Scene GetActiveScene()
        {
            return Scene.FromHandle(_active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            _active = scene.handle;
            return true;
        }
    }
}
