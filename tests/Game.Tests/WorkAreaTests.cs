/*
 * Tests an engineer work area inside a fresh game context. The constructor sets up the application
 * session and installs a new GameContext, and Dispose clears that context and resets the engine
 * loop, so each test starts without the previous one's state. Helpers build an area from bare
 * GameObjects, fill its private fields by reflection, and draw workers from the balance database.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WorkAreaTests : IDisposable
{
    public WorkAreaTests()
    {
        // The session is created only when none exists yet, because it outlives each test.
        if (ApplicationSession.Instance == null) ApplicationSession.Setup();
        SetCurrentContext(new GameContext(new GameInfo(new GameInfoModel())));
    }

    public void Dispose()
    {
        SetCurrentContext(null);
        EngineLoop.Reset();
    }

    [Fact]
    public void ReplacingAWorkerKeepsTheOtherSlotsSavedWorker()
    {
        // Level 10 gives an engineer floor two slots.
        var floor = new Floor(0) { Level = 10, Workers = { NewWorker(), NewWorker() } };
        var area = NewEngineerArea();
        area.Setup(floor);

        // Once slot 0 is replaced, slot 1's worker comes first in the live list.
        var replacement = NewWorker();
        Assert.True(area.TryChangeWorker(replacement, 0, out _));
        Assert.True(area.TryChangeWorker(NewWorker(), 1, out _));

        // The floor's saved list must still hold the replacement at index 0, whatever order the
        // live list has.
        Assert.Same(replacement, floor.Workers[0]);
    }

    [Fact]
    public void AnUpgradeCostBoostLowersThePriceShownAndPaidForLevels()
    {
        // Cleo's boost makes upgrades cost 0.8 of the price while it runs.
        var area = NewEngineerArea();
        area.Setup(new Floor(0) { Level = 1, Workers = { new WorkerInfo(BalanceDatabase.Instance.GetWorker("platform_3")) } });
        // The price is read before the boost starts, so it is the unboosted one.
        var price = area.GetUpgradeCost(1);
        area.TriggerWorkAreaBoost(DateTime.UtcNow);

        // Compared to six decimal places: a price of 100 should become 80.
        Assert.Equal(0.8 * price.ToDouble(), area.GetUpgradeCost(1).ToDouble(), 6);
    }

    private static WorkerInfo NewWorker() => BalanceDatabase.Instance.GenerateRandomWorker("Platform");

    /// <summary>The objects an engineer floor's prefab gives the code: source bench, slot indicator, worker prefab.</summary>
    private static EngineerWorkArea NewEngineerArea()
    {
        var worker = new GameObject("Worker");
        worker.SetActive(false);
        var area = new GameObject("Floor").AddComponent<EngineerWorkArea>();
        area.WorkBenchSource = new GameObject("Source").AddComponent<WorkBench>();
        // Private fields declared on base classes are not found through the derived type, so each
        // lookup names the declaring class.
        SetField(area, typeof(WorkArea<EngineerWorker>), "workerPrefab", worker.AddComponent<EngineerWorker>());
        SetField(area, typeof(BaseWorkArea), "workerAvailableIndicator", new GameObject("Indicator").AddComponent<WorkerAvailableIndicator>());
        return area;
    }

    private static void SetField(object target, Type owner, string name, object value) =>
        owner.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Current is static, so its setter is invoked with a null target.
    /// </summary>
    private static void SetCurrentContext(GameContext context) =>
        typeof(GameContext).GetProperty(nameof(GameContext.Current)).SetValue(null, context);
}
