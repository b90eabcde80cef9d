/*
 * Bridges a Java callback that takes no arguments to a C# handler, passing the proxy itself so the
 * handler can read the Attachment given at construction.
 */
using UnityEngine;

namespace Hive.Android
{
	public class AndroidHandlerProxy<TAttachment> : AndroidJavaProxy
	{
		private AndroidHandlerDelegate<TAttachment> _handler;

		/// <summary>
		/// Fixed at construction; when omitted it is default(TAttachment).
		/// </summary>
		public readonly TAttachment Attachment;

		public AndroidHandlerProxy(string javaInterface, AndroidHandlerDelegate<TAttachment> handler, TAttachment attachment = default(TAttachment)) : base(javaInterface) 
		{
			_handler = handler;
			Attachment = attachment;
		}

		public AndroidHandlerProxy(AndroidHandlerDelegate<TAttachment> handler, TAttachment attachment = default(TAttachment)) : base("org.hive.foundation.callbacks.AndroidCallbackProxy0") 
		{
			_handler = handler;
			Attachment = attachment;
		}

		void onComplete()
		{
			// Silently ignored when no handler was given.
			if (_handler != null)
			{
				_handler(this);
			}
		}
	}
}
