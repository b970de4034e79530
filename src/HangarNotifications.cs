/*
 * Subscribes to the hangar-unlocked event at start, and responds to it by placing a badge on the
 * universe map button's rect.
 */
using UnityEngine;

public class HangarNotifications : MonoBehaviour {
    void Start() {
        GameContext.Current.GameManager.OnHangarUnlocked += HangarUnlockedNotification;
    }

    public void HangarUnlockedNotification() {
        var rect = FindObjectOfType<UniverseMapButtonUI>().GetComponent<RectTransform>();
        NotificationBadgeManager.Instance.PlaceBadge(rect, NotificationSource.HangarUnlocked);
    }
}
