// Stand-in for Firebase Analytics: prints the events and settings it is given.
using System;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        private readonly string name;
        private readonly string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public override string ToString()
        {
            return name + "=" + value;
        }
    }

    /// <summary>
    /// Every call here only writes a log line, unlike Firebase Analytics, which records and uploads
    /// events and applies these settings.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log($"[Firebase] collection enabled: {enabled}");
        }

        public static void SetMinimumSessionDuration(TimeSpan timeSpan)
        {
            Debug.Log($"[Firebase] minimum session: {timeSpan}");
        }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan)
        {
            Debug.Log($"[Firebase] session timeout: {timeSpan}");
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log($"[Firebase] {name}: {string.Join<Parameter>(", ", parameters)}");
        }
    }
}
