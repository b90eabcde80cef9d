/*
 * Callback signature that receives a Unity Scene that has loaded.
 */
using UnityEngine.SceneManagement;

namespace Hive
{
    public delegate void SceneLoadedHandler(Scene scene);
}
