/*
 * Moves this object vertically in world space to follow how far a RectTransform's content has
 * moved relative to its size, scaled by the vertical gap between two pivot transforms. Each Update
 * rebuilds the position from the spot captured in Awake, so movement never accumulates. The result
 * is then clamped to stay at or above groundOffset.
 */
using UnityEngine;

namespace Lormero.UI
{
    public class AdaptableContentRatioMover : MonoBehaviour
    {
        [SerializeField] private float groundOffset;

        public RectTransform AdjustableContent;
        public Transform UpperRightPivot;
        public Transform LowerLeftPivot;

        private Vector2 ratio;
        private Vector3 distance;
        private Vector3 newPos;

        public Camera Camera { get; private set; }

        private LaunchController launchController;

        private Vector3 initialPosition;

        private void Awake()
        {
            launchController = GetComponentInChildren<LaunchController>();
            initialPosition = transform.position;
            Camera = GetComponentInChildren<Camera>(true);
        }

        public void ResetInitialPosition() {
            transform.position = initialPosition;
            launchController.ResetCamera();
        }

        private void Update()
        {
            // Divides each component separately, so a zero sizeDelta gives NaN or Infinity, which
            // the check below drops.
            ratio = AdjustableContent.anchoredPosition / AdjustableContent.sizeDelta;
            distance = UpperRightPivot.position - LowerLeftPivot.position;

            newPos = Vector3.zero;
            // For example, anchoredPosition.y 200, sizeDelta.y 1000 and pivots 5 units apart give
            // a ratio of 0.2 and a newY of -1.
            float newY = -distance.y * ratio.y;
            if (!float.IsNaN(newY) && !float.IsInfinity(newY))
            {
                newPos.y = newY;
            }

            transform.position = initialPosition + newPos;


            if (transform.position.y < groundOffset)
                transform.position = new Vector3(transform.position.x, groundOffset, transform.position.z);
        }
    }
}
