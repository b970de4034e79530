/*
 * Specialises ObjectiveState for rocket-build sub-objectives: State exposes the sub-stage, and
 * Start stores the objective on the game through SetRocketBuildObjective.
 */
using Lormero;
using UnityEngine;

public abstract class SubObjectiveState : ObjectiveState<RocketBuildObjective>
{
    public SubObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder) : base(game, UI, missionBuilder) { }

    public RocketBuildObjectiveStateEnum State => CurrentObjective.state;

    protected override void SetGameGoal(RocketBuildObjective objective)
    {
        game.SetRocketBuildObjective(objective);
    }
}
