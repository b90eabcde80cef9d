/*
 * Bridges a Java callback interface to a C# delegate through Unity's AndroidJavaProxy. The base
 * stores the delegate and invokes it only when it is not null. The concrete proxy implements
 * onComplete, and its one-argument constructor binds to a fixed Java interface name.
 */
using UnityEngine;

namespace Hive.Android
{
    public abstract class AndroidCallbackProxyBase : AndroidJavaProxy
    {
        private AndroidCallbackDelegate _callback;

        public AndroidCallbackProxyBase(string javaInterface, AndroidCallbackDelegate callback) : base(javaInterface)
        {
            _callback = callback;
        }

        protected void Invoke()
        {
            if (_callback != null)
                _callback();
        }
    }

    public class AndroidCallbackProxy : AndroidCallbackProxyBase
    {
        public AndroidCallbackProxy(string javaInterface, AndroidCallbackDelegate callback) : 
                                    base(javaInterface, callback) { }

        public AndroidCallbackProxy(AndroidCallbackDelegate callback) : 
                        this("org.hive.foundation.callbacks.AndroidCallbackProxy0", callback) { }

        /// <summary>
        /// Private, yet still reached: AndroidJavaProxy dispatches calls from Java to C# methods by
        /// matching their names.
        /// </summary>
        void onComplete()
        {
            Invoke();
        }
    }
}
