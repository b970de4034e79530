/*
 * Tracks at most one active badge per target rect. It spawns badges from a Resources prefab and
 * mirrors each placement and removal into the session's notification state.
 */
using Lormero.Utils;
using System.Collections.Generic;
using UnityEngine;

public class NotificationBadgeManager : SingletonMonoBehaviour<NotificationBadgeManager> {
    private Dictionary<RectTransform, NotificationBadge> activeNotifications = new Dictionary<RectTransform, NotificationBadge>();

    public void PlaceBadge(RectTransform parentRect, NotificationSource source) {
        var badge = Instantiate(Resources.Load<NotificationBadge>("Prefabs/NotificationBadge"));
        // Dictionary.Add throws when the rect already has a badge, so a second placement on the
        // same rect fails before the new badge is positioned.
        activeNotifications.Add(parentRect, badge);
        badge.PlaceBadge(parentRect, source);
        ApplicationSession.Instance.SetNotification(source);
    }

    public void RemoveBadge(RectTransform parentRect, NotificationSource source) {
        NotificationBadge activeBadge;
        // Removes only the dictionary entry; the badge destroys its own object.
        if (activeNotifications.TryGetValue(parentRect, out activeBadge)) {
            activeNotifications.Remove(parentRect);
            ApplicationSession.Instance.RemoveNotification(source);
        }
    }
}
