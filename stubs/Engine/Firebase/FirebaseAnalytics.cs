// Stand-in for the Firebase Analytics SDK (Firebase.Analytics): keeps the user id, user properties and logged events, and prints each to the log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }

        public override string ToString() => Name + "=" + Value;
    }

    public static class FirebaseAnalytics
    {
        public class LoggedEvent
        {
            public string name;
            public Parameter[] parameters;
        }

        public const string ParameterLevel = "level";
        public const string ParameterValue = "value";

        public static string userId;
        public static readonly Dictionary<string, string> userProperties = new Dictionary<string, string>();
        public static readonly List<LoggedEvent> events = new List<LoggedEvent>();

        public static void SetUserId(string id)
        {
            userId = id;
            Console.Error.WriteLine("Firebase user id: " + id);
        }

        public static void SetUserProperty(string name, string property)
        {
            userProperties[name] = property;
            Console.Error.WriteLine("Firebase user property: " + name + "=" + property);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            events.Add(new LoggedEvent { name = name, parameters = parameters ?? new Parameter[0] });
            Console.Error.WriteLine("Firebase event: " + name + " " + string.Join(", ", (parameters ?? new Parameter[0]).Select(p => p.ToString())));
        }

        /// <summary>
        /// Firebase's FirebaseAnalytics has no Clear; here it just empties the user id, properties
        /// and events this stub records.
        /// </summary>
        public static void Clear()
        {
            userId = null;
            userProperties.Clear();
            events.Clear();
        }
    }
}
