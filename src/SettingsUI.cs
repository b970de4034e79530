/*
 * Runs the settings panel: four on/off toggles for notifications, sound, music and power saving,
 * plus buttons for a feedback mail, a review prompt and release notes. Awake fills the toggles
 * from the session settings before Start registers listeners, so the initial values do not write
 * back to the settings. Each toggle handler relabels its toggle and passes the value to the
 * settings object. Turning notifications on also starts a one-second check, which turns them back
 * off and shows an explanatory dialog if the device's notification service is not enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : CloseableUI
{
    private const string NotificationTitleText = "Hi There!";
    private const string NotificationBodyText = "In order to receive game progress please enable notifications on your device.\n\n1. Open the Settings app.\n2. Tap “Notifications”\n3. Scroll down and tap on “Rocket Star”\n4. Ensure that you have “Allow Notifications” enabled.";
    private const string ToggleOnText = "ON";
    private const string ToggleOffText = "OFF";

    [SerializeField] private ValuedToggle notificationButton;
    [SerializeField] private ValuedToggle soundButton;
    [SerializeField] private ValuedToggle musicButton;
    [SerializeField] private ValuedToggle powerSavingButton;

    [SerializeField] private Button feedbackButton;
    [SerializeField] private Button reviewButton;
    [SerializeField] private Button releaseNotesButton;

    private GameSettings applicationSettings;

    private void Awake()
    {
        applicationSettings = ApplicationSession.Instance.Settings;

        // Notifications show as on only when both the stored setting and the device service allow
        // them.
        SetToggleActive(notificationButton, EvaluateNotificationToggle());
        SetToggleActive(soundButton, applicationSettings.IsSoundActive);
        SetToggleActive(musicButton, applicationSettings.IsMusicActive);
        SetToggleActive(powerSavingButton, applicationSettings.IsPowerSavingActive);
    }

    private void Start()
    {
        notificationButton.onValueChanged.AddListener(active =>
        {
            ToggleNotifications(active);

            if (active)
            {
                StartCoroutine(EvaluateIfNotificationCanBeLeftEnabled());
            }
        });

        soundButton.onValueChanged.AddListener(ToggleSound);
        musicButton.onValueChanged.AddListener(ToggleMusic);
        powerSavingButton.onValueChanged.AddListener(TogglePowerSaving);
        feedbackButton.onClick.AddListener(SendFeedback);
        reviewButton.onClick.AddListener(SendReview);
        releaseNotesButton.onClick.AddListener(ShowReleaseNotes);
    }

    private void OnDisable()
    {
        // Closing the panel stops the notification check during its wait, before it unlocks the
        // toggle, so the toggle is unlocked here.
        notificationButton.interactable = true;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
        // The notification toggle is re-evaluated each time this is called; if the result differs
        // from the toggle's state, assigning isOn raises onValueChanged and runs the listener
        // added in Start.
        SetToggleActive(notificationButton, EvaluateNotificationToggle());
    }

    /// <summary>
    /// Gets called via events on the settings UI
    /// </summary>
    /// <param name="active"></param>
    public void ToggleNotifications(bool active)
    {
        SetToggleActive(notificationButton, active);
        applicationSettings.ToggleNotification(active);
    }

    /// <summary>
    /// Gets called via events on the settings UI
    /// </summary>
    /// <param name="active"></param>
    public void ToggleSound(bool active)
    {
        SetToggleActive(soundButton, active);
        applicationSettings.ToggleSound(active);
    }

    /// <summary>
    /// Gets called via events on the settings UI
    /// </summary>
    /// <param name="active"></param>
    public void ToggleMusic(bool active)
    {
        SetToggleActive(musicButton, active);
        applicationSettings.ToggleMusic(active);
    }

    /// <summary>
    /// Gets called via events on the settings UI
    /// </summary>
    /// <param name="active"></param>
    public void TogglePowerSaving(bool active)
    {
        SetToggleActive(powerSavingButton, active);
        applicationSettings.TogglePowerSaving(active);
    }

    /// <summary>
    /// Assigning isOn raises onValueChanged only when the value changes, so handlers that call this
    /// with the toggle's new value do not loop. The toggle needs a Text child for its ON/OFF label.
    /// </summary>
    private void SetToggleActive(Toggle toggle, bool active)
    {
        toggle.GetComponentInChildren<Text>().text = active ? ToggleOnText : ToggleOffText;
        toggle.isOn = active;
    }

    /// <summary>
    /// Gets called via events on the settings UI
    /// </summary>
    public void SendFeedback()
    {
        // The diagnostics follow two blank lines in the body, and the finished mail link is opened
        // through the platform's URL handler.
        string emailBody = string.Format(
            "\n\nVersion: {0}\nDevice: {1}\nScreen Width: {2}\nScreen Height: {3}\nScreen DPI: {4}\nOS: {5}\nRockets Launched: {6}\nUserId: {7}\n",
            Application.version,
            SystemInfo.deviceModel,
            Screen.width,
            Screen.height,
            Screen.dpi,
            SystemInfo.operatingSystem,
            ApplicationSession.Instance.TotalRocketsLaunched,
            ApplicationSession.Instance.User.UserId);

        string emailLink = Lormero.Utils.Email.GetEmailString(
            "support@studio.example",
            "[RocketStar] Feedback",
            emailBody);
        Application.OpenURL(emailLink);
    }

    public void SendReview()
    {
        Close();
        ReviewManager.ShowReviewPopup();
    }

    public void ShowReleaseNotes()
    {
        Close();
        GameContext.Current.Mission.RocketUI.ShowReleaseNotes();
    }

    private IEnumerator EvaluateIfNotificationCanBeLeftEnabled()
    {
        // The toggle is locked during the wait so the user cannot flip it meanwhile; OnDisable
        // unlocks it if the panel closes first.
        notificationButton.interactable = false;
        yield return new WaitForSeconds(1f);
        notificationButton.interactable = true;

        // After the wait, a stored "on" still becomes off when the device service is disabled.
        // Setting the toggle to off then runs its listener with false, before the setting is
        // written again here.
        bool enabled = EvaluateNotificationToggle();

        SetToggleActive(notificationButton, enabled);
        applicationSettings.ToggleNotification(enabled);

        if (!enabled)
        {
            PopupManager.DisplayDialog(NotificationTitleText, NotificationBodyText);
        }
    }

    private bool EvaluateNotificationToggle()
    {
        return applicationSettings.IsNotificationActive && Notifications.NotificationServiceEnabled;
    }
}
