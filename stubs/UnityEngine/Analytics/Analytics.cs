// Stand-in for the engine's analytics service: prints the custom events it is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>The game sends only a number that names no member, so none is listed.</summary>
    public enum AdvertisingNetwork
    {
    }

    public static class AnalyticsEvent
    {
        public static void Custom(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log($"[Analytics] {customEventName}: " + string.Join(", ", eventData.Select(p => $"{p.Key}={p.Value}")));
        }
    }

    public static class AnalyticsSessionInfo
    {
        public static string userId => SystemInfo.deviceUniqueIdentifier;
    }
}
