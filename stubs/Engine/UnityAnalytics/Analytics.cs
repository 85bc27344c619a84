// Stand-in for Unity Analytics (UnityEngine.Analytics): keeps the user id and custom events, rejects an event of more than 10 parameters as the service does, and prints each to the log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Unity's AnalyticsResult also has other results, such as NotInitialized and SizeLimitReached;
    /// this stub returns only these two.
    /// </summary>
    public enum AnalyticsResult { Ok, TooManyItems }

    public static class Analytics
    {
        public class CustomEventData
        {
            public Dictionary<string, object> parameters;
        }

        public const int MaxParameters = 10;

        public static string userId;
        public static readonly List<CustomEventData> events = new List<CustomEventData>();

        public static AnalyticsResult SetUserId(string id)
        {
            userId = id;
            Console.Error.WriteLine("Unity Analytics user id: " + id);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (eventData != null && eventData.Count > MaxParameters)
            {
                Console.Error.WriteLine("Unity Analytics rejected " + customEventName + ": " + eventData.Count + " parameters");
                return AnalyticsResult.TooManyItems;
            }
            var copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            events.Add(new CustomEventData { parameters = copy });
            Console.Error.WriteLine("Unity Analytics event: " + customEventName + " " + string.Join(", ", copy.Select(kv => kv.Key + "=" + kv.Value)));
            return AnalyticsResult.Ok;
        }

        public static void Clear()
        {
            userId = null;
            events.Clear();
        }
    }
}
