/*
 * Shows native alert dialogs and a rate dialog through static facades whose backend is chosen
 * once, on first use. On Android, alerts are forwarded to a Java class, and the button result
 * comes back through an AndroidJavaProxy that invokes the caller's delegate. On other platforms a
 * stub answers at once with AlertDialogResult.None. The rate dialog only has a stub. Each facade
 * asserts that HiveFoundation has started when it builds its backend.
 */
using Facebook.Unity;
using UnityEngine;

namespace Hive.NativeDialogs
{
	public abstract class AlertDialog
	{
		private static AlertDialog _instance;

		protected abstract bool SupportedImpl { get; }
		protected abstract void ShowImpl(string title, string text, AlertDialogButtons buttons, AlertDialogDelegate callback);

		protected AlertDialog()
		{
		}

		private static AlertDialog Instance
		{
			get
			{
				if (_instance == null)
				{
					HiveFoundation.AssertStarted();

					if (UnityEngine.Application.platform == RuntimePlatform.Android)
						_instance = new AlertDialog_Android();
					else
						_instance = new AlertDialog_Dummy();
				}

				return _instance;
			}
		}

		public static bool Supported
		{
			get
			{
				return Instance.SupportedImpl;
			}
		}
		public static void Show(string title, string text, AlertDialogButtons buttons = AlertDialogButtons.Ok, AlertDialogDelegate callback = null)
		{
			Instance.ShowImpl(title, text, buttons, callback);
		}
		public static void Show(string text, AlertDialogButtons buttons = AlertDialogButtons.Ok, AlertDialogDelegate callback = null)
		{
			// An alert with no title passes null as the title to the backend.
			Instance.ShowImpl(null, text, buttons, callback);
		}
	}

	class AlertDialog_Android : AlertDialog
	{
		private AndroidJavaClass _class;

		public AlertDialog_Android()
		{
			_class = new AndroidJavaClass("org.hive.foundation.dialogs.AlertDialog");
		}

		protected override bool SupportedImpl
		{
			get
			{
				return true;
			}
		}
		protected override void ShowImpl(string title, string text, AlertDialogButtons buttons, AlertDialogDelegate callback)
		{
			// Buttons cross to Java as their int value. A new proxy wraps the callback on every
			// call, even when the callback is null.
			_class.CallStatic("show", title, text, (int)buttons, new AlertDialogCallback(callback));
		}
	}

	class AlertDialogCallback : AndroidJavaProxy
	{
		private AlertDialogDelegate _callback;

		public AlertDialogCallback(AlertDialogDelegate callback) : base("org.hive.foundation.dialogs.AlertDialogCallback") {
			_callback = callback;
		}

		/// <summary>
		/// Called by the Java side through the proxy. The int result is cast straight to
		/// AlertDialogResult, and a null delegate makes this a no-op.
		/// </summary>
		void onResult(int result) {
			if (_callback != null)
				_callback((AlertDialogResult)result);
		}
	}

	class AlertDialog_Dummy : AlertDialog
	{
		public AlertDialog_Dummy()
		{
		}

		protected override bool SupportedImpl
		{
			get
			{
				return false;
			}
		}

		protected override void ShowImpl(string title, string text, AlertDialogButtons buttons, AlertDialogDelegate callback)
		{
			// Do nothing, but simulate button press
			if (callback != null)
				callback(AlertDialogResult.None);
		}
	}

	public abstract class RateDialog
	{
		private static RateDialog _instance;

		protected abstract bool SupportedImpl { get; }
		protected abstract void ShowImpl();

		protected RateDialog()
		{
		}

		private static RateDialog Instance
		{
			get
			{
				if (_instance == null)
				{
					HiveFoundation.AssertStarted();

					// Every platform gets the stub, so Supported is false and Show does nothing.
					_instance = new RateDialog_Dummy();
				}

				return _instance;
			}
		}

		public static bool Supported
		{
			get
			{
				return Instance.SupportedImpl;
			}
		}

		public static void Show()
		{
			Instance.ShowImpl();
		}
	}

	class RateDialog_Dummy : RateDialog
	{
		public RateDialog_Dummy()
		{
		}

		protected override bool SupportedImpl
		{
			get
			{
				return false;
			}
		}

		protected override void ShowImpl()
		{
			// Do nothing
		}
	}
}
