using UnityEngine;
using Xunit;

public class BalanceTests
{
    /// <summary>
    /// Second is a hangar other than FirstHangar, so the mission fact can compare the tutorial
    /// table with the common one.
    /// </summary>
    private static readonly HangarIdentification First = HangarIdentification.FirstHangar;
    private static readonly HangarIdentification Second = new HangarIdentification(0, 1);

    public BalanceTests()
    {
        BetterStreamingAssets.Initialize();
    }

    [Fact]
    public void EngineerLevelsChainFromTheHangarBaseValues()
    {
        var database = BalanceDatabase.Instance;

        // Level 0 gives the base cost, 8. Level 1 multiplies it once by 1.1 for 8.8, and
        // multiplies the load capacity of 10 once by 1.08 for 10.8.
        Assert.Equal(8, database.GetEngineerBalance(First, 0, 0).GetUpgradeCost().ToDouble(), 6);
        Assert.Equal(8.8, database.GetEngineerBalance(First, 0, 1).GetUpgradeCost().ToDouble(), 6);
        Assert.Equal(10.8, database.GetEngineerBalance(First, 0, 1).GetLoadCapacity().ToDouble(), 6);
        // The second floor starts from the first floor's base times the new-floor multipliers.
        Assert.Equal(32, database.GetEngineerBalance(First, 1, 0).GetUpgradeCost().ToDouble(), 6);
        // The argument here is 1; the expected 2.16 is a fifth of the 10.8 load capacity at the
        // same level.
        Assert.Equal(2.16, database.GetEngineerBalance(First, 0, 1).GetTechPerSecond(1).ToDouble(), 6);
        // Each band's multipliers start at its first level; its bonus applies at that level only:
        // 10 × 1.08^10 × 1.5 at level 10, then × 1.08 at level 11; cost 8 × 1.1^24 × 1.09 at level 25.
        Assert.Equal(32.383875, database.GetEngineerBalance(First, 0, 10).GetLoadCapacity().ToDouble(), 6);
        Assert.Equal(34.974585, database.GetEngineerBalance(First, 0, 11).GetLoadCapacity().ToDouble(), 6);
        Assert.Equal(85.889669, database.GetEngineerBalance(First, 0, 25).GetUpgradeCost().ToDouble(), 6);
        // A float is compared exactly, with no precision given, so any rounding in how it is
        // stored or computed makes this fail.
        Assert.Equal(2.8f, database.GetEngineerBalance(First, 0, 25).RoundTripTime);
    }

    [Fact]
    public void ElevatorAndDelivererLevelsChainFromTheirHangarsBaseValues()
    {
        var database = BalanceDatabase.Instance;

        // Level 0 returns the second hangar's base cost unchanged, and the level-25 figures below
        // grow from it.
        Assert.Equal(150, database.GetElevatorBalance(Second, 0).GetUpgradeCost().ToDouble(), 6);
        // 150 × 1.1^24 × 1.09 and 200 × 1.08^24 × 1.07: the band from 25 on has its own multipliers.
        Assert.Equal(1610.431292, database.GetElevatorBalance(Second, 25).GetUpgradeCost().ToDouble(), 6);
        Assert.Equal(1357.012678, database.GetDelivererBalance(Second, 25).GetLoadCapacity().ToDouble(), 6);
    }

    [Fact]
    public void WorkerCountsGrowAtTheLevelsOfTheirBands()
    {
        var database = BalanceDatabase.Instance;
        var engineer = database.GetEngineerBalance(First, 0, 9);
        var deliverer = database.GetDelivererBalance(First, 24);

        // The worker count equals how many entries of WorkerCountIncreaseLevels are at or below
        // the level. Level 9 passes only 0, giving 1, and level 10 passes 0 and 10, giving 2. For
        // deliverers the jump comes at 25, and MaxWorkers equals the list's length: 5 and 3.
        Assert.Equal(1, engineer.WorkerCount);
        Assert.Equal(2, database.GetEngineerBalance(First, 0, 10).WorkerCount);
        Assert.Equal(5, engineer.MaxWorkers);
        Assert.Equal(new[] { 0, 10, 25, 50, 100 }, engineer.WorkerCountIncreaseLevels);
        Assert.Equal(1, deliverer.WorkerCount);
        Assert.Equal(2, database.GetDelivererBalance(First, 25).WorkerCount);
        Assert.Equal(3, deliverer.MaxWorkers);
        Assert.Equal(new[] { 0, 25, 100 }, deliverer.WorkerCountIncreaseLevels);
    }

    [Fact]
    public void BoostLevelsPayTheHardCurrencyOfTheirBand()
    {
        var database = BalanceDatabase.Instance;
        var level30 = database.GetEngineerBalance(First, 0, 30);
        var last = database.GetEngineerBalance(First, 0, 1000);

        // Level 30 lies between the boost levels 25 and 50, and these two properties report them.
        Assert.Equal(25, level30.PreviousBoostLevel);
        Assert.Equal(50, level30.NextBoostLevel);
        Assert.Equal(3, database.GetEngineerBalance(First, 0, 50).HardCurrencyPerBoost);
        Assert.Equal(15, database.GetEngineerBalance(First, 0, 500).HardCurrencyPerBoost);
        // Past the last boost level there is no next one, which is shown as 0, while the hard
        // currency stays at the last band's 50.
        Assert.Equal(0, last.NextBoostLevel);
        Assert.Equal(50, last.HardCurrencyPerBoost);
    }

    [Fact]
    public void MissionsChainFromTheHangarsBaseGoals()
    {
        var database = BalanceDatabase.Instance;
        // The first hangar reads the tutorial table: goal 200 × 4^3, time 60 s + 3 × 30 s.
        var first = database.GetGameBalance(First, 3);
        // Any other hangar reads the common table: goal 2000 × 5, time 90 s + 30 s.
        var second = database.GetGameBalance(Second, 1);

        Assert.Equal(200, database.GetGameBalance(First, 0).GetScienceGoal().ToDouble(), 6);
        Assert.Equal(12800, first.GetScienceGoal().ToDouble(), 6);
        Assert.Equal(150, first.GetTimeRequirement(), 6);
        // 7680 is 0.6 of this mission's 12800 goal.
        Assert.Equal(7680, first.GetUnlockCost().ToDouble(), 6);
        Assert.Equal(5, first.FloorCount);
        Assert.Equal(10, first.HardCurrencyUnlockCost);
        Assert.Equal(10000, second.GetScienceGoal().ToDouble(), 6);
        Assert.Equal(120, second.GetTimeRequirement(), 6);
        // Past the last row the last mission stays.
        Assert.Equal(13, database.GetGameBalance(First, 99).Mission);
    }
}
