/*
 * Sizes a RectTransform to span two world-space pivot transforms: each frame it projects both
 * through the game's main camera and sets sizeDelta to their screen-space difference.
 */
using UnityEngine;
using Lormero;

namespace Lormero.UI
{
    [RequireComponent(typeof(Rect))]
    public class AdaptableContentFitter : MonoBehaviour
    {
        private RectTransform rect;
        public Transform UpperRightPivot;
        public Transform LowerLeftPivot;
        private Camera mainCamera;

        [Tooltip("make it manual to avoid camera relative position calculation each frame")]
        [SerializeField]
        public bool Automatic = true;

        private void Awake()
        {
            rect = GetComponent<RectTransform>();
            mainCamera = GameContext.Current.CameraManager.Camera;
        }

        public void UpdatePivotPositions()
        {
            // Example: pivots projecting to (300,500) and (100,200) give a size of 200 by 300; the
            // Z of the Vector3 difference is dropped when it is assigned to the Vector2 sizeDelta.
            rect.sizeDelta = mainCamera.WorldToScreenPoint(UpperRightPivot.position) - mainCamera.WorldToScreenPoint(LowerLeftPivot.position);
        }

        private void Update()
        {
            UpdatePivotPositions();
        }
    }
}
