// Stand-in for the review prompt library: Show hands the texts to the alert adapter while the conditions given to Init
// hold; the answers are kept in PlayerPrefs, and the positive answer opens the store page.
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

        private const string SessionCountKey = "RateBox.SessionCount";
        private const string InstallTimeKey = "RateBox.InstallTime";
        private const string PostponeTimeKey = "RateBox.PostponeTime";
        private const string AnsweredKey = "RateBox.Answered";

        private string rateUrl;
        private RateBoxConditions conditions;
        private long launchTime;

        public RateBoxSettings Settings { get; private set; }

        public IAlertPlatformAdapter AlertAdapter { get; set; }

        public static string GetStoreUrl(string appleId, string googlePlayId)
        {
            return "https://play.google.com/store/apps/details?id=" + googlePlayId;
        }

        /// <summary>The first call of a process counts a session; the first call ever is the install.</summary>
        public void Init(string rateUrl, RateBoxConditions conditions, object textSettings, RateBoxSettings settings)
        {
            if (this.rateUrl == null)
            {
                launchTime = DateTime.UtcNow.Ticks;
                Save(SessionCountKey, Load(SessionCountKey) + 1);
                if (!PlayerPrefs.HasKey(InstallTimeKey)) Save(InstallTimeKey, launchTime);
            }
            this.rateUrl = rateUrl;
            this.conditions = conditions;
            Settings = settings ?? new RateBoxSettings();
        }

        /// <summary>Rating or rejecting ends the asking; postponing holds it for the cooldown (real clock).</summary>
        public void Show(string title, string message, string rateButtonText, string postponeButtonText, string rejectButtonText)
        {
            if (!ConditionsHold()) return;
            AlertAdapter.Show(title, message, Button(rateButtonText, () => { Save(AnsweredKey, 1); Application.OpenURL(rateUrl); }),
                Button(postponeButtonText, () => Save(PostponeTimeKey, DateTime.UtcNow.Ticks)), Button(rejectButtonText, () => Save(AnsweredKey, 1)));
        }

        /// <summary>No custom events are counted, as the game reports none.</summary>
        private bool ConditionsHold()
        {
            long now = DateTime.UtcNow.Ticks;
            return Load(AnsweredKey) == 0
                && Load(SessionCountKey) >= conditions.MinSessionCount
                && conditions.MinCustomEventsCount <= 0
                && now - Load(InstallTimeKey) >= conditions.DelayAfterInstallInSeconds * TimeSpan.TicksPerSecond
                && now - launchTime >= conditions.DelayAfterLaunchInSeconds * TimeSpan.TicksPerSecond
                && now - Load(PostponeTimeKey) >= conditions.PostponeCooldownInSeconds * TimeSpan.TicksPerSecond;
        }

        private static long Load(string key)
        {
            return PlayerPrefs.HasKey(key) ? long.Parse(PlayerPrefs.GetString(key)) : 0;
        }

        private static void Save(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString());
        }

        private static AlertButton Button(string text, Action action)
        {
            return text == null ? null : new AlertButton(text, action);
        }
    }
}
