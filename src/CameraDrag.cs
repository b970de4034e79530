/*
 * Scrolls this object vertically with one-finger touch drags, lets it glide to a stop after
 * release, and eases it back toward a band set by two pivot transforms. Each frame, Update reads
 * touch 0 and turns finger movement into a speed scaled by the canvas reference resolution and the
 * camera depth. It moves the transform while dragging, decelerates after release, and finally
 * clamps y. Start relies on Awake having found a child Camera, and on the game context's rocket UI
 * existing. A drag starts only when the touch does not land on a UI-layer graphic, and ResetInput
 * clears all drag state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CameraDrag : MonoBehaviour
{
    public Transform UpperRightPivot;
    public Transform LowerLeftPivot;

    [SerializeField]
    private float _upperSafeHeight = 0f;
    [SerializeField]
    private float _lowerSafeHeight = 0f;

    [SerializeField]
    private float _decelerateSpeed = 0.5f;
    [SerializeField]
    private float _dragSpeed = 0.5f;

    /// <summary>
    /// Ratio of canvas reference resolution to screen pixels on each axis, so drag speed is
    /// measured in reference-canvas units on any device; for example, a reference height of 1920 on
    /// a 960-pixel-tall screen gives 2.
    /// </summary>
    private Vector2 _referenceResolutionRate;
    private Vector2 _lastPosition;
    private Vector2 _deltaPosition;
    private Vector3 initialPosition;

    private EventSystem eventSystem;
    private GraphicRaycaster raycaster;
    private readonly List<RaycastResult> resultBuffer = new List<RaycastResult>();
    private int blockingLayer;

    private bool _dragBegin;
    private bool _isDragging;
    private bool _dragEnd;
    private float _dTime;
    private float _decelerate;

    private float _camZ;

    public bool EnableDrag
    {
        get => _enable;
        set => _enable = value;
    }

	private bool _enable = true;

    public Camera Camera
    {
        get;
        private set;
    }

    void Awake()
    {
        Camera = GetComponentInChildren<Camera>();
        initialPosition = transform.position;
        eventSystem = EventSystem.current;
        blockingLayer = LayerMask.NameToLayer("UI");
    }

    void Start()
    {
        // The absolute camera z divided by 1000 becomes a speed factor, so a camera at z = -500
        // gives 0.5 and a farther camera scrolls faster for the same finger motion.
        _camZ = Camera.transform.position.z;

        _camZ = Mathf.Abs(_camZ) / 1000;

        _referenceResolutionRate.x = GameContext.Current.Mission.RocketUI.CanvasScalerUI.referenceResolution.x / Screen.width ;
        _referenceResolutionRate.y = GameContext.Current.Mission.RocketUI.CanvasScalerUI.referenceResolution.y / Screen.height ;
	}

    void Update()
    {
        if (!_enable)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            // A new touch starts a drag only if it is not over a UI-layer element; ResetInput
            // first cancels any glide still running.
            if (touch.phase == TouchPhase.Began && !IsOverBlockingUI())
            {
                ResetInput();
                _dragBegin = true;
                _lastPosition = touch.position;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                // Moves from a touch that began over UI are ignored; this early return also skips
                // the final clamp for this frame.
                if (!_isDragging && !_dragBegin)
                {
                    return;
                }

                _isDragging = true;
                _dragEnd = false;
                _dragBegin = false;

                // Converts the finger delta into pixels per second, then scales it; for example,
                // 10 pixels in a 0.02 s frame is 500, and times rate 2 and _camZ 0.5 this stays
                // 500.
                _deltaPosition = (touch.position - _lastPosition) / Time.deltaTime * _referenceResolutionRate * _camZ;
            }
            else if (touch.phase == TouchPhase.Stationary && _isDragging)
            {
                // A finger held still has no speed, so the camera stops under it.
                _deltaPosition = Vector2.zero;
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                _dragBegin = false;
                _isDragging = false;
                _dragEnd = true;
            }

            // Recorded for every phase, so the next Moved delta is measured from this frame's
            // position.
            _lastPosition = touch.position;
        }

        if (_isDragging)
        {

            //for clamp with factor
            if (transform.position.y < LowerLeftPivot.position.y - _lowerSafeHeight)
            {
                // Below the lower limit, movement is divided by twenty times the distance to the
                // lower pivot, so pulling further out gets steadily harder.
                transform.Translate(0, -_deltaPosition.y *(_dragSpeed/((transform.position - LowerLeftPivot.position).magnitude*20)) * Time.deltaTime, 0);
            }
            else if (transform.position.y > UpperRightPivot.position.y + _upperSafeHeight)
            {
                // Above the upper limit, the damping divides by the distance alone, without the
                // factor of 20 used at the bottom.
                transform.Translate(0, -_deltaPosition.y * (_dragSpeed / (transform.position - UpperRightPivot.position).magnitude) * Time.deltaTime, 0);
            }
            else
            {
                transform.Translate(0, -_deltaPosition.y * _dragSpeed * Time.deltaTime, 0);
            }
        }

        if (_dragEnd)
        {
            // _dTime grows at _decelerateSpeed per second; with the default 0.5, the glide speed
            // lerps from _dragSpeed to zero in two seconds.
            _dTime += Time.deltaTime * _decelerateSpeed;
            _decelerate = Mathf.Lerp(_dragSpeed, 0, _dTime);

            // While gliding outside the pivots, y is pulled toward the nearer pivot, and the pull
            // grows each frame as _dTime rises.
            if (transform.position.y > UpperRightPivot.position.y)
            {
                transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, UpperRightPivot.position.y, _dTime), transform.position.z);
            }
            else if (transform.position.y < LowerLeftPivot.position.y)
            {
                transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, LowerLeftPivot.position.y, _dTime), transform.position.z);
            }

            transform.Translate(0, -_deltaPosition.y * _decelerate * Time.deltaTime, 0);

            // The glide ends only once the lerp has reached zero.
            if (Mathf.Approximately(_decelerate, 0))
            {
                _dragEnd = false;
            }
        }

        // The final clamp keeps world y between the pivots widened by their safe heights, whatever
        // the translations above did.
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, LowerLeftPivot.position.y - _lowerSafeHeight, UpperRightPivot.position.y + _upperSafeHeight), transform.position.z);
    }

    private bool IsOverBlockingUI()
    {
        // Raycasts touch 0 against the rocket UI's GraphicRaycaster, which is looked up on first
        // use and then kept. The result buffer is cleared and reused, and any hit on the "UI"
        // layer counts as blocking.
        PointerEventData pedata = new PointerEventData(eventSystem);
        pedata.position = Input.GetTouch(0).position;

        resultBuffer.Clear();

        if (raycaster == null)
        {
            raycaster = GameContext.Current.Mission.RocketUI.GetComponent<GraphicRaycaster>();
        }

        raycaster.Raycast(pedata, resultBuffer);
        for (int i = 0, count = resultBuffer.Count; i < count; i++)
        {
            if (resultBuffer[i].gameObject.layer == blockingLayer)
            {
                return true;
            }
        }

        return false;
    }

	public void ResetInput()
	{
		_dragEnd = false;
		_dragBegin = false;
		_isDragging = false;
		// The glide speed restarts at full drag speed.
		_decelerate = _dragSpeed;
		_deltaPosition = Vector2.zero;
		_dTime = 0;
	}

    public void ResetPosition()
    {
        // Restores only the position recorded in Awake; drag state is untouched, so callers pair
        // this with ResetInput.
        transform.position = initialPosition;
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Gaining or losing focus, or a pause change, drops the drag so a touch that ended
        // meanwhile cannot keep scrolling.
        ResetInput();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        ResetInput();
    }
}
