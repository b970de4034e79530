using System.Linq;
using UnityEngine;
using Xunit;

public class ElevatorWorkerTests
{
    [Fact]
    public void TripsFromAnEmptySourceBringTheFloorsNothing()
    {
        // A new game, every slot filled.
        Session.NewGame();
        SROptions.Current.FillWorkers();
        var builder = GameContext.Current.Mission.MissionBuilder;
        var elevator = builder.Elevator;
        EngineLoop.Run(15);

        // From here on only the elevator moves load, and its source stays empty.
        builder.DelivererBase.StopWork();
        foreach (var floor in builder.Floors) floor.StopWork();
        elevator.WorkBenchSource.SubtractLoad(elevator.WorkBenchSource.CurrentLoad);
        EngineLoop.Run(10);
        int trips = 0;
        elevator.OnWorkCycleCompleted += () => trips++;
        double floorsLoad = elevator.Workbenches.Sum(bench => bench.CurrentLoad.ToDouble());
        EngineLoop.Run(15);

        Assert.True(trips >= 2);
        Assert.Equal(floorsLoad, elevator.Workbenches.Sum(bench => bench.CurrentLoad.ToDouble()));
    }
}
