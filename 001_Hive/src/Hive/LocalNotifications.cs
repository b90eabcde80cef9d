/*
 * Schedules, cancels and counts local notifications through one static facade whose backend is
 * chosen by runtime platform the first time it is used. On Android each call is forwarded to a
 * Java class through AndroidJavaClass static calls. On any other platform a stub accepts every
 * call, reports itself unsupported and counts zero. Every public static member goes through
 * Instance, so HiveFoundation must be started before the first of them is used. LocalNotification
 * carries the identifier, title and text passed to the backend, and takes its title from the app's
 * product name when none is given.
 */
using System;
using UnityEngine;

namespace Hive
{
	public class LocalNotification
	{
		/// <summary>
		/// Set only at construction and exposed read-only through Identifier.
		/// </summary>
		private string _identifier;

		/// <summary>
		/// Title falls back to AppProfile.Instance.ProductName, and Text stays null.
		/// </summary>
		public LocalNotification(string identifier)
		{
			_identifier = identifier;
			Title = AppProfile.Instance.ProductName;
		}

		public LocalNotification(string identifier, string text)
		{
			_identifier = identifier;
			Title = AppProfile.Instance.ProductName;
			Text = text;
		}

		public LocalNotification(string identifier, string title, string text)
		{
			_identifier = identifier;
			Title = title;
			Text = text;
		}

		public string Identifier
		{
			get
			{
				return _identifier;
			}
		}

		public string Title { get; set; }
		public string Text { get; set; }
	}

	public abstract class LocalNotifications
	{
		private static LocalNotifications _instance;

		protected abstract bool SupportedImpl { get; }
		protected abstract bool HasPermissionsImpl { get; }
		protected abstract void RequestPermissionsImpl();

		protected abstract void ScheduleImpl(LocalNotification notification, DateTime date);

		protected abstract void CancelImpl(string identifier);
		protected abstract void CancelAllImpl();
		protected abstract int CountImpl { get; }

		protected LocalNotifications()
		{
		}

		private static LocalNotifications Instance
		{
			get
			{
				// The backend is created on first access and reused afterwards. AssertStarted runs
				// only here, before the platform check, so later calls skip it.
				if (_instance == null)
				{
					HiveFoundation.AssertStarted();

					if (UnityEngine.Application.platform == RuntimePlatform.Android)
						_instance = new LocalNotifications_Android();
					else
						_instance = new LocalNotifications_Dummy();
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

		public static bool HasPermissions
		{
			get
			{
				return Instance.HasPermissionsImpl;
			}
		}
		public static void RequestPermissions()
		{
			Instance.RequestPermissionsImpl();
		}

		public static void Schedule(LocalNotification notification, DateTime date)
		{
			// Both sides are compared in UTC, and ToUniversalTime treats a DateTime of Unspecified
			// kind as local. A date at or before now is dropped with a warning, and the backend is
			// never called.
			if (date.ToUniversalTime() <= DateTime.UtcNow)
			{
				Debug.LogWarning("Failed to schedule notification because specified date is less than or equal to DateTime.Now");
				return;
			}

			Instance.ScheduleImpl(notification, date);
		}
		public static void Schedule(string identifier, string text, DateTime date)
		{
			if (date.ToUniversalTime() <= DateTime.UtcNow)
			{
				Debug.LogWarning("Failed to schedule notification because specified date is less than or equal to DateTime.Now");
				return;
			}

			// Wraps the text in a LocalNotification whose title is the product name.
			Instance.ScheduleImpl(new LocalNotification(identifier, text), date);
		}
		public static void Cancel(string identifier)
		{
			Instance.CancelImpl(identifier);
		}
		public static void CancelAll()
		{
			Instance.CancelAllImpl();
		}

		public static int Count
		{
			get
			{
				return Instance.CountImpl;
			}
		}
	}

	class LocalNotifications_Android : LocalNotifications
	{
		private AndroidJavaClass _class = new AndroidJavaClass("org.hive.foundation.localnotifications.LocalNotifications");

		public LocalNotifications_Android()
		{
		}

		protected override bool SupportedImpl
		{
			get
			{
				return true;
			}
		}

		protected override bool HasPermissionsImpl
		{
			get
			{
				// Permissions are reported as granted without asking the Java side, and
				// RequestPermissionsImpl below does nothing.
				return true;
			}
		}

		protected override void RequestPermissionsImpl()
		{
			// Do nothing
		}

		protected override void ScheduleImpl(LocalNotification notification, DateTime date)
		{
			// The date's Unix timestamp is multiplied by 1000 as a long. It is passed to the Java
			// static method schedule together with the identifier, title and text.
			_class.CallStatic("schedule", notification.Identifier, notification.Title, notification.Text,
				date.ToUnixTimestamp() * 1000L);
		}

		protected override void CancelImpl(string identifier)
		{
			_class.CallStatic("cancel", identifier);
		}

		protected override void CancelAllImpl()
		{
			_class.CallStatic("cancelAll");
		}

		protected override int CountImpl
		{
			get
			{
				return _class.CallStatic<int>("count");
			}
		}
	}

	class LocalNotifications_Dummy : LocalNotifications
	{
		public LocalNotifications_Dummy()
		{
		}

		protected override bool SupportedImpl
		{
			get
			{
				return false;
			}
		}

		protected override bool HasPermissionsImpl
		{
			get
			{
				// The stub reports permissions as granted even though Supported is false.
				return true;
			}
		}

		protected override void RequestPermissionsImpl()
		{
			// Do nothing
		}

		protected override void ScheduleImpl(LocalNotification notification, DateTime date)
		{
			// Do nothing
		}

		protected override void CancelImpl(string identifier)
		{
			// Do nothing
		}

		protected override void CancelAllImpl()
		{
			// Do nothing
		}

		protected override int CountImpl
		{
			get
			{
				return 0;
			}
		}
	}
}
