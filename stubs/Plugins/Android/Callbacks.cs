// Stand-in for the Java callback interfaces that C# proxies implement (AndroidJavaProxy named after
// the interface) and the plug-ins call back: org.hive.foundation.callbacks.AndroidCallbackProxy0..8
// (onComplete with 0..8 arguments), org.hive.foundation.dialogs.AlertDialogCallback (onResult),
// GalleryCallback (onComplete(result, uri)), GalleryPermissionsCallback (onComplete(status)) and
// NativeGallery's com.yasirkula.unity.NativeGalleryPermissionReceiver (OnPermissionResult). They
// name the methods only: the stand-ins reach the proxy through AndroidJavaProxy.Invoke, as Java does.
using UnityEngine;

namespace org.hive.foundation.callbacks
{
    [JavaClass("org.hive.foundation.callbacks.AndroidCallbackProxy0")]
    public interface AndroidCallbackProxy0
    {
        void onComplete();
    }

    [JavaClass("org.hive.foundation.callbacks.AndroidCallbackProxy1")]
    public interface AndroidCallbackProxy1
    {
        void onComplete(object val1);
    }

    [JavaClass("org.hive.foundation.callbacks.AndroidCallbackProxy2")]
    public interface AndroidCallbackProxy2
    {
        void onComplete(object val1, object val2);
    }

    [JavaClass("org.hive.foundation.callbacks.AndroidCallbackProxy3")]
    public interface AndroidCallbackProxy3
    {
        void onComplete(object val1, object val2, object val3);
    }

    [JavaClass("org.hive.foundation.callbacks.AndroidCallbackProxy4")]
    public interface AndroidCallbackProxy4
    {
        void onComplete(object val1, object val2, object val3, object val4);
    }

    [JavaClass("org.hive.foundation.callbacks.AndroidCallbackProxy5")]
    public interface AndroidCallbackProxy5
    {
        void onComplete(object val1, object val2, object val3, object val4, object val5);
    }

    [JavaClass("org.hive.foundation.callbacks.AndroidCallbackProxy6")]
    public interface AndroidCallbackProxy6
    {
        void onComplete(object val1, object val2, object val3, object val4, object val5, object val6);
    }

    [JavaClass("org.hive.foundation.callbacks.AndroidCallbackProxy7")]
    public interface AndroidCallbackProxy7
    {
        void onComplete(object val1, object val2, object val3, object val4, object val5, object val6, object val7);
    }

    [JavaClass("org.hive.foundation.callbacks.AndroidCallbackProxy8")]
    public interface AndroidCallbackProxy8
    {
        void onComplete(object val1, object val2, object val3, object val4, object val5, object val6, object val7, object val8);
    }
}

namespace org.hive.foundation.dialogs
{
    [JavaClass("org.hive.foundation.dialogs.AlertDialogCallback")]
    public interface AlertDialogCallback
    {
        void onResult(int result);
    }

    [JavaClass("org.hive.foundation.dialogs.GalleryCallback")]
    public interface GalleryCallback
    {
        void onComplete(int result, string uri);
    }

    [JavaClass("org.hive.foundation.dialogs.GalleryPermissionsCallback")]
    public interface GalleryPermissionsCallback
    {
        void onComplete(int permissionStatus);
    }
}

namespace com.yasirkula.unity
{
    [JavaClass("com.yasirkula.unity.NativeGalleryPermissionReceiver")]
    public interface NativeGalleryPermissionReceiver
    {
        void OnPermissionResult(int result);
    }
}
