/*
 * Shows a popup for filling the fuel bar, either by watching an ad or by spending hard currency.
 * The owner pushes the values in through UpdateTime and calls FillBarUpdate and UpdateAdButton to
 * refresh, and the popup only redraws from the fields it holds. Cancel raises OnAdFill and Confirm
 * raises OnHardCurrencyFill, each before closing. A close by Escape raises neither.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FuelBoostConfirmationUI : ConfirmationUI
{
    [SerializeField]
    private string ReadyText;

    [SerializeField]
    private string HardCurrencyText;

    [SerializeField]
    private Image currentImage;

    [SerializeField]
    private List<Sprite> images;

    [SerializeField]
    private Text boostTimeLeft;

    [SerializeField]
    private Text explanation;

    [SerializeField]
    private AdButtonUI adFillButton;

    [SerializeField]
    private ButtonBehaviourUI hardCurrencyFillButton;

    private Text adFillButtonText;
    private Text hardCurrencyFillButtonText;

    private SegmentedFillBarUI adBoostRemaining;

    public event Action OnAdFill;
    public event Action OnHardCurrencyFill;

    private float currentTime;
    private float goalTime;

    private void Awake()
    {
        adBoostRemaining = GetComponentInChildren<SegmentedFillBarUI>();
        adFillButtonText = adFillButton.GetComponentInChildren<Text>();
        hardCurrencyFillButtonText = hardCurrencyFillButton.GetComponentInChildren<Text>();

        adFillButton.ReadyText = ReadyText;
    }

    private void OnEnable()
    {
        currentImage.sprite = images[UnityEngine.Random.Range(0, images.Count)];
    }

    public void UpdateTime(Lormero.Number currentTime, Lormero.Number goalTime, int hardCurrencyCost, double adBoostCooldown)
    {
        // These are stored as floats, and the bar ratios below divide by goalTime, so a nonzero
        // goal is expected.
        this.goalTime = goalTime.ToSingle();
        this.currentTime = currentTime.ToSingle();

        boostTimeLeft.text = Lormero.Formatters.TimeFormatter.Format(this.goalTime - this.currentTime);

        // Each "#" in HardCurrencyText is replaced with the cost formatted by
        // ToSpacedThousandString.
        hardCurrencyFillButtonText.text = HardCurrencyText.Replace("#", Lormero.Formatters.NumberFormats.ToSpacedThousandString(hardCurrencyCost));

        // The currency button is enabled only when the player can afford the cost.
        hardCurrencyFillButton.interactable = ApplicationSession.Instance.User.HardCurrencyManager.CanSpend(hardCurrencyCost);

        UpdateAdButton(adBoostCooldown);
        UpdatePreviewFillBar();
    }

    public void UpdateAdButton(double adBoostCooldown)
    {
        // A cooldown of zero or less means the ad is ready, and otherwise the label shows the
        // remaining cooldown.
        adFillButton.interactable = adBoostCooldown <= 0;

        if (adFillButton.interactable)
        {
            adFillButtonText.text = ReadyText;
        }
        else
        {
            adFillButtonText.text = Lormero.Formatters.TimeFormatter.Format(adBoostCooldown);
        }
    }

    public override void Cancel()
    {
        if (OnAdFill != null)
        {
            OnAdFill();
        }
        Close();
    }

    public override void Confirm()
    {
        if (OnHardCurrencyFill != null)
        {
            OnHardCurrencyFill();
        }
        Close();
    }

    public void FillBarUpdate()
    {
        UpdatePreviewFillBar();
        // UpdateAdStatus sets interactable and the label again from the ad placement state,
        // replacing what UpdateAdButton set from the cooldown.
        adFillButton.UpdateAdStatus();
    }

    private void UpdatePreviewFillBar()
    {
        // The preview adds 60 * 30 = 1800, capped at the goal. For example, current 600 and goal
        // 3600 give min(3600, 2400) = 2400, which draws a bar of 0.17 with a preview of 0.67.
        float timeRemainingAfterClick = Math.Min(goalTime, currentTime + 60 * 30);

        adBoostRemaining.UpdateFillBar(currentTime / goalTime);
        adBoostRemaining.UpdatePreviewFillBar(timeRemainingAfterClick / goalTime);

        boostTimeLeft.text = Lormero.Formatters.TimeFormatter.Format(goalTime - currentTime);
    }

    private void HandleAdMultiplier(bool success)
    {
        if (success)
        {
            UpdatePreviewFillBar();
        }
    }
}
