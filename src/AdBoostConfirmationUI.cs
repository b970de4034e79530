/*
 * Shows a popup previewing the income ad boost: how much boost time is left and how much one
 * watched ad would add, both as shares of the maximum boost time. On enable it picks a random
 * sprite, redraws the bars and starts a coroutine that redraws them and polls the ad button about
 * once a second until the popup is disabled. Confirm asks the shared IncomeAdBoost to play an ad,
 * and its callback redraws the preview on success. Awake links the child ad button's click to
 * Confirm and sets that button's status labels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Lormero.Formatters;
using System.Collections.Generic;

public class AdBoostConfirmationUI : ConfirmationUI
{
    [SerializeField]
    private Image currentImage;

    [SerializeField]
    private List<Sprite> images;

    [SerializeField]
    private Text boostTimeLeft;

    [SerializeField]
    private Text explanation;

    [SerializeField]
    private string _firstText;

    [SerializeField]
    private string _additionalText;

    [SerializeField]
    private string _addTimeText;

    private AdButtonUI watchMoreButton;

    private Text watchMoreButtonText;

    private SegmentedFillBarUI adBoostRemaining;

    private Coroutine fillBarUpdater;

    void Awake()
    {
        adBoostRemaining = GetComponentInChildren<SegmentedFillBarUI>();
        watchMoreButton = GetComponentInChildren<AdButtonUI>();
        watchMoreButtonText = watchMoreButton.GetComponentInChildren<Text>();
        watchMoreButton.GetComponent<Button>().onClick.AddListener(Confirm);

        watchMoreButton.NotReachableText = "No Internet Connection!";
        watchMoreButton.ReadyText = "Watch More!";
        watchMoreButton.NoFillText = "Try Again Later...";
    }

    void OnEnable()
    {
        // The integer Random.Range excludes its upper bound, so the index is 0 to Count - 1, and
        // an empty list throws here.
        currentImage.sprite = images[Random.Range(0, images.Count)];

        UpdatePreviewFillBar();
        // The handle is kept so OnDisable can stop the coroutine, whose loop also ends by itself
        // once isActiveAndEnabled turns false.
        fillBarUpdater = StartCoroutine(FillBarUpdate());
    }

    void OnDisable()
    {
        if (fillBarUpdater != null)
        {
            StopCoroutine(fillBarUpdater);
        }
    }

    public override void Cancel()
    {
        Close();
    }

    public override void Confirm()
    {
        GameContext.Current.GameInfo.AdBoost.TriggerAdMultiplier(HandleAdMultiplier);
    }

    private IEnumerator FillBarUpdate()
    {
        WaitForSeconds waitOneSecond = new WaitForSeconds(1);
        while (isActiveAndEnabled)
        {
            yield return waitOneSecond;

            UpdatePreviewFillBar();
            watchMoreButton.UpdateAdStatus();
        }
    }

    private void UpdatePreviewFillBar()
    {
        IncomeAdBoost boost = GameContext.Current.GameInfo.AdBoost;
        System.TimeSpan timeRemaining = boost.BoostEndTimeUtc - System.DateTime.UtcNow;
        // A boost that has already ended gives a negative span, so it is raised to zero and the
        // bar never goes below empty.
        timeRemaining = timeRemaining < System.TimeSpan.Zero ? System.TimeSpan.Zero : timeRemaining;
        System.TimeSpan timeRemainingAfterClick = timeRemaining + boost.adMultiplierDuration;
        double maxTime = boost.MaxBoostTime.Ticks;
        // Both ratios are tick counts divided by MaxBoostTime. For example, 1 h left of a 4 h
        // maximum with a 2 h ad duration gives 0.25 for the bar and 0.75 for the preview.
        adBoostRemaining.UpdateFillBar((float)(timeRemaining.Ticks / maxTime));
        adBoostRemaining.UpdatePreviewFillBar((float)(timeRemainingAfterClick.Ticks / maxTime));

        boostTimeLeft.text = TimeFormatter.Format(timeRemaining);
        // When the headroom up to the maximum is shorter than one ad's duration, the text shows
        // only that headroom, which is the time an ad can still add.
        if ((boost.MaxBoostTime - timeRemaining).Ticks < boost.adMultiplierDuration.Ticks)
        {
            explanation.text = _additionalText + " " + TimeFormatter.Format(boost.MaxBoostTime - timeRemaining);
        }
        else
        {
            explanation.text = _firstText + " " + _addTimeText + "!";
        }
    }

    private void HandleAdMultiplier(bool success)
    {
        if (success)
        {
            UpdatePreviewFillBar();
        }
    }
}
