/*
 * Runs the rocket-building main stage as a chain of sub-states. Its own objective has an infinite
 * goal, and progress, UI calls and events are forwarded to and relayed from the current sub-state.
 * A sub-state that completes without being final is replaced by its NextState; a final one
 * completes this stage, whose NextState is FuelObjectiveState.
 */
using Lormero;
using System;

public class RocketBuildObjectiveState : MainObjectiveState
{
    public RocketBuildObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder) : base(game, UI, missionBuilder)
    {
        CurrentObjective = new MainObjective(Number.Infinity, false, ObjectiveStateEnum.RocketBuildObjectiveState);
        CurrentSubObjectiveState = GetCurrentSubObjectiveState();
        SetupSubstate();
    }

    public SubObjectiveState CurrentSubObjectiveState { get; protected set; }
    public RocketBuildObjective CurrentSubObjective => CurrentSubObjectiveState.CurrentObjective;
    public RocketBuildObjectiveStateEnum SubState => CurrentSubObjectiveState.State;

    private SubObjectiveState GetCurrentSubObjectiveState()
    {
        var currentSubObjective = game.CurrentRocketBuildObjective;

        // A save resumed at mission end restarts building at NewFloorObjectiveState with a reset
        // sub-objective.
        if (game.CurrentObjective.state == ObjectiveStateEnum.MissionEndObjectiveState)
        {
            //Let's map the new MissionEndObjectiveState to a new RocketBuildObjectiveState!
            currentSubObjective.Reset();
            return new NewFloorObjectiveState(game, UI, missionBuilder);
        }

        // The sub-state class is found by the enum member's name, e.g. BuildObjectiveState
        // resolves to the class of that name, so a member used here must name a class with a
        // (GameInfo, RocketUI, MissionBuilder) constructor.
        var newStateType = Type.GetType(currentSubObjective.state.ToString());

        return (SubObjectiveState)Activator.CreateInstance(newStateType, game, UI, missionBuilder);
    }

    private void ClearSubState()
    {
        CurrentSubObjectiveState.OnUpdateProgress -= RaiseOnUpdateProgress;
        CurrentSubObjectiveState.OnResetProgress -= RaiseOnResetProgress;
        CurrentSubObjectiveState.OnCompleteProgress -= CompleteSubProgress;
    }

    private void SetupSubstate()
    {
        CurrentSubObjectiveState.OnUpdateProgress += RaiseOnUpdateProgress;
        CurrentSubObjectiveState.OnResetProgress += RaiseOnResetProgress;
        CurrentSubObjectiveState.OnCompleteProgress += CompleteSubProgress;
    }

    public override ObjectiveState<MainObjective> NextState()
    {
        game.CurrentObjective.Reset();
        // Clears stored ad-boost times so the next fuel stage starts without cooldown entries.
        game.ClearFuelObjectiveAdBoostUseTime();
        AnalyticsManager.LevelState(ObjectiveStateEnum.RocketBuildObjectiveState, RocketBuildObjectiveStateEnum.BuildObjectiveState, game.RealLevel);
        AnalyticsManager.LevelState(ObjectiveStateEnum.FuelObjectiveState, RocketBuildObjectiveStateEnum.None, game.RealLevel);
        return new FuelObjectiveState(game, UI, missionBuilder);
    }

    public void SetNextSubState()
    {
        // Handlers leave the old sub-state before it is swapped, and Start runs after subscribing
        // so its first progress event is relayed.
        ClearSubState();
        CurrentSubObjectiveState = (SubObjectiveState)CurrentSubObjectiveState.NextState();
        SetupSubstate();
        CurrentSubObjectiveState.Start();
    }

    public override void CompleteProgress()
    {
        // Unhooking first keeps late sub-state events from reaching listeners;
        // base.CompleteProgress then removes UI through the current sub-state.
        ClearSubState();

        base.CompleteProgress();
    }

    public void CompleteSubProgress(bool isFinalObjective)
    {
        if (isFinalObjective)
        {
            CompleteProgress();
        }
        else
        {
            SetNextSubState();
        }
    }

    public override void UpdateProgress(Number value)
    {
        CurrentSubObjectiveState.UpdateProgress(value);
    }

    public override void Start()
    {
        base.Start();
        CurrentSubObjectiveState.Start();
    }

    public override void ShowUI()
    {
        CurrentSubObjectiveState.ShowUI();
    }

    public override void RemoveUI()
    {
        CurrentSubObjectiveState.RemoveUI();
    }
}
