/*
 * A tappable drop that, after a successful roll, appears at a character's position and bounces to
 * a nearby spot. Unless it is tapped, it vanishes once its lifetime ends. A tap pays out either
 * fuel-timer seconds or a share of the current load, then lifts the prize text while the item
 * visuals hide. Two flags gate reuse: the hide clears _inUse and the text clears _givingPrize, and
 * CanUse needs both to be false.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropItem : MonoBehaviour, IPointerDownHandler {
    [Header("PRIZE")]
    [Tooltip("Prize random multiplier of current load. 0 to no prize, 1 to total payload")]
    [SerializeField] private Vector2 _maxPrizeMultiplier;
    [Tooltip("Time")]
    [SerializeField] private Vector2 _fuelTimerBonusSeconds;

    [Header("ITEM BEHAVIOR")]
    [Tooltip("Drop chance probability between 0 and 100.")]
    [Range(0, 100)]
    [SerializeField] private float _probability;
    [Tooltip("chance probability on first trip")]
    [Range(0, 100)]
    [SerializeField] private float _firstProbability;
    [Tooltip("Lifetime before die")]
    [SerializeField] private float _lifetime;
    [Tooltip("Drop animation total time")]
    [SerializeField] private float _pongTime;
    [Tooltip("Randomize the X position")]
    [SerializeField] private Vector2 _xOffsetRand;
    [Tooltip("Z Offset for the final item position")]
    [Range(-1, 1)]
    [SerializeField] private float _zOffset;
    [Tooltip("Bounce curve in Y position")]
    [SerializeField] private AnimationCurve _yBounce;

    [Header("ITEM FEEDBACK")]
    [SerializeField] private GameObject[] _resourcesItem;
    [SerializeField] private GameObject[] _fuelItem;
    [SerializeField] private GameObject _background;

    [SerializeField] private ParticleSystem _softParticle;
    [SerializeField] private ParticleSystem _timeParticle;

    [Header("TEXT")]
    [SerializeField] private TextMeshPro _prizeNumber;
    [Tooltip("Text Up movement time")]
    [SerializeField] private float _textUpTime;

    Collider _collider;
    Lormero.Number _thePrize;

    bool _inUse;
    bool _givingPrize;

    public bool CanUse(int trip) {
        // No drop appears while the mission is in the rocket launch state.
        if (GameContext.Current.Mission.CurrentState.State == ObjectiveStateEnum.RocketLaunchObjectiveState) {
            return false;
        }
        float actualProbability = _probability;

        // Example: with _probability 20 and _firstProbability 80, trip 1 rolls against 80, trip 2
        // against 50, and any other trip against 20.
        switch (trip) {
            case 1:
                actualProbability = _firstProbability;
                break;
            case 2:
                actualProbability = (_probability + _firstProbability) / 2;
                break;
        }

        if (Random.Range(0f, 100f) <= actualProbability) {

            // Even a winning roll returns false while an earlier drop is still showing or its
            // prize text is still rising.
            if (!_inUse && !_givingPrize) {
                return true;
            }

        }

        return false;
    }

    void Awake() {
        _collider = GetComponent<Collider>();

        // The drop starts hidden. HideObject(false) runs the unscaled hide, which after one frame
        // clears _inUse and deactivates every item variant.
        _prizeNumber.text = string.Empty;
        _prizeNumber.gameObject.SetActive(false);

        HideObject(false);
    }

    public void CreateItem(Vector3 charPos, Lormero.Number currentLoad, int trip) {
        if (!CanUse(trip)) {
            return;
        }

        // Stops any hide or text coroutine left over from an earlier drop, so it cannot later
        // deactivate this one.
        StopAllCoroutines();

        _inUse = true;
        _givingPrize = false;

        _thePrize = currentLoad;

        transform.position = charPos;

        int rand;

        // This is an ordered enum comparison: the fuel stage and every later stage show a random
        // fuel variant, and earlier stages show a resource variant. Only the chosen variant is
        // activated.
        if (GameContext.Current.Mission.CurrentState.State >= ObjectiveStateEnum.FuelObjectiveState) {
            rand = Random.Range(0, _fuelItem.Length);

            _fuelItem[rand].SetActive(true);
            _fuelItem[rand].transform.position = charPos;
        } else {
            rand = Random.Range(0, _resourcesItem.Length);

            _resourcesItem[rand].SetActive(true);
            _resourcesItem[rand].transform.position = charPos;

        }


        transform.localScale = new Vector3(1, 1, 1);
        _collider.enabled = true;
        _background.SetActive(true);

        StartCoroutine(MoveToPosition());
    }

    IEnumerator MoveToPosition() {
        Vector3 currentPos = transform.position;
        // The target is 0.5 units higher, shifted in x by a random amount from the _xOffsetRand
        // range and in z by _zOffset.
        Vector3 finalPos = new Vector3(transform.position.x + Random.Range(_xOffsetRand.x, _xOffsetRand.y),
                                       transform.position.y + 0.5f,
                                       transform.position.z + _zOffset);

        float t = 0.0f;

        while (t < 1.0f) {
            t += Time.deltaTime / _pongTime;

            // Lerp clamps t, so an overshoot past 1 on the last frame lands exactly on finalPos.
            // Because the position is reset on every frame, the curve's Translate acts as a
            // per-frame offset and does not build up.
            transform.position = Vector3.Lerp(currentPos, finalPos, t);
            transform.Translate(Vector3.up * _yBounce.Evaluate(t));

            yield return null;
        }
        yield return new WaitForSeconds(_lifetime);

        HideObject(true);
    }

    void HideObject(bool scale) {
        _collider.enabled = false;
        _background.SetActive(false);
        StartCoroutine(ScaleAndHide(scale));
    }

    IEnumerator ScaleAndHide(bool scale) {
        if (scale) {
            Vector3 currentScale = transform.localScale;
            float t = 0.0f;

            while (t < 1.0f) {
                t += Time.deltaTime / 0.2f;

                transform.localScale = Vector3.Lerp(currentScale, Vector3.zero, t);

                yield return null;
            }
        }
        // Waits one extra frame before marking the drop free and switching off every fuel and
        // resource variant.
        yield return null;
        _inUse = false;

        foreach (GameObject go in _fuelItem) {
            go.SetActive(false);
        }

        foreach (GameObject go in _resourcesItem) {
            go.SetActive(false);
        }

    }

    IEnumerator MoveText() {
        _prizeNumber.gameObject.SetActive(true);

        Vector3 currentPos = transform.position;
        Vector3 finalPos = new Vector3(transform.position.x,
                                       transform.position.y + 2.0f,
                                       transform.position.z);

        float t = 0.0f;

        while (t < 1.0f) {
            t += Time.deltaTime / _textUpTime;

            transform.position = Vector3.Lerp(currentPos, finalPos, t);

            yield return null;
        }
        _prizeNumber.text = string.Empty;
        _prizeNumber.gameObject.SetActive(false);
        // _givingPrize is cleared only here, so CanUse keeps refusing new drops until the text has
        // finished rising.
        _inUse = false;
        _givingPrize = false;
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
        // Returns only when the drop is free but its prize text is still rising. Any other tap
        // pays out.
        if (!_inUse && _givingPrize) {
            return;
        }

        GivePrize();
    }

    private void GivePrize() {
        // Stops the drop's move and its timed hide, which would fight the rising prize text and
        // later shrink it.
        StopAllCoroutines();
        _givingPrize = true;
        float multiplier = GameContext.Current.GameInfo.AdBoost.Multiplier;
        string multiplierText = GameContext.Current.GameInfo.AdBoost.IsActive ? $" ({multiplier}x)" : string.Empty;

        if (GameContext.Current.Mission.CurrentState.State == ObjectiveStateEnum.FuelObjectiveState) {
            // Example: a bonus range of 5 to 10 that rolls 7.4, with multiplier 2, gives 14.8
            // seconds, shown as "-15s". This branch needs the state to equal the fuel state
            // exactly, so later states take the resource branch.
            float prize = Random.Range(_fuelTimerBonusSeconds.x, _fuelTimerBonusSeconds.y) * GameContext.Current.GameInfo.AdBoost.Multiplier;
            GameContext.Current.Mission.CurrentState.UpdateProgress((Lormero.Number)prize);
            _prizeNumber.text = "-" + Mathf.RoundToInt(prize) + "s" + multiplierText;
            _timeParticle.Play();
            ApplicationSession.Instance.AudioManager.SoundEffectsManager.TimeCollect();
            GameContext.Current.Mission.RocketUI.FuelGoalUI.AnimateBounce();
        } else {
            // The displayed amount is scaled by the multiplier, while Earn receives the unscaled
            // prize.
            Lormero.Number prize = _thePrize * Random.Range(_maxPrizeMultiplier.x, _maxPrizeMultiplier.y);
            _prizeNumber.text = (prize * multiplier).ToNiceString(true) + multiplierText;
            GameContext.Current.GameInfo.MoneyManager.Earn(prize);
            _softParticle.Play();
            ApplicationSession.Instance.AudioManager.SoundEffectsManager.ResourceCollect();
        }

        StartCoroutine(MoveText());
        // Runs the unscaled hide: the visuals go off after one frame while MoveText keeps the text
        // rising.
        HideObject(false);
    }
}
