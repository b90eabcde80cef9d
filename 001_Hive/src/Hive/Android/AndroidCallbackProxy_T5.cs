/*
 * Carries six values from a Java callback into C#: Java calls onComplete on the proxy, Unity
 * dispatches it to the private method below, and Invoke passes the values to the delegate if one
 * was supplied.
 */
using UnityEngine;

namespace Hive.Android
{
	public abstract class AndroidCallbackProxyBase<T1, T2, T3, T4, T5, T6> : AndroidJavaProxy 
	{
		private AndroidCallbackDelegate<T1, T2, T3, T4, T5, T6> _callback;

		public AndroidCallbackProxyBase(string javaInterface, AndroidCallbackDelegate<T1, T2, T3, T4, T5, T6> callback) : base(javaInterface)
		{
			_callback = callback;
		}

		protected void Invoke(T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6)
		{
			// A proxy built with a null delegate still accepts Java calls but does nothing with
			// them.
			if (_callback != null)
			{
				_callback(val1, val2, val3, val4, val5, val6);
			}
		}
	}
	
	public class AndroidCallbackProxy<T1, T2, T3, T4, T5, T6> : AndroidCallbackProxyBase<T1, T2, T3, T4, T5, T6>
	{
		public AndroidCallbackProxy(string javaInterface, AndroidCallbackDelegate<T1, T2, T3, T4, T5, T6> callback) : base(javaInterface, callback)
		{
		}
		
		public AndroidCallbackProxy(AndroidCallbackDelegate<T1, T2, T3, T4, T5, T6> callback) : this("org.hive.foundation.callbacks.AndroidCallbackProxy6", callback)
		{
		}

		void onComplete(T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6)
		{
			Invoke(val1, val2, val3, val4, val5, val6);
		}
	}
}
