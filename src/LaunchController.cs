/*
 * Drives the camera through a rocket launch in two stages. First, EnableFollow eases the platform,
 * the camera position and the field of view toward their launch values. Then it parents the camera
 * to the rocket and eases the camera's local z, raising an event after each stage. The shake is
 * also scheduled on this behaviour, so DisableFollow cancels both the move and any pending shake
 * before restoring the cached starting state.
 */
using System;
using System.Collections;
using UnityEngine;

public class LaunchController : MonoBehaviour {
    public event Action OnReadyToLaunch;
    public event Action OnCameraPositioningFinished;

    Camera camera;
    Transform camParent;

    Rocket rocket;
    Transform platform;

    Vector3 initPos;
    Quaternion initRot;
    float initFov;

    private CameraShake camShake;

    [SerializeField] private float _timeToTransition;
    [SerializeField] private float _platformXLaunchPos;
    [SerializeField] private Vector3 _cameraLaunchPos;
    [SerializeField] private float _cameraZFinalPos;
    [SerializeField] private float _finalFov;
    [SerializeField] private float _shakeAfter;

    [SerializeField] private Vector3 _camPosInSuperWideScreen;

    void Awake() {
        camera = GetComponent<Camera>();
        camShake = GetComponent<CameraShake>();
        // Screens more than 1.8 times as tall as they are wide start from a separate position.
        // Because caching happens afterwards, that position also becomes the reset position.
        if ((float)Screen.height / (float)Screen.width > 1.8f) {
            camera.transform.position = _camPosInSuperWideScreen;
        }
        CacheValues();
    }

    void CacheValues() {
        camParent = transform.parent;
        initRot = transform.rotation;
        initPos = transform.position;
        initFov = camera.fieldOfView;
    }

    public void EnableFollow(Rocket rocket, Transform platform) {
        this.rocket = rocket;
        this.platform = platform;

        this.DelayCall(new WaitForSeconds(_shakeAfter), ShakeCamera);
        StartCoroutine(AdjustCamera());
    }

    private void ShakeCamera() {
        camShake.ShakeCamera();
    }

    public void DisableFollow() {
        // The move and the shake that EnableFollow's DelayCall still waits to start both run on
        // this behaviour.
        StopAllCoroutines();
        camShake.StopShake();

        ResetCamera();
    }

    public void ResetCamera() {
        transform.parent = camParent;
        transform.position = initPos;
        transform.rotation = initRot;
        camera.fieldOfView = initFov;
    }

    IEnumerator AdjustCamera() {
        float delta = 0;

        // These locals shadow the cached fields, so ResetCamera still returns to the values
        // captured in Awake.
        float initFov = camera.fieldOfView;
        Vector3 initPos = transform.position;

        Vector3 initPlatPos = platform.position;

        while (delta < 1) {
            // SmoothStep eases in and out. Since delta advances by frame time divided by
            // _timeToTransition, the platform, position and field-of-view moves all finish
            // together.
            var nextPlatformPosX = Mathf.SmoothStep(initPlatPos.x, _platformXLaunchPos, delta);
            platform.position = new Vector3(nextPlatformPosX, platform.position.y, platform.position.z);

            var nextPosX = Mathf.SmoothStep(initPos.x, _cameraLaunchPos.x, delta);
            var nextPosY = Mathf.SmoothStep(initPos.y, _cameraLaunchPos.y, delta);
            var nextPosZ = Mathf.SmoothStep(initPos.z, _cameraLaunchPos.z, delta);
            transform.position = new Vector3(nextPosX, nextPosY, nextPosZ);

            camera.fieldOfView = Mathf.SmoothStep(initFov, _finalFov, delta);
            delta += Time.deltaTime / _timeToTransition;
            yield return null;
        }

        if (OnReadyToLaunch != null) {
            OnReadyToLaunch();
        }

        //make camera child of rocket, executes second step of movement
        transform.parent = rocket.transform;
        // Parenting keeps the camera's world position, so this reads the camera's offset from the
        // rocket as the starting point of the second stage.
        initPos = transform.localPosition;
        delta = 0;
        // Example: a 2-second first stage gives a 6-second second stage.
        var secondStepTime = _timeToTransition * 3;

        while (delta < 1) {
            // Only local z moves; x and y stay fixed relative to the rocket.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, Mathf.SmoothStep(initPos.z, _cameraZFinalPos, delta));
            delta += Time.deltaTime / secondStepTime;
            yield return null;
        }

        if (OnCameraPositioningFinished != null) {
            OnCameraPositioningFinished();
        }
    }
}
