/*
 * Waits for the player to launch the rocket: the goal is infinite and progress updates are
 * ignored, so only LaunchRocketClick completes it. It shows the fuel goal as completed with
 * boosting off and leads to MissionEndObjectiveState.
 */
using Lormero;

public class RocketLaunchObjectiveState : MainObjectiveState
{
    public RocketLaunchObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder) : base(game, UI, missionBuilder)
    {
        CurrentObjective = new MainObjective(Number.Infinity, false, ObjectiveStateEnum.RocketLaunchObjectiveState);
    }

    public override ObjectiveState<MainObjective> NextState()
    {
        game.CurrentObjective.Reset();
        AnalyticsManager.LevelState(ObjectiveStateEnum.RocketLaunchObjectiveState, RocketBuildObjectiveStateEnum.None, game.RealLevel);
        AnalyticsManager.LevelState(ObjectiveStateEnum.MissionEndObjectiveState, RocketBuildObjectiveStateEnum.None, game.RealLevel);
        return new MissionEndObjectiveState(game, UI, missionBuilder);
    }

    public override void Start()
    {
        base.Start();
        BuildMissionState();
        ShowUI();
        UI.LaunchRocketClick += CompleteProgress;
    }

    /// <summary>
    /// Empty, so no progress value can complete this stage.
    /// </summary>
    public override void UpdateProgress(Number value)
    {
    }

    public override void ShowUI()
    {
        UI.ShowGoalCompleted();

        UI.ShowFuelGoalUI();
        UI.FuelGoalUI.SetGoalComplete();
        UI.FuelGoalUI.SetBoostActive(false);

        ShowCommonUI();
    }

    public override void RemoveUI()
    {
        UI.HideFuelGoalUI();
        UI.HideGoalCompleted();

        // Turns off the upgrade-floor button on every work area UI when leaving.
        foreach (WorkAreaUI workAreaUI in UI.AreaUiDictionary.Values)
        {
            workAreaUI.SetUpgradeFloorButtonActive(false);
        }
    }
}
