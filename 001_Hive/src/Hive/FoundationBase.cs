using UnityEngine;

namespace Hive
{
    /// <summary>
    /// Base of the foundation component: one DontDestroyOnLoad object holding the foundation and its
    /// extension components.
    /// </summary>
    public abstract class FoundationBase : MonoBehaviour
    {
        private static FoundationBase _foundation;

        /// <summary>
        /// Finds the foundation component of type T, or creates the object that holds it.
        /// </summary>
        protected static T GetFoundationInstance<T>() where T : FoundationBase
        {
            var foundation = _foundation as T;
            if (foundation == null)
            {
                foundation = FindObjectOfType<T>();
                if (foundation == null)
                {
                    var go = new GameObject("HiveFoundation");
                    DontDestroyOnLoad(go);
                    foundation = go.AddComponent<T>();
                }
                _foundation = foundation;
            }
            return foundation;
        }

        /// <summary>
        /// Component T on the child object with the given name under the foundation object,
        /// created on first use.
        /// </summary>
        public static T GetExtensionComponentInstance<T>(string uniqueName) where T : Component
        {
            var root = HiveFoundation.Instance.transform;
            var child = root.Find(uniqueName);
            if (child == null)
            {
                child = new GameObject(uniqueName).transform;
                child.SetParent(root, false);
            }
            var component = child.GetComponent<T>();
            return component != null ? component : child.gameObject.AddComponent<T>();
        }

        public virtual string InternalStoragePath
        {
            get { return UnityEngine.Application.persistentDataPath; }
        }

        public virtual string ExternalStoragePath
        {
            get { return UnityEngine.Application.persistentDataPath; }
        }

        public abstract LogLevel LogLevel { get; set; }
    }
}
