using UnityEngine;

namespace Hive.Helpers
{
    public static class PrefabHelper
    {
        /// <summary>
        /// Instantiates the prefab under the container; with changeLayer the copy and its children
        /// take the container's layer.
        /// </summary>
        public static T Instantiate<T>(T prefab, GameObject container, bool changeLayer) where T : Component
        {
            if (prefab == null)
                return null;
            var item = Object.Instantiate(prefab, container != null ? container.transform : null, false);
            if (changeLayer && container != null)
            {
                foreach (var child in item.GetComponentsInChildren<Transform>(true))
                    child.gameObject.layer = container.layer;
            }
            return item;
        }
    }
}
