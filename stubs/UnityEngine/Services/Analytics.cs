// Stand-in for Unity Analytics (UnityEngine.Analytics): events are logged, nothing is sent, and the
// result is Ok as Unity gives for an accepted event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2, TooManyItems = 3, SizeLimitReached = 4, TooManyRequests = 5, InvalidData = 6, UnsupportedPlatform = 7 }

    public static partial class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return Send(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return Send(customEventName, eventData);
        }

        internal static AnalyticsResult Send(string name, IDictionary<string, object> data)
        {
            var fields = data == null ? "" : " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}";
            Debug.Log("Analytics event " + name + fields);
            return AnalyticsResult.Ok;
        }
    }

    public static partial class AnalyticsEvent
    {
        public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData = null)
        {
            return Analytics.Send(eventName, eventData);
        }
    }
}
