/*
 * Runs the chain of main objective states. The constructor builds the saved state by reflection,
 * steps past a mission-end state, and wires the state's progress to the UI and its completion to
 * NextGoal. StartProgress must be called to begin the active state. When a state completes or the
 * end-game button is clicked, NextGoal swaps in that state's successor, starts it and raises
 * OnObjectiveCompleted with the finished state's enum.
 */
using System;
using Lormero;

public class ObjectiveManager
{
	private MainObjectiveState currentObjectiveState;

	private GameInfo game;
	private RocketUI UI;
	private MissionBuilder missionBuilder;
	public event Action<ObjectiveStateEnum> OnObjectiveCompleted;

	public ObjectiveManager(GameInfo game, RocketUI UI, MissionBuilder missionBuilder)
	{
		this.game = game;
		this.UI = UI;
		this.missionBuilder = missionBuilder;
		UI.EndGameClick += NextGoal;
		MainObjectiveState goal = GetCurrentObjectiveState();
		if (goal is MissionEndObjectiveState)
		{
			// A saved mission-end state is replaced by its successor, so play resumes on the next
			// objective.
			goal = (MainObjectiveState)goal.NextState();
		}
		SetMissionGoal(goal);
	}

	public MainObjectiveState ActiveState
	{
		get
		{
			return currentObjectiveState;
		}
	}
	/// <summary>
	/// The end-game click and the current state's handlers are removed. Handlers added to earlier
	/// states by SetMissionGoal stay attached.
	/// </summary>
	public void OnDestroy()
	{
		UI.EndGameClick -= NextGoal;
		currentObjectiveState.OnUpdateProgress -= UI.UpdateGoal;
		currentObjectiveState.OnCompleteProgress -= NextGoal;
    }

    public void StartProgress()
    {
        currentObjectiveState.Start();
    }

    public void UpdateProgress(Number value)
    {
		// Timed objectives ignore progress passed in from outside.
		if (!currentObjectiveState.IsTimedObjective)
        {
            currentObjectiveState.UpdateProgress(value);
        }
    }

    private MainObjectiveState GetCurrentObjectiveState()
    {
		// The enum value's name must be a type name that Type.GetType can resolve, with a
		// (GameInfo, RocketUI, MissionBuilder) constructor; otherwise the type is null and
		// CreateInstance throws.
		Type stateType = Type.GetType(game.CurrentObjective.state.ToString());
		return (MainObjectiveState)Activator.CreateInstance(stateType, game, UI, missionBuilder);
    }

	private void SetMissionGoal(MainObjectiveState goal)
	{
		currentObjectiveState = goal;
		currentObjectiveState.OnUpdateProgress += UI.UpdateGoal;
		currentObjectiveState.OnCompleteProgress += NextGoal;
    }


	private void NextGoal()
	{
		NextGoal(false);
	}

	private void NextGoal(bool isFinalObjective)
	{
		// Read before switching, since the event must report the state that just finished.
		ObjectiveStateEnum completedState = currentObjectiveState.CurrentObjective.state;
		if (!isFinalObjective)
		{
			// The successor is cast to MainObjectiveState, so NextState must return one.
			SetMissionGoal((MainObjectiveState)currentObjectiveState.NextState());
			StartProgress();
		}

        OnObjectiveCompleted?.Invoke(completedState);
    }
}
