/*
 * Shows the fuel objective as a goal bar with a countdown and two ways to finish early. An ad
 * boost is raised as the OnAdBoostRequested event for a listener to handle, and a hard-currency
 * skip goes through the mission's confirmation dialog. Setup must supply the fuel state before
 * UpdateGoal, because the time text and the ad button read it. UpdateGoal refreshes the bar, the
 * texts and both buttons, and while enabled, hard-currency changes re-check the skip button.
 */
using System;
using System.Collections;
using Lormero.Formatters;
using UnityEngine;
using UnityEngine.UI;

public class FuelGoalUI : GoalUI
{
    [SerializeField]
    private Button adButton;
    [SerializeField]
    private Text adButtonText;
    [SerializeField]
    private Button hardCurrencyButton;
    [SerializeField]
    private Text hardCurrencyPrice;
    [SerializeField]
    private Text timeText;

    private FuelObjectiveState fuelState;
    private HardCurrencyConfirmationUI uiConfirmation;

    private Animator animator;
    private float animationTimeLeft;

    private float currentDurationLeft;
    /// <summary>
    /// Seconds of remaining time needed for an ad boost to be offered.
    /// </summary>
    private const float MinimumAdBoostTime = 30f;

    public event Action OnAdBoostRequested;

    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();

        adButton.onClick.AddListener(OnBoostButtonClick);
        hardCurrencyButton.onClick.AddListener(OnHardCurrencyClick);
    }

    public void Setup(FuelObjectiveState fuelObjectiveState)
    {
        fuelState = fuelObjectiveState;
    }

    public override void UpdateGoal(Lormero.Number current, Lormero.Number max)
    {
        base.UpdateGoal(current, max);

        // Remaining time is the gap between goal and progress. For example, max 300 and current
        // 120 give 180 seconds, which is enough for the ad button, while 20 seconds would disable
        // it.
        currentDurationLeft = max.ToSingle() - current.ToSingle();

        UpdateTime(currentDurationLeft);
        EvaluateHardCurrencyButtonInteractability();
        EvaluateAdBoostButtonInteractability();
    }

    private void OnEnable()
    {
        if (ApplicationSession.Instance != null)
        {
            ApplicationSession.Instance.User.HardCurrencyManager.OnChange += OnHardCurrencyChange;
            // Runs the check at once so the button state is right on enable; the value argument is
            // ignored.
            OnHardCurrencyChange(0);
        }
    }

    private void OnDisable()
    {
        if (ApplicationSession.Instance != null)
        {
            ApplicationSession.Instance.User.HardCurrencyManager.OnChange -= OnHardCurrencyChange;
        }
    }

    private void OnHardCurrencyChange(int value)
    {
        EvaluateHardCurrencyButtonInteractability();
    }

    private void EvaluateAdBoostButtonInteractability()
    {
        // The ad boost needs at least 30 seconds left, no running ad cooldown and a ready ad.
        if (currentDurationLeft >= MinimumAdBoostTime)
            adButton.interactable = fuelState.AdBoostCooldownSeconds <= 0 && AdManager.IsReady;
        else
            adButton.interactable = false;
    }

    private void EvaluateHardCurrencyButtonInteractability()
    {
        // Stays disabled until Setup has given a fuel state.
        hardCurrencyButton.interactable = fuelState != null && ApplicationSession.Instance.User.HardCurrencyManager.CanSpend(fuelState.StateSkipCost);
    }

    public void SetGoalComplete()
    {
        timeText.text = "MAX";
        UpdateFillBar(1f);
    }

    public void SetBoostActive(bool active)
    {
        adButton.gameObject.SetActive(active);
        hardCurrencyButton.gameObject.SetActive(active);
    }

    protected void UpdateTime(float timeLeft)
    {
        int adBoostLeft = fuelState.AdBoostCooldownSeconds;

        // Text precedence: a running ad cooldown is shown first, then the remaining time when it
        // is under 30 seconds, and otherwise the call to action.
        if (adBoostLeft > 0)
        {
            adButtonText.text = TimeFormatter.Format(adBoostLeft);
        }
        else if (timeLeft < MinimumAdBoostTime)
        {
            adButtonText.text = TimeFormatter.Format(timeLeft);
        }
        else
        {
            adButtonText.text = "Boost!";
        }

        hardCurrencyPrice.text = NumberFormats.ToSpacedThousandString(fuelState.StateSkipCost);
        timeText.text = TimeFormatter.Format(timeLeft);
    }

    private void ApplyAdBoostFill()
    {
        if (OnAdBoostRequested == null)
            return;

        OnAdBoostRequested();
    }

    private void ApplyHardCurrencyFill()
    {
        AnalyticsManager.HardCurrencySpent(HardCurrencySpentSource.Fuel, fuelState.StateSkipCost);
        fuelState.SkipUsingHardCurrency();
    }

    private void OnBoostButtonClick()
    {
        // Disabled at once so repeated taps cannot raise the event again; the next UpdateGoal
        // re-evaluates it.
        adButton.interactable = false;
        ApplyAdBoostFill();
    }

    private void OnHardCurrencyClick()
    {
        ApplicationSession.Instance.AudioManager.SoundEffectsManager.ShowPopup();

        // The skip is applied only if the player confirms; the dialog's close button spends
        // nothing.
        GameContext.Current.Mission.RocketUI.HardCurrencyConfirmationUI.ShowConfirmation("Fill your fuel tank?",
                                                                                         fuelState.StateSkipCost,
                                                                                         ApplyHardCurrencyFill);
    }

    public void AnimateBounce()
    {
        StartCoroutine(PlayBounceAnimation());
    }

    private IEnumerator PlayBounceAnimation()
    {
        animator.enabled = true;
        animator.CrossFadeInFixedTime("Bounce", 0.0f);
        // Waits one frame so the animator reports the Bounce clip it just switched to.
        yield return null;

        AnimatorClipInfo[] currentClipInfo = animator.GetCurrentAnimatorClipInfo(0);

        // With no clip info the routine stops and the animator is left enabled.
        if (currentClipInfo.Length == 0)
        {
            yield break;
        }

        AnimationClip currentClip = currentClipInfo[0].clip;
        yield return new WaitForSeconds(currentClip.length);
        yield return null;

        // The animator is turned off only if it has left the Bounce state, so a bounce restarted
        // during the wait keeps playing.
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Bounce"))
            animator.enabled = false;
    }
}
