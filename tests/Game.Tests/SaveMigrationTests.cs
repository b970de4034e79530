using System;
using System.Linq;
using System.Reflection;
using Lormero;
using UnityEngine;
using Xunit;

public class SaveMigrationTests : IDisposable
{
    public void Dispose() => Session.Restart(PlayerPrefs.DeleteAll);

    [Fact]
    public void A140SaveResumesFuellingWithWorkersOnFloorsNumberedFromZero()
    {
        var session = Session.Restart(SaveArchive.SwitchTo1_4_0);
        var first = Persistence.LoadHangar(HangarIdentification.FirstHangar);
        var second = Persistence.LoadHangar(new HangarIdentification(0, 1));

        Assert.True(Persistence.LoadedVersion == new SemanticVersion("1.4.0"));
        Assert.Equal(new HangarIdentification(0, 1), session.CurrentHangar);
        // State 1 is the fuel state and, under it, the finished build.
        Assert.Equal(ObjectiveStateEnum.FuelObjectiveState, first.CurrentObjective.state);
        Assert.Equal(RocketBuildObjectiveStateEnum.BuildObjectiveState, first.CurrentRocketBuildObjective.state);
        // 1.5.0: tutorial step 10 is the end; a worker per threshold below the level (204 and 1; 301).
        Assert.True(session.Tutorial.Completed);
        Assert.Equal(Enumerable.Range(0, 6), first.Floors.Select(floor => floor.FloorNumber));
        Assert.Equal(new[] { 3, 1 }, second.Floors.Select(floor => floor.Workers.Count));
        Assert.Equal(3, second.Deliver.Workers.Count);
        Assert.Single(second.Elevator.Workers);
    }

    [Fact]
    public void A110SaveBecomesTheFirstHangarWithItsOldStateRenumbered()
    {
        var session = Session.Restart(SaveArchive.SwitchTo1_1_0);
        var game = Persistence.LoadHangar(HangarIdentification.FirstHangar);

        // Old state 1, the build step, is now the build sub-state of rocket building.
        Assert.Equal(ObjectiveStateEnum.RocketBuildObjectiveState, game.CurrentObjective.state);
        Assert.Equal(RocketBuildObjectiveStateEnum.BuildObjectiveState, game.CurrentRocketBuildObjective.state);
        Assert.Equal(10000, game.CurrentRocketBuildObjective.goal.ToDouble(), 6);
        Assert.Equal(new Number(1, 25), session.GetPlanetCurrency(0));
        // Old level 4 is two rockets launched.
        Assert.Equal(2, session.TotalRocketsLaunched);
        Assert.True(session.Tutorial.Completed);
        Assert.Equal(new[] { 3, 1, 3, 1 }, game.Floors.Select(floor => floor.Workers.Count));
    }
}

/// <summary>
/// Starts the game's session as a new process does over the saves writeSaves leaves: the engine, Persistence's
/// caches and ApplicationSession.Instance are statics the code never resets, so they are cleared here.
/// </summary>
internal static class Session
{
    public static ApplicationSession Restart(Action writeSaves)
    {
        EngineLoop.Reset();
        foreach (var field in typeof(Persistence).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            field.SetValue(null, field.FieldType.IsGenericType ? Activator.CreateInstance(field.FieldType) : null);
        typeof(ApplicationSession).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        writeSaves();
        ApplicationSession.Setup();
        return ApplicationSession.Instance;
    }

    /// <summary>A new game, built when "Main" loads, as the engine starts it from another scene.</summary>
    public static void NewGame()
    {
        Restart(PlayerPrefs.DeleteAll);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main", UnityEngine.SceneManagement.LoadSceneMode.Single);
        EngineLoop.RunFrame();
    }
}
