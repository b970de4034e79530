/*
 * Runs the rocket build step as a final sub-objective. Start runs the base start and the
 * mission-state step, shows the tech goal and common UI, then reports zero progress. NextState
 * resets the game's current objective and moves on to a new floor objective.
 */
using Lormero;

public class BuildObjectiveState : SubObjectiveState
{
	public BuildObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder) : base(game, UI, missionBuilder)
	{
		isFinalObjective = true;
		CurrentObjective = new RocketBuildObjective(game.HangarId, game.RealLevel, game.CurrentRocketBuildObjective.current, false, RocketBuildObjectiveStateEnum.BuildObjectiveState);
    }

    public override ObjectiveState<RocketBuildObjective> NextState()
    {
        game.CurrentObjective.Reset();
        return new NewFloorObjectiveState(game, UI, missionBuilder);
    }
	public override void Start()
	{
		base.Start();
		BuildMissionState();
		ShowUI();
		UpdateProgress(Number.Zero);
    }
	public override void ShowUI()
	{
		UI.ShowTechGoalUI();
		ShowCommonUI();
    }

	public override void RemoveUI()
	{
		UI.HideTechGoalUI();
    }
}
