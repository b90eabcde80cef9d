/*
 * Six-value handler bridge: Java's onComplete call reaches this proxy through Unity, and the
 * handler gets the proxy followed by the six values, so it can read Attachment alongside them.
 */
using UnityEngine;

namespace Hive.Android
{
	public class AndroidHandlerProxy<T1, T2, T3, T4, T5, T6, TAttachment> : AndroidJavaProxy
	{
		private AndroidHandlerDelegate<T1, T2, T3, T4, T5, T6, TAttachment> _handler;

		public readonly TAttachment Attachment;

		public AndroidHandlerProxy(string javaInterface, AndroidHandlerDelegate<T1, T2, T3, T4, T5, T6, TAttachment> handler, TAttachment attachment = default(TAttachment)) : base(javaInterface) 
		{
			_handler = handler;
			Attachment = attachment;
		}

		/// <summary>
		/// Omitting attachment leaves it as default(TAttachment), which is null for reference
		/// types.
		/// </summary>
		public AndroidHandlerProxy(AndroidHandlerDelegate<T1, T2, T3, T4, T5, T6, TAttachment> handler, TAttachment attachment = default(TAttachment)) : base("org.hive.foundation.callbacks.AndroidCallbackProxy6") 
		{
			_handler = handler;
			Attachment = attachment;
		}

		void onComplete(T1 val1, T2 val2, T3 val3, T4 val4, T5 val5, T6 val6)
		{
			if (_handler != null)
			{
				_handler(this, val1, val2, val3, val4, val5, val6);
			}
		}
	}
}
