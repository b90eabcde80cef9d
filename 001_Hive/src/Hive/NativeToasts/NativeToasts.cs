/*
 * Shows short native toast texts through a static facade whose backend is built once, on first
 * use, after HiveFoundation is asserted started. On Android, ShowText is forwarded to a Java
 * class's showText method. On other platforms the stub reports unsupported and drops the text.
 */
using Facebook.Unity;
using UnityEngine;

namespace Hive.NativeToasts
{
	public abstract class ToastsManager
	{
		private static ToastsManager _instance;

		protected abstract bool SupportedImpl { get; }
		protected abstract void ShowTextImpl(string text);

		protected ToastsManager()
		{
		}

		private static ToastsManager Instance
		{
			get
			{
				if (_instance == null)
				{
					HiveFoundation.AssertStarted();

					if (UnityEngine.Application.platform == RuntimePlatform.Android)
						_instance = new ToastsManager_Android();
					else
						_instance = new ToastsManager_Dummy();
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
		/// <summary>
		/// The text is passed to the backend as given, with no checks.
		/// </summary>
		public static void ShowText(string text)
		{
			Instance.ShowTextImpl(text);
		}
	}

	class ToastsManager_Android : ToastsManager
	{
		private AndroidJavaClass _class = new AndroidJavaClass("org.hive.foundation.toasts.ToastsManager");

		public ToastsManager_Android()
		{
		}

		protected override bool SupportedImpl
		{
			get
			{
				return true;
			}
		}

		protected override void ShowTextImpl(string text)
		{
			_class.CallStatic("showText", text);
		}
	}

	class ToastsManager_Dummy : ToastsManager
	{
		public ToastsManager_Dummy()
		{
		}

		protected override bool SupportedImpl
		{
			get
			{
				return false;
			}
		}

		protected override void ShowTextImpl(string text)
		{
			// Do nothing
		}
	}
}
