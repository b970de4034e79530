/*
 * Keeps a UI RectTransform at the screen point of a world-space pivot plus Offset, using the
 * camera from GameContext's camera manager. The world point is cached in Awake and SetPivot rather
 * than read each frame, so later pivot movement is not followed until one of them runs again.
 * OnEnable reruns Awake to refresh the camera and the cached point, and LateUpdate repositions
 * after other Update work. A null pivot destroys the element in SetPivot but only logs an error in
 * FollowPivot.
 */
using UnityEngine;

namespace Lormero.UI
{
    public class UI3DElement : MonoBehaviour
    {
        [SerializeField] Transform _pivot;
        RectTransform _rect;
        public Vector3 Offset;
    
        public Camera Camera { get { return camera; } set { camera = value; } }
        Camera camera;
    
        Vector3 pivotPosition;
    
    
        void Awake()
        {
            _rect = GetComponent<RectTransform>();
            Camera = GameContext.Current.CameraManager.Camera;
            if (_pivot != null)
            {
                pivotPosition = _pivot.position + Offset;
            }
        }
    
        private void OnEnable()
        {
            Awake();
        }

        void Start()
        {
            FollowPivot();
        }
    
        void LateUpdate()
        {
            FollowPivot();
        }
    
        private void FollowPivot()
        {
            if (_pivot == null)
            {
                Debug.LogError(name + " has no pivot!", gameObject);
                // not causing errors everywhere if pivot is null
                return;
            }
    
            if (camera != null)
            {
                // WorldToScreenPoint returns pixel coordinates, and they are assigned directly as
                // the rect's position.
                _rect.position = camera.WorldToScreenPoint(pivotPosition);
            }
        }
    
        public void RemovePivot()
        {
            _pivot = null;
            Destroy(gameObject);
        }
    
        public void SetPivot(Transform pivot)
        {
            if (pivot == null)
            {
                Debug.LogWarning(name + " has no pivot, destroying ", gameObject);
                // not causing errors everywhere if pivot is null
                Destroy(gameObject);
                return;
            }
    
            _pivot = pivot;
            pivotPosition = _pivot.position + Offset;
        }
    }
}
