/*
 * Base state of a mission's objective state machine. Start marks the goal as pursued and writes
 * the objective into the game; UpdateProgress advances it and completes it once IsComplete holds;
 * CompleteProgress tears down UI and scene state and raises OnCompleteProgress with
 * isFinalObjective, after which the owner asks NextState for the successor.
 */
using System;
using Lormero;

public abstract class ObjectiveState<TObjective> where TObjective : Objective
{
    protected GameInfo game;
    protected RocketUI UI;
    protected MissionBuilder missionBuilder;
    protected bool isFinalObjective;
    /// <summary>
    /// False until Start and again after completion; while false, progress updates are ignored.
    /// </summary>
    protected bool pursuingGoal;

    public ObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder)
    {
        this.game = game;
        this.UI = UI;
        this.missionBuilder = missionBuilder;
    }

    public TObjective CurrentObjective { get; protected set; }
    public bool IsTimedObjective => CurrentObjective.isTimedObjective;

    public event Action<Number, Number> OnUpdateProgress;
    public event Action<bool> OnCompleteProgress;
    public event Action OnResetProgress;

    public abstract ObjectiveState<TObjective> NextState();
    public abstract void ShowUI();
    public abstract void RemoveUI();
    protected abstract void SetGameGoal(TObjective objective);

    public virtual void UpdateProgress(Number value)
    {
        if (!pursuingGoal) return;
        CurrentObjective.Update(value);
        RaiseOnUpdateProgress(CurrentObjective.current, CurrentObjective.goal);

        if (CurrentObjective.IsComplete) CompleteProgress();
    }

    public virtual void Start()
    {
        pursuingGoal = true;
        SetGameGoal(CurrentObjective);
    }

    public virtual void ResetProgress()
    {
        game.CurrentObjective.Reset();
        RaiseOnResetProgress();
    }

    public virtual void CompleteProgress()
    {
        // Cleared first so updates fired during teardown are ignored; RemoveUI runs before
        // DestroyMissionState, and listeners hear of completion last.
        pursuingGoal = false;
        RemoveUI();
        DestroyMissionState();
        RaiseOnCompleteProgress();
    }

    public virtual void BuildMissionState()
    {
        missionBuilder.Build(game.Level);
        missionBuilder.SetupConstructionTower();
        // NewFloorObjectiveState overrides this without the payload step.
        missionBuilder.CompleteRocketPayload();
    }

    public virtual void DestroyMissionState() { }

    protected void ShowCommonUI()
    {
        UI.CreateWorkAreaUI(missionBuilder.DelivererBase);
        UI.CreateAllWorkAreaUI();
        UI.CreateWorkAreaUI(missionBuilder.Elevator);
    }

    protected void RaiseOnUpdateProgress(Number current, Number max)
    {
        OnUpdateProgress?.Invoke(current, max);
    }

    protected void RaiseOnResetProgress()
    {
        OnResetProgress?.Invoke();
    }

    protected void RaiseOnCompleteProgress()
    {
        // RocketBuildObjectiveState.CompleteSubProgress reads this flag to either complete itself
        // or move to the next sub-state.
        OnCompleteProgress?.Invoke(isFinalObjective);
    }
}
