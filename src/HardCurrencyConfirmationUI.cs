/*
 * A popup that asks the player to confirm a hard-currency spend. ShowConfirmation plays a sound,
 * shows the object with the prompt and the formatted cost, and stores one callback, which Confirm
 * runs before closing. The close button closes without running it.
 */
using System;
using Lormero.Formatters;
using UnityEngine;
using UnityEngine.UI;

public class HardCurrencyConfirmationUI : CloseableUI
{
    [SerializeField]
    private Text confirmationText;
    [SerializeField]
    private Text cost;
    [SerializeField]
    private Button confirmationButton;
    [SerializeField]
    private Button closeButton;

    private Action confirmationCallback;

    private void Awake()
    {
        confirmationButton.onClick.AddListener(Confirm);
        closeButton.onClick.AddListener(Close);
    }

    public void ShowConfirmation(string confirmationText, int cost, Action confirmationCallback)
    {
        ApplicationSession.Instance.AudioManager.SoundEffectsManager.ShowPopup();
        gameObject.SetActive(true);
        this.confirmationText.text = confirmationText;
        this.cost.text = NumberFormats.ToSpacedThousandString(cost);
        // Each call replaces the stored callback, so only the latest request is honored.
        this.confirmationCallback = confirmationCallback;
    }

    public void Confirm()
    {
        if (confirmationCallback != null)
            confirmationCallback();

        Close();
    }
}
