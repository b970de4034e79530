/*
 * Specialises ObjectiveState for main objectives: State exposes the objective's stage, and Start
 * records the objective on the game through SetObjective.
 */
using Lormero;
using UnityEngine;

public abstract class MainObjectiveState : ObjectiveState<MainObjective>
{
    public MainObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder) : base(game, UI, missionBuilder) { }

    public ObjectiveStateEnum State => CurrentObjective.state;

    protected override void SetGameGoal(MainObjective objective)
    {
        game.SetObjective(objective);
    }
}
