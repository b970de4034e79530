/*
 * Confirmation dialog that offers idle earnings, either plain or multiplied after an ad. Setup
 * writes the plain amount, the boosted amount with its multiplier, and the formatted idle time.
 * Cancel raises OnIdleCollect and Confirm raises OnIdleCollectBoost, and both then close. Close
 * clears both events so that handlers added for one opening do not fire on the next.
 */
using System;
using System.Collections.Generic;
using Lormero;
using Lormero.Formatters;
using UnityEngine;
using UnityEngine.UI;

public class IdleGainUI : ConfirmationUI
{
    [SerializeField]
    private Text idleGainText;

    [SerializeField]
    private Text boostedIdleGainText;

    [SerializeField]
    private Text idleTimeText;

    [SerializeField]
    private Image currentImage;

    [SerializeField]
    private List<Sprite> images;

    [SerializeField]
    private ButtonBehaviourUI boostButton;

    public event Action OnIdleCollect;
    public event Action OnIdleCollectBoost;

    public void Setup(Number idleGain, float multiplier, double idleTime)
    {
        idleGainText.text = idleGain.ToNiceString();
        boostedIdleGainText.text = string.Format("{0} (x{1})", (idleGain * multiplier).ToNiceString(), multiplier);
        idleTimeText.text = TimeFormatter.Format(idleTime);
    }

    private void OnEnable()
    {
        // The integer Random.Range excludes its upper bound, so any index of images can be chosen.
        currentImage.sprite = images[UnityEngine.Random.Range(0, images.Count)];
    }

    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        base.Close();
        OnIdleCollect = null;
        OnIdleCollectBoost = null;
    }

    public override void Cancel()
    {
        if (OnIdleCollect != null)
            OnIdleCollect();

        Close();
    }

    protected override void Update()
    {
        // Rechecked every frame, so the boost button is enabled only while an ad is ready.
        boostButton.interactable = AdManager.IsReady;
    }

    public override void Confirm()
    {
        if (OnIdleCollectBoost != null)
            OnIdleCollectBoost();

        Close();
    }
}
