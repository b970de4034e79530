/*
 * A badge that attaches to a target rect's top-right corner. When the first button under that rect
 * is clicked, the badge removes itself from the manager and destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationBadge : MonoBehaviour {
    RectTransform rect, parentRect;
    NotificationSource source;

    void Awake() {
        rect = GetComponent<RectTransform>();
    }

    public void RemoveBadge() {
        NotificationBadgeManager.Instance.RemoveBadge(parentRect, source);
        RemoveListener();
        Destroy(gameObject);
    }

    public void PlaceBadge(RectTransform parentRect, NotificationSource source) {
        this.parentRect = parentRect;
        this.source = source;

        Vector3[] arrayOfCorners = new Vector3[4];
        parentRect.GetLocalCorners(arrayOfCorners);
        // GetLocalCorners fills the corners in the order bottom-left, top-left, top-right,
        // bottom-right. Index 2 is therefore the top-right corner in the parent's local space,
        // which matches the localPosition set after parenting.
        var position = arrayOfCorners[2];

        transform.SetParent(parentRect); 
        rect.localPosition = position;
        SetListener();
        gameObject.SetActive(true);
    }

    void SetListener() {
        parentRect.GetComponentInChildren<Button>().onClick.AddListener(RemoveBadge);
    }

    void RemoveListener() {
        parentRect.GetComponentInChildren<Button>().onClick.RemoveListener(RemoveBadge);
    }
}
