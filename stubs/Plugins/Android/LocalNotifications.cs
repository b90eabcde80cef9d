// Stand-in for the Java class org.hive.foundation.localnotifications.LocalNotifications of the Hive
// Android plug-in: scheduled notifications are kept in memory by identifier (a new one replaces the
// old); count gives those whose time has not yet come.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace org.hive.foundation.localnotifications
{
    [JavaClass("org.hive.foundation.localnotifications.LocalNotifications")]
    public static class LocalNotifications
    {
        private static readonly Dictionary<string, (string title, string text, long fireMillis)> Scheduled = new Dictionary<string, (string, string, long)>();

        static LocalNotifications()
        {
            PlayerLoop.Resetting += Scheduled.Clear;
        }

        public static void schedule(string identifier, string title, string text, long fireDateMillis)
        {
            Scheduled[identifier] = (title, text, fireDateMillis);
        }

        public static void cancel(string identifier)
        {
            Scheduled.Remove(identifier);
        }

        public static void cancelAll()
        {
            Scheduled.Clear();
        }

        public static int count()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return Scheduled.Values.Count(n => n.fireMillis > now);
        }
    }
}
