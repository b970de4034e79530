/*
 * Plays in two ways: host sessions on save folders, checked through the printed dumps and the
 * PlayerPrefs.json file the host writes there, and in-process games started with Session.NewGame
 * and stepped with EngineLoop, where objects are found by path and clicked directly. Dispose
 * restarts the session over emptied player prefs, so in-process state from one test does not reach
 * the next. The migration tests write an archived save in this process and hand
 * Application.persistentDataPath to the host, which then starts from that save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 13 to 22, played through the host as a user does (job 14's map switch in this process).
/// </summary>
public class SessionTests : IDisposable
{
    public void Dispose() => Session.Restart(PlayerPrefs.DeleteAll);

    /// <summary>
    /// Each value in the prefs file is itself a JSON string, so callers search the returned text
    /// instead of parsing it again.
    /// </summary>
    private static string Saved(string folder, string key) =>
        (string)JObject.Parse(File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")))[key];

    [Fact]
    public void TheShopOffersThePacksAndAnUnpaidPurchaseShowsTheError()
    {
        var folder = HostRun.NewSaveFolder();
        // The command table shows from the start that follows the one that skipped the tutorial.
        HostRun.Play("wait 1; option SkipTutorial", folder);
        var output = HostRun.Play("click CommandTable/ShopButton; wait 2; show IAPShopUI(Clone); click Offers/Medium; show SimplePopup(Clone)", folder);

        Assert.Contains("Title \"100 Minerals\"", output);
        Assert.Contains("Title \"2,500 Minerals\"", output);
        Assert.Contains("[Billing] hard_currency_medium: unpaid, declined", output);
        Assert.Contains("Title \"Purchase Error\"", output);
        // The saved User record keeps its hard currency at 20, so the declined purchase granted
        // nothing.
        Assert.Contains("\"CurrentHardCurrency\":20}", Saved(folder, "User"));
    }

    [Fact]
    public void APaidPurchaseGrantsThePacksMinerals()
    {
        Session.NewGame();
        var minerals = ApplicationSession.Instance.User.HardCurrencyManager;
        var before = minerals.Current;
        ApplicationSession.Instance.IAPManager.ShowShop();
        EngineLoop.RunFrame();
        // Makes the next purchase succeed, so the click below completes it.
        CodelessIAPStoreListener.CompleteNextPurchase();
        // The pack is clicked by sending its button a pointer click directly.
        GameObject.Find("Offers/Medium").GetComponent<Button>().OnPointerClick(new PointerEventData(null));

        // The balance grows by 550 once the paid purchase goes through.
        Assert.Equal(before + 550, minerals.Current);
    }

    [Fact]
    public void LaunchedRocketsUnlockAHangarThatTheMapSwitchesTo()
    {
        Session.NewGame();
        GameContext.Current.Tutorial.SkipAll();
        // A hangar still locked is refused, and the current one stays open.
        ApplicationSession.Instance.ChangeGameContext(new HangarIdentification(0, 1));
        Assert.Equal("P0H0", GameContext.Current.GameInfo.HangarId.ToString());
        // Two missions ended in a row, the launches the second hangar waits for.
        GameContext.Current.Mission.EndMission();
        GameContext.Current.Mission.EndMission();
        // One engine step so the unlock reaches the command table before it is looked up.
        EngineLoop.Run(1);

        Assert.NotNull(GameObject.Find("CommandTable/UniverseMapButton/NotificationBadge(Clone)"));
        // What UniverseMap.ChangeHangar does before it closes the map.
        ApplicationSession.Instance.ChangeGameContext(new HangarIdentification(0, 1));
        EngineLoop.Run(1);

        Assert.Equal("P0H1", GameContext.Current.GameInfo.HangarId.ToString());
        // The new hangar's tech goal starts at zero of its own target, shown abbreviated.
        Assert.Equal("000/2K", GameObject.Find("TechGoalUI/Text").GetComponent<Text>().text);
    }

    [Fact]
    public void SettingsTurnSoundOffForGoodAndOfferTheFeedbackMail()
    {
        var folder = HostRun.NewSaveFolder();
        // Notifications turned off and on again, then the panel closed during the check and opened again.
        var output = HostRun.Play("click Popups/SettingsButton; click SettingsUI/Sound; click SettingsUI/FeedbackButton; click SettingsUI/Notifications; " +
            "click SettingsUI/Notifications; click SettingsUI/CloseButton; click Popups/SettingsButton; show SettingsUI/Notifications", folder);
        var next = HostRun.Play("click Popups/SettingsButton; show SettingsUI/Sound", folder);

        // The feedback button opens a mail link, which the host prints as it opens it.
        Assert.Contains("[OpenURL] mailto:", output);
        Assert.Contains("Notifications [ValuedToggle on]\n", output);
        // In the next session the sound toggle still reads OFF, so the setting was saved.
        Assert.Contains("Sound [ValuedToggle]\n  Label \"OFF\"", next);
    }

    [Fact]
    public void TheTutorialGoesStepByStepResumesAfterARestartAndCanBeSkipped()
    {
        var folder = HostRun.NewSaveFolder();
        // Shows the first step, hires a deliverer as it asks, closes the popup, then shows the
        // step that follows.
        var first = HostRun.Play("show HireDelivererTutorialStep(Clone); click DelivererWorkArea(Clone)/WorkerAvailableIndicator; " +
            "click UpgradeUI/Workers/Slot0/Available/BuyButton; click UpgradeUI/TopArea/CloseButton/Button; show HireElevatorTutorialStep(Clone)", folder);
        // A new session on the same folder resumes at the elevator step; skipping the tutorial
        // then brings up the rocket UI's currency.
        var next = HostRun.Play("show HireElevatorTutorialStep(Clone); option SkipTutorial; show RocketUI/SoftCurrencyUI", folder);

        Assert.Contains("\nHireDelivererTutorialStep(Clone)\n", first);
        Assert.Contains("\nHireElevatorTutorialStep(Clone)\n", first);
        Assert.Contains("\nHireElevatorTutorialStep(Clone)\n", next);
        Assert.Contains("\nSoftCurrencyUI\n", next);
        Assert.Contains("\"completed\":true", Saved(folder, "Application"));

        // In this process: the launch step, started while the rocket is still built (a restart after the fuel goal
        // went by), shows at the next fuel goal.
        Session.NewGame();
        var tutorial = GameContext.Current.Tutorial;
        while (tutorial.currentStep < 7) tutorial.Advance();
        // Two skips pass the build and then the fuel goal.
        SROptions.Current.SkipCurrentObjective();
        SROptions.Current.SkipCurrentObjective();
        Assert.NotNull(GameObject.Find("LaunchRocketTutorialStep(Clone)"));

        // Paged, the refuel dialogue hides the bubble it leaves; skipped then, the launch step hears no more objectives
        // (at the fuel goal's completion its handler started the button search on the destroyed step).
        Session.NewGame();
        tutorial = GameContext.Current.Tutorial;
        while (tutorial.currentStep < 6) tutorial.Advance();
        SROptions.Current.SkipCurrentObjective();
        // Three engine steps pass before the refuel step's next button is clicked.
        EngineLoop.Run(3);
        GameObject.Find("RefuelGoalTutorialStep(Clone)/NextDialog").GetComponent<Button>().OnPointerClick(new PointerEventData(null));
        Assert.Null(GameObject.Find("RefuelGoalTutorialStep(Clone)/SpeechBubble1"));
        tutorial.SkipAll();
        EngineLoop.RunFrame();
        var errors = 0;
        // Counts error-level messages only; it is removed right after the skip, so only that call
        // is measured.
        Application.LogCallback log = (_, _, type) => errors += type == LogType.Error ? 1 : 0;
        Application.logMessageReceived += log;
        SROptions.Current.SkipCurrentObjective();
        Application.logMessageReceived -= log;
        Assert.Equal(0, errors);
    }

    [Fact]
    public void AnOldSaveMigratesAndWhatIsPlayedComesBackAfterARestart()
    {
        // The engine is reset before the archived save is written into this process's persistent
        // data path, which the host is then pointed at.
        EngineLoop.Reset();
        SaveArchive.SwitchTo1_4_0();
        var folder = Application.persistentDataPath;
        // Collects the idle gain and closes the release notes that the old save brings up, then
        // upgrades an engineer floor with the Max toggle.
        var first = HostRun.Play("click IdleGainUI/CollectButton; click ReleaseNotesUI/CloseButton; down EngineerWorkAreaUI(Clone)/UpgradeButton; " +
            "up EngineerWorkAreaUI(Clone)/UpgradeButton; click UpgradeUI/Toggles/Max; click BottomArea/UpgradeButton", folder);
        var next = HostRun.Play("show RocketUI", folder);

        Assert.Contains("Game Save migrated from 1.4.0 to 1.5.0", first);
        // The second session starts from the save already migrated, so it logs no migration.
        Assert.DoesNotContain("migrated", next);
        // The floor upgraded to its top level paid a hard-currency bonus.
        Assert.Contains("Level \"1000\"", next);
        // The balances the first session left are shown again by the second.
        Assert.Contains("Amount \"582\"", next);
        Assert.Contains("Amount \"1bu\"", next);
    }

    [Fact]
    public void ARocketPartBuiltBeforeARestartIsStillBuiltAfterIt()
    {
        var folder = HostRun.NewSaveFolder();
        // 120 of the first mission's 200 build the engine.
        var first = HostRun.Play("option SkipTutorial; option GetMoneyPower 0; " + string.Concat(Enumerable.Repeat("option GetMoney; ", 120)) +
            "show Platform(Clone)", folder);
        var next = HostRun.Play("show Platform(Clone)", folder);

        Assert.Contains("Motor(Clone)", first);
        // The engine object is still there after the restart, read back from the save.
        Assert.Contains("Motor(Clone)", next);
    }

    [Fact]
    public void ALegacySaveMigratesAtTheFirstStartOnly()
    {
        EngineLoop.Reset();
        SaveArchive.SwitchTo1_1_0();
        var folder = Application.persistentDataPath;
        var first = HostRun.Play("show ScrollContent", folder);
        var next = HostRun.Play("show ScrollContent", folder);
        var third = HostRun.Play("show ScrollContent", folder);
        // The ScrollContent line and every following line that begins with two spaces: the work
        // areas listed under it.
        const string workAreas = "ScrollContent\n(  .*\n)*";

        // The log of the first start includes the step from 1.2.0 to 1.3.0.
        Assert.Contains("Game Save migrated from 1.2.0 to 1.3.0", first);
        Assert.DoesNotContain("migrated", next + third);
        // The third start lists the same work areas as the first, so what the migration made was
        // saved as it was.
        Assert.Equal(Regex.Match(first, workAreas).Value, Regex.Match(third, workAreas).Value);
    }

    [Fact]
    public void NotificationsAreCancelledAtStartAndScheduledOnQuit()
    {
        var output = HostRun.Play("option SkipTutorial; option SkipCurrentObjective; wait 1");

        // The cancel-all line must come before a notification set a day ahead; if either line is
        // absent IndexOf gives -1 and the range check fails.
        Assert.InRange(output.IndexOf("[Notifications] all cancelled"), 0, output.IndexOf("[Notifications] in 1.00:00:00: "));
        Assert.Contains("[Notifications] in 00:00:59: ", output);
    }

    [Fact]
    public void TheRocketBuiltNotificationWaitsForWhatIsLeftToBuild()
    {
        Session.NewGame();
        var build = GameContext.Current.GameInfo.CurrentRocketBuildObjective;
        var waits = new List<double>();
        Application.LogCallback log = (text, _, _) =>
        {
            // Removes the 15-character prefix and parses the rest as a TimeSpan.
            if (text.StartsWith("Time to build: ")) waits.Add(TimeSpan.Parse(text.Substring(15)).TotalSeconds);
        };
        Application.logMessageReceived += log;
        // With the build at its goal, the wait logged is 0.
        build.current = build.goal;
        Notifications.ScheduleRefuelNotification();
        // Workers are added before the other two calls, so both later waits are measured with the
        // same workforce.
        SROptions.Current.FillWorkers();
        build.current = Lormero.Number.Zero;
        Notifications.ScheduleRefuelNotification();
        build.current = build.goal * 0.5;
        Notifications.ScheduleRefuelNotification();
        Application.logMessageReceived -= log;

        Assert.Equal(0, waits[0]);
        // Half the build left means half the wait: 120 s from nothing gives 60 s from half, equal
        // to one decimal place.
        Assert.Equal(waits[1] / 2, waits[2], 1);
    }

    [Fact]
    public void EventsReachTheAnalyticsAndAQueuedEventIsSentFromTheSave()
    {
        var folder = HostRun.NewSaveFolder();
        // Seeds the save with one queued LevelUp event, stored as a JSON string inside the prefs
        // file.
        File.WriteAllText(Path.Combine(folder, "PlayerPrefs.json"),
            "{\"Analytics\":\"{\\\"UnsentEvents\\\":[{\\\"eventName\\\":\\\"LevelUp\\\",\\\"BodyKeys\\\":[\\\"level\\\"],\\\"BodyValues\\\":[\\\"7\\\"]}]}\"}");
        var output = HostRun.Play("wait 3", folder);

        Assert.Contains("[Analytics] LevelState: hangar_id=P0H0", output);
        Assert.Contains("[Firebase] LevelState: hangar_id=P0H0", output);
        // The queued event is sent at start and the saved queue is left empty.
        Assert.Contains("event LevelUp at : level=7", output);
        Assert.Contains("\"UnsentEvents\":[]", Saved(folder, "Analytics"));
    }

    [Fact]
    public void ALaunchFromLevelFourAsksForAReviewAndAYesOrNoHoldsTheNextAsk()
    {
        // Skips the build and fuel goals, launches, waits out the launch and shows the review
        // popup if one is open.
        const string launch = "option SkipCurrentObjective; option SkipCurrentObjective; click LaunchRocket/LaunchButton; wait 40; show AskForReviewUI";
        foreach (var answer in new[] { "ConfirmButton", "CancelButton" })
        {
            // Three missions skipped before the first launch, the level the review is asked from.
            var output = HostRun.Play("option SkipTutorial; option MissionsToSkip 3; option SkipMissions; " + launch +
                $"; click AskForReviewUI/{answer}; click EndGameUI/ContinueButton; " + launch);

            // Splitting on the title gives two parts only when it occurs once: the first launch
            // asks, and either answer holds off the ask at the second launch.
            Assert.Equal(2, output.Split("Title \"Enjoying the game?\"").Length);
        }
    }

    [Fact]
    public void DebugOptionsGiveMoneyHardCurrencyAndLevels()
    {
        var output = HostRun.Play("option SkipTutorial; option GetMoneyPower 2; option GetMoney; option HardCurrency 500; option LevelUpEverything 9; show RocketUI");

        // A million, less what the upgrades cost.
        Assert.Contains("Amount \"999K\"", output);
        // The hard currency shown is exactly the 500 asked for.
        Assert.Contains("Amount \"500\"", output);
        // Three dumped levels read 10 after everything is levelled up by 9.
        Assert.Equal(3, output.Split("Level \"10\"").Length - 1);
    }

    [Fact]
    public void ReleaseNotesShowOnceAfterAnUpdate()
    {
        var folder = HostRun.NewSaveFolder();
        HostRun.Play("wait 1", folder);
        var file = Path.Combine(folder, "PlayerPrefs.json");
        // Rewrites the saved version text from 1.5.0 to 1.4.0 inside the escaped JSON, so the next
        // start sees an update.
        File.WriteAllText(file, File.ReadAllText(file).Replace(@"{\""versionText\"":\""1.5.0", @"{\""versionText\"":\""1.4.0"));

        // The notes show at the first start after the change and not at the one after it.
        Assert.Contains("ReleaseNotesUI", HostRun.Play("show Popups", folder));
        Assert.DoesNotContain("ReleaseNotesUI", HostRun.Play("show Popups", folder));
    }
}
