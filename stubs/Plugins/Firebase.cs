// A plain stand-in for the Firebase SDK (Analytics and Messaging): it keeps and prints what it is given, so a run and the tests can see it.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// One event parameter; written as name=value (a string value in double quotes).
    /// </summary>
    public class Parameter
    {
        private readonly string name;
        private readonly string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = "\"" + parameterValue + "\"";
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return name + "=" + value;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string ParameterLevel = "level";
        public const string ParameterLocation = "location";

        /// <summary>
        /// Every logged event, oldest first, as "Name param=value param=\"text\" ...".
        /// </summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            StringBuilder entry = new StringBuilder(name);
            if (parameters != null)
            {
                foreach (Parameter parameter in parameters)
                {
                    entry.Append(' ').Append(parameter);
                }
            }
            Record(entry.ToString());
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        private static void Record(string entry)
        {
            LoggedEvents.Add(entry);
            Debug.Log("Firebase Analytics: " + entry);
        }
    }
}

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        /// <summary>
        /// The topics subscribed to now.
        /// </summary>
        public static readonly HashSet<string> SubscribedTopics = new HashSet<string>();

        public static Task SubscribeAsync(string topic)
        {
            SubscribedTopics.Add(topic);
            Debug.Log("Firebase Messaging: subscribed to '" + topic + "'");
            return Task.CompletedTask;
        }

        public static Task UnsubscribeAsync(string topic)
        {
            SubscribedTopics.Remove(topic);
            Debug.Log("Firebase Messaging: unsubscribed from '" + topic + "'");
            return Task.CompletedTask;
        }
    }
}
