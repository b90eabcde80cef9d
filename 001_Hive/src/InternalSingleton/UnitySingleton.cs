using UnityEngine;

namespace InternalSingleton
{
    /// <summary>
    /// Registry of the one scene instance of T that SingletonMonoBehaviour keeps.
    /// </summary>
    internal static class UnitySingleton<T> where T : MonoBehaviour
    {
        private static T _instance;

        /// <summary>
        /// The registered instance, else one found in the loaded scenes; with create, a new object
        /// holding T when there is none.
        /// </summary>
        public static T GetSingleton(bool create)
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
                if (_instance == null && create)
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }

        public static void InternalAwake(T instance)
        {
            if (_instance == null)
                _instance = instance;
        }

        public static void InternalDestroy()
        {
            _instance = null;
        }
    }
}
