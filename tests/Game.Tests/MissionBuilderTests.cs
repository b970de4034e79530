/*
 * Starts a new game by loading the main scene and checks which floors a tower rebuilt one level
 * higher gets, and that a rocket asked for one floor still has a payload.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionBuilderTests
{
    [Fact]
    public void ATowerBuiltAgainHigherTurnsItsOldTopIntoAWorkingFloor()
    {
        Session.NewGame();
        var builder = GameContext.Current.Mission.MissionBuilder;
        builder.Build(GameContext.Current.GameInfo.Level + 1);

        // The two working floors come first and the floor still under construction last.
        Assert.Equal(new[] { "EngineerWorkArea", "EngineerWorkArea", "UnderConstructionWorkArea" }, builder.Floors.Select(floor => floor.GetType().Name));
        Assert.Equal(2, builder.Elevator.Workbenches.Count);
    }

    [Fact]
    public void ARocketAskedForOneFloorStillGetsItsPayload()
    {
        Session.NewGame();
        var rocket = Object.Instantiate(Resources.Load<Rocket>("Hangar/Rocket/Rocket"));
        rocket.BuildRocket(1, null);

        Assert.NotNull(rocket.Payload);
    }
}
