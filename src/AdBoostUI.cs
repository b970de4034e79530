/*
 * Shows the remaining ad boost time as a countdown on a button and restores the button's first
 * label once no time is left. A click opens the confirmation popup, and Interactable toggles the
 * button and dims its image.
 */
using Lormero.Formatters;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdBoostUI : MonoBehaviour, IInteractable
{
    [SerializeField]
    private AdBoostConfirmationUI uiConfirmation;

    private Button boostButton;

    private Text buttonText;

    private string originalText;

    private IncomeAdBoost adBoost;

    void Awake()
    {
        boostButton = GetComponentInChildren<Button>();
        buttonText = GetComponentInChildren<Text>();
        boostButton.onClick.AddListener(OnClick);
        // The label is saved before ClearBoost runs, so that later clears can restore it.
        originalText = buttonText.text;
        adBoost = GameContext.Current.GameInfo.AdBoost;
        ClearBoost();
    }

    private void OnClick()
    {
        uiConfirmation.Open();
    }

    void Update()
    {
        TimeSpan remainingTime = adBoost.BoostEndTimeUtc - DateTime.UtcNow;

        // This runs every frame. An end time still ahead shows the countdown, and a past one puts
        // back the saved label.
        if (remainingTime.TotalSeconds >= 0)
        {
            buttonText.text = TimeFormatter.Format(remainingTime);
        }
        else
        {
            ClearBoost();
        }
    }

    public void ClearBoost()
    {
        buttonText.text = originalText;
    }

    public bool Interactable
    {
        get
        {
            return boostButton.interactable;
        }
        set
        {
            boostButton.interactable = value;
            // A disabled button keeps its colours but drops to 0.66 alpha.
            boostButton.image.color = value == true ? Color.white : new Color(1, 1, 1, .66f);
        }
    }
}
