/*
 * Drives the host through HostRun with command scripts and reads values back from its printed
 * dumps, where each shown object is a line of its name, after some spaces, followed by its quoted
 * text. Shown returns the quoted text of the last line with a given name, so a script that shows
 * one name twice is checked on the later value. Tests either play a whole session with
 * HostRun.Play, which adds quit so the game saves, or hold a run open so real time can pass
 * between Type calls. SaveAfterTutorial prepares a folder that a later Play resumes from.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// Jobs 1–12 played from the host as a user plays them: commands in, the shown screen out.
/// </summary>
public class PlayTests
{
    private const string Money = "show SoftCurrencyUI/Amount";
    private const string HardCurrency = "show HardCurrencyUI/Amount";
    /// <summary>
    /// A press released at once; the later steps of the scripts expect UpgradeUI to be open after
    /// it, and holding is the same pair with a wait in between.
    /// </summary>
    private const string OpenEngineerPopup = "down EngineerWorkAreaUI(Clone)/UpgradeButton; up EngineerWorkAreaUI(Clone)/UpgradeButton";

    /// <summary>The text of the last shown object of that name.</summary>
    private static string Shown(string screen, string name) =>
        Regex.Matches(screen, $"(?m)^ *{Regex.Escape(name)} \"([^\"]*)\"").Last().Groups[1].Value;

    /// <summary>
    /// Parses with the invariant culture, so a point is the decimal separator on any machine.
    /// </summary>
    private static double ShownNumber(string screen, string name) =>
        double.Parse(Shown(screen, name), CultureInfo.InvariantCulture);

    /// <summary>A save past the tutorial, as a returning player has it.</summary>
    private static string SaveAfterTutorial()
    {
        var folder = HostRun.NewSaveFolder();
        // This run only skips the tutorial and quits, which leaves the save in the folder for the
        // caller's next run.
        HostRun.Play("option SkipTutorial", folder);
        return folder;
    }

    [Fact]
    public void Job01_StartOpensTheHangarWithItsMissionAndMoney()
    {
        var screen = HostRun.Play("option SkipTutorial; show MissionBuilder(Clone); show TechGoalUI/Text; " + Money);

        // Each kind of work area must be listed indented under the dumped mission builder.
        foreach (var area in new[] { "DelivererWorkArea", "ElevatorWorkArea", "EngineerWorkArea", "UnderConstructionWorkArea" })
            Assert.Contains($"  {area}(Clone)", screen);
        // The tech goal and the money were shown after the builder, so they are the last Text and
        // Amount in the dump.
        Assert.Equal("000/200", Shown(screen, "Text"));
        Assert.Equal("000", Shown(screen, "Amount"));
    }

    [Fact]
    public void Job02_HiredWorkersMakeMoneyAsTimeGoesBy()
    {
        // One open run, so both reads of the money come from the same session and its waits add
        // up.
        using (var run = new HostRun())
        {
            // Each area gets one worker: its indicator opens the hire popup, slot 0 is bought and
            // the popup closed.
            foreach (var area in new[] { "Deliverer", "Elevator", "Engineer" })
                run.Type($"wait 2; click {area}WorkArea(Clone)/WorkerAvailableIndicator; click UpgradeUI/Workers/Slot0/Available/BuyButton; click UpgradeUI/TopArea/CloseButton/Button");
            var first = ShownNumber(run.Type("wait 30; " + Money), "Amount");
            var second = ShownNumber(run.Type("wait 30; " + Money), "Amount");

            Assert.True(0 < first && first < second, $"money {first}, then {second}");
        }
    }

    [Fact]
    public void Job03_UpgradingPaysForLevelsAndHoldingRepeats()
    {
        // A fresh run would do too, but the tutorial's upgrade step turns holding off until the hangar is built anew.
        var screen = HostRun.Play(OpenEngineerPopup + "; show UpgradeUI; click UpgradeUI/BottomArea/UpgradeButton; show UpgradeUI/Level; " +
            "option GetMoneyPower 1; option GetMoney; click UpgradeUI/BottomArea/UpgradeButton; show UpgradeUI/Level; " + Money + "; " +
            "click UpgradeUI/TopArea/CloseButton/Button; down EngineerWorkAreaUI(Clone)/UpgradeButton; wait 3; up EngineerWorkAreaUI(Clone)/UpgradeButton; " +
            "show EngineerWorkAreaUI(Clone)/Level", SaveAfterTutorial());

        // The X1 toggle is the one selected when the popup opens.
        Assert.Contains("X1 [ValuedToggle on]", screen);
        Assert.Contains("Cost \"8.8\"", screen);
        // One level short of the next boost level earns no hard-currency bonus.
        Assert.Contains("Bonus \"\"", screen);
        Assert.Contains("UpgradeButton [ButtonBehaviourUI off]", screen);
        // The level in the first full dump, after the click made with no money (refused), and
        // after the click paid for with the debug money.
        Assert.Equal(new[] { "lvl 1", "lvl 1", "lvl 2" }, Regex.Matches(screen, "Level \"(lvl \\d+)\"").Select(m => m.Groups[1].Value));
        // The money left after the one paid level.
        Assert.Equal("991", Shown(screen, "Amount"));
        // The last Level is the work area's own, shown as a bare number; holding the button three
        // seconds must lift it far past the single-click levels.
        Assert.True(int.Parse(Shown(screen, "Level")) > 10, screen);
    }

    [Fact]
    public void Job04_AFourthWorkerIsHiredForItsPrice()
    {
        var screen = HostRun.Play("option SkipTutorial; option FillWorkers; option GetMoneyPower 1; option GetMoney; " + OpenEngineerPopup +
            "; click UpgradeUI/Toggles/X10; click UpgradeUI/BottomArea/UpgradeButton; show UpgradeUI/Workers/Slot1; " + Money +
            "; show UpgradeUI/WorkAreaInfo/LoadUp; click UpgradeUI/Workers/Slot1/Available/BuyButton; show UpgradeUI/Workers/Slot1; " + Money +
            "; show UpgradeUI/WorkAreaInfo/LoadUp; show EngineerWorkArea(Clone)");

        // Shown returns the last Price printed, which must be 200.
        Assert.Equal("200", Shown(screen, "Price"));
        Assert.Contains("  Occupied", screen);
        // The first Amount, read before buying, less the 200 paid must equal the last Amount; the
        // pattern only reads amounts made of digits.
        Assert.Equal(ShownNumber(screen, "Amount") + 200, double.Parse(Regex.Matches(screen, "Amount \"(\\d+)\"")[0].Groups[1].Value));
        Assert.Equal(2, Regex.Matches(screen, "EngineerWorker\\(Clone\\)").Count);
        // The load a worker gains from the upgrade does not grow with the number of workers.
        Assert.Single(Regex.Matches(screen, "LoadUp \"([^\"]*)\"").Select(m => m.Groups[1].Value).Distinct());
    }

    [Fact]
    public void Job05_ABoostRunsItsTimeOnTheRealClockThenCoolsDown()
    {
        // Held open because the boost runs on the real clock and the test sleeps between commands.
        using (var run = new HostRun())
        {
            var on = run.Type("option SkipTutorial; option FillWorkers; click DelivererWorkAreaUI(Clone)/BoostButton; show DelivererWorkAreaUI(Clone)/BoostButton; " +
                "down DelivererWorkAreaUI(Clone)/UpgradeButton; up DelivererWorkAreaUI(Clone)/UpgradeButton; show UpgradeUI/Workers/Slot0/Occupied/Timer");
            // The timer reads as minutes and seconds, e.g. "2m 5s", which gives a sleep of 126.5
            // s: the time left plus 1.5 s so the boost has ended.
            var left = Regex.Match(Shown(on, "Timer"), "(\\d+)m (\\d+)s");

            Assert.Matches(@"BoostButton \[Button\]\s+On", on);
            Thread.Sleep(TimeSpan.FromSeconds(int.Parse(left.Groups[1].Value) * 60 + int.Parse(left.Groups[2].Value) + 1.5));
            // The popup opened to read the timer is closed first, and a second of game time passes
            // before the button is shown again.
            Assert.Matches(@"BoostButton \[Button off\]\s+Off", run.Type("click UpgradeUI/TopArea/CloseButton/Button; wait 1; show DelivererWorkAreaUI(Clone)/BoostButton"));
        }
    }

    [Fact]
    public void Job06_AFloorUnlockedWithHardCurrencyAfterConfirmingCompletesTheNewFloorObjective()
    {
        var screen = HostRun.Play("option SkipTutorial; click UnderConstructionWorkAreaUI(Clone)/UpgradeFloor; show UnderConstructionWorkAreaUI(Clone); " +
            "click UnderConstructionWorkAreaUI(Clone)/HardCurrencyUpgrade; show HardCurrencyConfirmationUI; click HardCurrencyConfirmationUI/ConfirmButton; " +
            HardCurrency + "; show ScrollContent");

        Assert.Contains("UpgradeFloor [ButtonBehaviourUI off]", screen);
        // The last Cost printed is the hard-currency price of the floor.
        Assert.Equal("5", Shown(screen, "Cost"));
        // The hard currency left once that price is paid.
        Assert.Equal("15", Shown(screen, "Amount"));
        // Only the text after the last ScrollContent dump is searched, so areas listed in earlier
        // dumps do not count.
        Assert.DoesNotContain("UnderConstructionWorkAreaUI", screen.Substring(screen.LastIndexOf("ScrollContent", StringComparison.Ordinal)));
        Assert.Contains("current_substate_name=BuildObjectiveState", screen);
    }

    [Fact]
    public void Job07_AMissionBuildsFuelsAndLaunchesItsRocketThenTheNextBegins()
    {
        using (var run = new HostRun())
        {
            // Held open across two Type calls: the first fuels the rocket, the second launches it
            // and continues into the next mission.
            var fuelled = run.Type("option SkipTutorial; option GetMoneyPower 1; option GetMoney; click UnderConstructionWorkAreaUI(Clone)/UpgradeFloor; " +
                "show FuelGoalUI/Time; wait 62; show FuelGoalUI/Time; show LaunchRocket");
            var ended = run.Type("click LaunchRocket/LaunchButton; wait 40; show EndGameUI; click EndGameUI/ContinueButton; show ScrollContent; show TechGoalUI/Text");

            // The first fuel time shown is still a countdown of the form "Xm YYs"; after the 62 s
            // wait the last one reads MAX.
            Assert.Matches("Time \"\\dm \\d\\ds\"", fuelled);
            Assert.Equal("MAX", Shown(fuelled, "Time"));
            Assert.Contains("LaunchButton [Button]", fuelled);
            Assert.Equal("EYES IN THE SKY", Shown(ended, "NextMission"));
            // The new mission's tech goal starts again at zero of its own target.
            Assert.Equal("000/800", Shown(ended, "Text"));
            Assert.Equal(2, Regex.Matches(ended, "EngineerWorkAreaUI").Count);
        }
    }

    [Fact]
    public void Job08_AnAdFillsTheFuelTank()
    {
        // One objective skip passes the build, so the fuel goal is current when the ad is watched.
        var screen = HostRun.Play("option SkipTutorial; option SkipCurrentObjective; show FuelGoalUI/Time; click FuelGoalUI/AdButton; show FuelGoalUI; show LaunchRocket");

        // The tank goes from a countdown to MAX with the ad alone, with no wait between.
        Assert.Matches("Time \"\\dm \\d\\ds\"", screen);
        Assert.Equal("MAX", Shown(screen, "Time"));
        Assert.Contains("LaunchButton [Button]", screen);
    }

    [Fact]
    public void Job09_TappedCoinsOfTheLaunchPayHardCurrencyAndSkipEndsIt()
    {
        // Two skips pass building and fuelling so the rocket can launch; the eight-second wait
        // comes before the coin is tapped.
        var screen = HostRun.Play("option SkipTutorial; option SkipCurrentObjective; option SkipCurrentObjective; click LaunchRocket/LaunchButton; wait 8; " +
            HardCurrency + "; down Coin(Clone); show MinigameUI/Score; " + HardCurrency + "; click MinigameUI/SkipButton; show EndGameUI/NextMission");

        Assert.Equal("1/10", Shown(screen, "Score"));
        // Hard currency before and after the one tapped coin: it pays one.
        Assert.Equal(new[] { "20", "21" }, Regex.Matches(screen, "Amount \"(\\d+)\"").Select(m => m.Groups[1].Value));
        Assert.Equal("EYES IN THE SKY", Shown(screen, "NextMission"));
    }

    [Fact]
    public void Job10_AnAdDoublesTheIncomeForFourHours()
    {
        var screen = HostRun.Play("option FillWorkers; wait 60; " + Money + "; click CommandTable/AdBoostButton; click AdBoostConfirmationUI/WatchButton; " +
            "show AdBoostConfirmationUI/TimeLeft; wait 60; " + Money, SaveAfterTutorial());
        // One amount read before the boost and one after the boosted minute; only amounts of
        // digits and points are read.
        var amounts = Regex.Matches(screen, "Amount \"([\\d.]+)\"").Select(m => double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();

        // Read right after watching, the four-hour boost has already started counting down.
        Assert.Equal("3h 59m", Shown(screen, "TimeLeft"));
        // The boosted minute must earn more than 1.5 times the first, below a clean doubling; with
        // 60 earned in the first minute the second must add over 90, where doubling gives 120.
        Assert.True(amounts[1] - amounts[0] > 1.5 * amounts[0], $"money {amounts[0]} in the first minute, {amounts[1] - amounts[0]} in the boosted one");
    }

    [Fact]
    public void Job11_OnReturnTheOfflineEarningsAreCollected()
    {
        var folder = HostRun.NewSaveFolder();
        HostRun.Play("option SkipTutorial; option FillWorkers", folder);
        // Eleven real seconds pass between the saving run and the returning one, which is the time
        // away the reward is measured from.
        Thread.Sleep(TimeSpan.FromSeconds(11));
        var screen = HostRun.Play("show Popups/IdleGainUI; click IdleGainUI/CollectButton; show Popups; " + Money, folder);

        Assert.True(ShownNumber(screen, "Gain") > 0, screen);
        // The money after collecting must match the gain shown, within 2% of the gain.
        Assert.Equal(ShownNumber(screen, "Gain"), ShownNumber(screen, "Amount"), ShownNumber(screen, "Gain") * 0.02);
        // The popup appears in its own dump only, so after collecting the Popups dump no longer
        // lists it.
        Assert.Single(Regex.Matches(screen, "IdleGainUI"));
    }

    [Fact]
    public void Job12_ATappedDropPaysItsPrize()
    {
        // Under the income ad boost, so the prize shown with its "(2x)" is the one paid.
        var screen = HostRun.Play("option FillWorkers; click CommandTable/AdBoostButton; click AdBoostConfirmationUI/WatchButton; wait 22; " +
            "show MissionBuilder(Clone)/DropItem(Clone); " + Money + "; down MissionBuilder(Clone)/DropItem(Clone); show MissionBuilder(Clone)/DropItem(Clone)/Prize; " +
            Money, SaveAfterTutorial());
        // One amount before tapping the drop and one after.
        var amounts = Regex.Matches(screen, "Amount \"([\\d.]+)\"").Select(m => double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
        // The prize text must be a number followed by " (2x)".
        var prize = Regex.Match(Shown(screen, "Prize"), "^([\\d.]+) \\(2x\\)$");

        Assert.Contains("  Background", screen);
        Assert.True(prize.Success, screen);
        // Money after the tap is money before plus the prize shown, within 0.2 for the rounding of
        // displayed values.
        Assert.Equal(amounts[0] + double.Parse(prize.Groups[1].Value, CultureInfo.InvariantCulture), amounts[1], 0.2);
    }
}
