/*
 * Runs the rocket-building sub-stage in which a new floor is unlocked; it completes only when the
 * UI raises OnFloorUnlocked, not when progress reaches a goal. It adds an under-construction work
 * area for the newest floor, removes that floor's UI and builder entry on completion, then hands
 * over to BuildObjectiveState.
 */
using System.Linq;
using Lormero;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewFloorObjectiveState : SubObjectiveState
{
    public NewFloorObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder) : base(game, UI, missionBuilder)
    {
        CurrentObjective = new RocketBuildObjective(game.HangarId, game.RealLevel, game.CurrentRocketBuildObjective.current, false, RocketBuildObjectiveStateEnum.NewFloorObjectiveState);
    }

    /// <summary>
    /// Reports progress without checking IsComplete, so updates alone never end this stage.
    /// </summary>
    public override void UpdateProgress(Number value)
    {
        if (!pursuingGoal) return;
        CurrentObjective.Update(value);
        RaiseOnUpdateProgress(CurrentObjective.current, CurrentObjective.goal);
    }

    public override void Start()
    {
        base.Start();
        BuildMissionState();
        ShowUI();
        // Publishes the initial progress to listeners once the goal is set.
        UpdateProgress(Number.Zero);
        UI.OnFloorUnlocked += CompleteProgress;
    }

    public override void CompleteProgress()
    {
        // Unsubscribing first stops a second unlock event from completing the stage again.
        UI.OnFloorUnlocked -= CompleteProgress;
        base.CompleteProgress();
    }

    public override ObjectiveState<RocketBuildObjective> NextState()
    {
        AnalyticsManager.LevelState(ObjectiveStateEnum.RocketBuildObjectiveState, RocketBuildObjectiveStateEnum.NewFloorObjectiveState, game.RealLevel);
        AnalyticsManager.LevelState(ObjectiveStateEnum.RocketBuildObjectiveState, RocketBuildObjectiveStateEnum.BuildObjectiveState, game.RealLevel);
        return new BuildObjectiveState(game, UI, missionBuilder);
    }

    public override void RemoveUI()
    {
        UI.HideTechGoalUI();
        UI.RemoveWorkAreaUI(game.FloorCount - 1);
    }

    public override void ShowUI()
    {
        UI.ShowTechGoalUI();
        UI.CreateWorkAreaUI(missionBuilder.DelivererBase);
        UI.CreateAllWorkAreaUI();
        UI.CreateUnderConstructionWorkAreaUI(game.FloorCount - 1);
        UI.CreateWorkAreaUI(missionBuilder.Elevator);
    }

    public override void BuildMissionState()
    {
        missionBuilder.Build(game.Level);
        missionBuilder.SetupConstructionTower();
    }

    public override void DestroyMissionState()
    {
        base.DestroyMissionState();
        // A last floor still at level 0 is raised to 1 before the builder removes the floor at
        // index FloorCount - 1.
        BaseWorkArea lastFloor = missionBuilder.Floors.Last();
        if (lastFloor.Level == 0) lastFloor.UpgradeFloor(1);

        missionBuilder.RemoveFloor(game.FloorCount - 1);
    }
}
