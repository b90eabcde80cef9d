/*
 * Eight-value callback bridge: Java's onComplete call, dispatched by Unity to this proxy, passes
 * all eight values unchanged and in order through Invoke to the stored delegate, or nowhere if
 * none was given.
 */
using UnityEngine;

namespace Hive.Android
{
	public abstract class AndroidCallbackProxyBase<T1, T2, T3, T4, T5, T6, T7, T8> : AndroidJavaProxy 
	{
		private AndroidCallbackDelegate<T1, T2, T3, T4, T5, T6, T7, T8> _callback;

		public AndroidCallbackProxyBase(string javaInterface, AndroidCallbackDelegate<T1, T2, T3, T4, T5, T6, T7, T8> callback) : base(javaInterface)
		{
			_callback = callback;
		}

		protected void Invoke(T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6, T7 val7, T8 val8)
		{
			if (_callback != null)
			{
				_callback(val1, val2, val3, val4, val5, val6, val7, val8);
			}
		}
	}
	
	public class AndroidCallbackProxy<T1, T2, T3, T4, T5, T6, T7, T8> : AndroidCallbackProxyBase<T1, T2, T3, T4, T5, T6, T7, T8>
	{
		public AndroidCallbackProxy(string javaInterface, AndroidCallbackDelegate<T1, T2, T3, T4, T5, T6, T7, T8> callback) : base(javaInterface, callback)
		{
		}
		
		public AndroidCallbackProxy(AndroidCallbackDelegate<T1, T2, T3, T4, T5, T6, T7, T8> callback) : this("org.hive.foundation.callbacks.AndroidCallbackProxy8", callback)
		{
		}

		/// <summary>
		/// Changing the name or parameter list breaks the match with the Java interface method that
		/// Unity dispatches to.
		/// </summary>
		void onComplete(T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6, T7 val7, T8 val8)
		{
			Invoke(val1, val2, val3, val4, val5, val6, val7, val8);
		}
	}
}
