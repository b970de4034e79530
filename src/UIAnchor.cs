/*
 * Each LateUpdate, moves this RectTransform over a target RectTransform, shifted by Offset, even
 * when the two have different parents. Nothing happens while the target is null.
 */
using UnityEngine;

    public class UIAnchor : MonoBehaviour
    {
        public RectTransform TargetTransform;
        public Vector2 Offset;

        private RectTransform rect;

        private void Awake()
        {
            rect = GetComponent<RectTransform>();
        }

        private void LateUpdate()
        {
            if (TargetTransform == null) return;
            rect.anchoredPosition = SwitchToRectTransform(TargetTransform, rect) + Offset;
        }

        private Vector2 SwitchToRectTransform(RectTransform from, RectTransform to)
        {
            Vector2 fromPivotOffset = new Vector2(from.rect.width * from.pivot.x + from.rect.xMin,
                from.rect.height * from.pivot.y + from.rect.yMin);

            // With a null camera, these conversions map world and screen space the way a
            // screen-space overlay canvas does.
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(null, from.position);
            screenPoint.x += fromPivotOffset.x;
            screenPoint.y += fromPivotOffset.y;
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenPoint, null, out localPoint);

            Vector2 toPivotOffset = new Vector2(to.rect.width * to.pivot.x + to.rect.xMin, to.rect.height * to.pivot.y + to.rect.yMin);
            // localPoint is relative to this rect's own pivot, so adding the current
            // anchoredPosition turns it into the new anchoredPosition.
            return to.anchoredPosition + localPoint - toPivotOffset;
        }
    }
