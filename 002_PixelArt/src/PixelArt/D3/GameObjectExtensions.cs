/*
 * The component of a type on an object, added first when the object has none.
 */
using UnityEngine;

namespace PixelArt.D3
{
    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component ? component : gameObject.AddComponent<T>();
        }
    }
}
