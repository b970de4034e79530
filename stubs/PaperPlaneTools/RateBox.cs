// Stand-in for the review prompt library: Show hands the texts to the alert adapter, and the positive answer opens the store page.
using System;
using UnityEngine;

namespace PaperPlaneTools
{
    /// <summary>A button of the prompt: its text and what pressing it does.</summary>
    public class AlertButton
    {
        public readonly string Text;
        public readonly Action Action;

        public AlertButton(string text, Action action)
        {
            Text = text;
            Action = action;
        }
    }

    /// <summary>Puts the prompt on screen; a button the prompt does not have is null.</summary>
    public interface IAlertPlatformAdapter
    {
        void Show(string title, string message, AlertButton positiveButton, AlertButton neutralButton, AlertButton negativeButton);
    }

    public class RateBoxConditions
    {
        public int MinSessionCount;
        public int MinCustomEventsCount;
        public int DelayAfterInstallInSeconds;
        public int DelayAfterLaunchInSeconds;
        public int PostponeCooldownInSeconds;
    }

    public class RateBoxSettings
    {
        public bool UseIOSReview;
    }

    public class RateBox
    {
        public static readonly RateBox Instance = new RateBox();

        private string rateUrl;

        public RateBoxSettings Settings { get; private set; }

        public IAlertPlatformAdapter AlertAdapter { get; set; }

        public static string GetStoreUrl(string appleId, string googlePlayId)
        {
            return "https://play.google.com/store/apps/details?id=" + googlePlayId;
        }

        /// <summary>The conditions are not checked: every Show reaches the adapter.</summary>
        public void Init(string rateUrl, RateBoxConditions conditions, object textSettings, RateBoxSettings settings)
        {
            this.rateUrl = rateUrl;
            Settings = settings ?? new RateBoxSettings();
        }

        public void Show(string title, string message, string rateButtonText, string postponeButtonText, string rejectButtonText)
        {
            AlertAdapter.Show(title, message, Button(rateButtonText, () => Application.OpenURL(rateUrl)),
                Button(postponeButtonText, () => { }), Button(rejectButtonText, () => { }));
        }

        private static AlertButton Button(string text, Action action)
        {
            return text == null ? null : new AlertButton(text, action);
        }
    }
}
