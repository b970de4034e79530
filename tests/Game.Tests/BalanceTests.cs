using UnityEngine;
using Xunit;

public class BalanceTests
{
    private static readonly HangarIdentification First = HangarIdentification.FirstHangar;

    public BalanceTests()
    {
        BetterStreamingAssets.Initialize();
    }

    [Fact]
    public void EngineerLevelsChainFromTheHangarBaseValues()
    {
        var database = BalanceDatabase.Instance;

        Assert.Equal(8, database.GetEngineerBalance(First, 0, 0).GetUpgradeCost().ToDouble(), 6);
        Assert.Equal(8.8, database.GetEngineerBalance(First, 0, 1).GetUpgradeCost().ToDouble(), 6);
        Assert.Equal(10.8, database.GetEngineerBalance(First, 0, 1).GetLoadCapacity().ToDouble(), 6);
        // The second floor starts from the first floor's base times the new-floor multipliers.
        Assert.Equal(32, database.GetEngineerBalance(First, 1, 0).GetUpgradeCost().ToDouble(), 6);
        Assert.Equal(2.16, database.GetEngineerBalance(First, 0, 1).GetTechPerSecond(1).ToDouble(), 6);
    }
}
