/*
 * Lets Java call back into C# with one value: Unity routes Java's onComplete to this proxy, and
 * Invoke hands the value to the delegate stored at construction.
 */
using UnityEngine;

namespace Hive.Android
{
	public abstract class AndroidCallbackProxyBase<T1> : AndroidJavaProxy 
	{
		private AndroidCallbackDelegate<T1> _callback;

		public AndroidCallbackProxyBase(string javaInterface, AndroidCallbackDelegate<T1> callback) : base(javaInterface)
		{
			_callback = callback;
		}

		protected void Invoke(T1 val1)
		{
			if (_callback != null)
			{
				_callback(val1);
			}
		}
	}
	
	public class AndroidCallbackProxy<T1> : AndroidCallbackProxyBase<T1>
	{
		public AndroidCallbackProxy(string javaInterface, AndroidCallbackDelegate<T1> callback) : base(javaInterface, callback)
		{
		}
		
		public AndroidCallbackProxy(AndroidCallbackDelegate<T1> callback) : this("org.hive.foundation.callbacks.AndroidCallbackProxy1", callback)
		{
		}

		/// <summary>
		/// Unity finds this method by name, so it must match the Java interface method even though
		/// it is private.
		/// </summary>
		void onComplete(T1 val1)
		{
			Invoke(val1);
		}
	}
}
