// Stand-in for the Java class org.hive.foundation.toasts.ToastsManager of the Hive Android plug-in:
// a toast is logged instead of shown.
using UnityEngine;

namespace org.hive.foundation.toasts
{
    [JavaClass("org.hive.foundation.toasts.ToastsManager")]
    public static class ToastsManager
    {
        public static void showText(string text)
        {
            Debug.Log("Toast: " + text);
        }
    }
}
