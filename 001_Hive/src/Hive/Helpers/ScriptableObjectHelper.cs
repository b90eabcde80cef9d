using UnityEngine;

namespace Hive.Helpers
{
    public static class ScriptableObjectHelper
    {
        /// <summary>
        /// Loads the asset named name from the Resources folder, or creates a new one when there is
        /// none.
        /// </summary>
        public static T LoadOrCreate<T>(string folder, string name) where T : ScriptableObject
        {
            var path = string.IsNullOrEmpty(folder) ? name : folder.TrimEnd('/') + "/" + name;
            var asset = Resources.Load<T>(path);
            if (asset == null)
            {
                asset = ScriptableObject.CreateInstance<T>();
                asset.name = name;
            }
            return asset;
        }
    }
}
