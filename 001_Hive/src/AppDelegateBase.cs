/*
 * Unity component base with do-nothing virtual hooks for launch, resume, pause and quit;
 * subclasses override only what they need.
 */
using Hive.Application;
using UnityEngine;

public abstract class AppDelegateBase : MonoBehaviour {

    protected AppDelegateBase() {
    }

    protected internal virtual void OnLaunch() {
    }

    protected internal virtual void OnResume() {
    }

    protected internal virtual void OnPause() {
    }

    protected internal virtual void OnQuit() {
    }
}
