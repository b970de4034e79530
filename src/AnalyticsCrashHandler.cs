using UnityEngine;

/// <summary>
/// Sends every exception the engine logs, with its stack trace, as an analytics error event.
/// </summary>
public class AnalyticsCrashHandler
{
    public AnalyticsCrashHandler()
    {
        Application.logMessageReceived += OnLogMessageReceived;
    }

    private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            AnalyticsManager.LogError($"{condition}\n{stackTrace}");
        }
    }
}
