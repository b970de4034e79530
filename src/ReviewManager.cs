/*
 * Sets up the store rating prompt with no session or delay conditions and a one-day postpone
 * cooldown. After a rocket launch, it shows the prompt once the level is at least 4.
 */
using PaperPlaneTools;

public static class ReviewManager {
    private const string AppleID = "YOUR_APPLE_APP_ID";
    private const string GooglePlayID = "YOUR_GOOGLE_PLAY_APP_ID";

    private const int MaximumAskForReviewTimes = 3;
    
    public static void Init() {
        var storeUrl = RateBox.GetStoreUrl(AppleID, GooglePlayID); 
        var conditions = new RateBoxConditions {
            MinSessionCount = 0,
            MinCustomEventsCount = 0,
            DelayAfterInstallInSeconds = 0,
            DelayAfterLaunchInSeconds = 0,
            PostponeCooldownInSeconds = 60 * 60 * 24
        };
        RateBox.Instance.Init(storeUrl, conditions, null, null);
        RateBox.Instance.Settings.UseIOSReview = true;
    }

    public static void AfterRocketLaunchReview() {
        // Stops only when the count exceeds 3, so a count of exactly 3 still shows the prompt.
        if (ApplicationSession.Instance.Analytics.TimesRequestedReview > MaximumAskForReviewTimes) {
            return;
        }

        if (GameContext.Current.GameInfo.RealLevel >= 4) {
            ShowReviewPopup();
        }
    }

    public static void ShowReviewPopup() {
        RateBox.Instance.AlertAdapter = GameContext.Current.Mission.RocketUI.AskForReviewUI;
        RateBox.Instance.Show("Enjoying the game?", "Would you like to rate us?", "Yes!", "No", null);
        ApplicationSession.Instance.Analytics.AskForReview();
    }
}
