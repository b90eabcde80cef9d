// Stand-in for the Java class org.hive.foundation.dialogs.AlertDialog of the Hive Android plug-in:
// the dialog is logged and answered at once through its callback's onResult with the first,
// positive button (Ok or Yes, result 1).
using UnityEngine;

namespace org.hive.foundation.dialogs
{
    [JavaClass("org.hive.foundation.dialogs.AlertDialog")]
    public static class AlertDialog
    {
        private const int PositiveButton = 1;

        public static void show(string title, string text, int buttons, AndroidJavaProxy callback)
        {
            Debug.Log("AlertDialog: " + (title == null ? "" : title + ": ") + text + " (buttons " + buttons + ")");
            callback?.Invoke("onResult", new object[] { PositiveButton });
        }
    }
}
