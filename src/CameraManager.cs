/*
 * Collects the camera rig's components in Awake and resets them together, clearing drag input
 * before restoring the drag position and resetting the launch controller's camera.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    private Vector3 _initialPosition;

    public Camera Camera { get; private set; }
    public CameraDrag Drag { get; private set; }
    public LaunchController LaunchController { get; private set; }

    void Awake()
    {
        LaunchController = GetComponentInChildren<LaunchController>();
        Camera = GetComponentInChildren<Camera>(true);
        Drag = GetComponent<CameraDrag>();
    }

	public void ResetInitialPosition()
	{
		Drag.ResetInput();
        Drag.ResetPosition();
		LaunchController.ResetCamera();
	}
}
