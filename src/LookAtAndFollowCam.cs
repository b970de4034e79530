/*
 * Keeps this object turned toward the main camera and, when following is enabled, trailing it at
 * the offset captured in Awake. Each frame the target is the camera position plus that offset,
 * with any frozen axis keeping its current value. The object then moves a fraction of the
 * remaining gap.
 */
using UnityEngine;

public class LookAtAndFollowCam : MonoBehaviour
{
    [SerializeField]
    private bool _lookAt = true;

    [SerializeField]
    private bool _followPosition = false;

    [SerializeField]
    private bool _freezeX = false;
    [SerializeField]
    private bool _freezeY = false;
    [SerializeField]
    private bool _freezeZ = false;

    [SerializeField]
    private float _followSharpness = 5f;
    private Camera cam;
    private Vector3 _followOffset;
    private Vector3 _targetPosition;

    private void Awake()
    {
        cam = Camera.main;

        // The offset is a fixed world-space vector, so it does not rotate with the camera.
        _followOffset = transform.position - cam.transform.position;
    }

    private void Update()
    {
        if (_followPosition)
        {
            _targetPosition = cam.transform.position + _followOffset;

            if (_freezeX)
            {
                _targetPosition.x = transform.position.x;
            }

            if (_freezeY)
            {
                _targetPosition.y = transform.position.y;
            }

            if (_freezeZ)
            {
                _targetPosition.z = transform.position.z;
            }

            // Closes sharpness × deltaTime of the gap each frame; with 5 at 60 fps that is about
            // 8%, giving a smooth, frame-rate-scaled approach.
            transform.position += (_targetPosition - transform.position) * _followSharpness * Time.deltaTime;
        }

        if (_lookAt)
        {
            transform.LookAt(cam.transform);
        }
    }
}
