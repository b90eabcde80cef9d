/*
 * Two-value version of the callback bridge: Java's onComplete(val1, val2) reaches the derived
 * proxy, which forwards both values through Invoke to the delegate given at construction.
 */
using UnityEngine;

namespace Hive.Android
{
	public abstract class AndroidCallbackProxyBase<T1, T2> : AndroidJavaProxy 
	{
		private AndroidCallbackDelegate<T1, T2> _callback;

		public AndroidCallbackProxyBase(string javaInterface, AndroidCallbackDelegate<T1, T2> callback) : base(javaInterface)
		{
			_callback = callback;
		}

		protected void Invoke(T1 val1, T2 val2)
		{
			// With no delegate the Java call is dropped silently instead of throwing.
			if (_callback != null)
			{
				_callback(val1, val2);
			}
		}
	}
	
	public class AndroidCallbackProxy<T1, T2> : AndroidCallbackProxyBase<T1, T2>
	{
		public AndroidCallbackProxy(string javaInterface, AndroidCallbackDelegate<T1, T2> callback) : base(javaInterface, callback)
		{
		}
		
		public AndroidCallbackProxy(AndroidCallbackDelegate<T1, T2> callback) : this("org.hive.foundation.callbacks.AndroidCallbackProxy2", callback)
		{
		}

		void onComplete(T1 val1, T2 val2)
		{
			Invoke(val1, val2);
		}
	}
}
