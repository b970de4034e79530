using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class IdleRewardManagerTests : IDisposable
{
    public IdleRewardManagerTests()
    {
        if (ApplicationSession.Instance == null) ApplicationSession.Setup();
    }

    public void Dispose() => EngineLoop.Reset();

    [Fact]
    public void TheDelivererRateComesFromTheDelivererTable()
    {
        // Floor 2 (6.48/s) and the elevator (2 × 5.45/s) outrun the level-1 deliverer:
        // 21.6 per load over a 5 s cycle is 4.32/s, a tenth of it while away.
        var model = new GameInfoModel
        {
            Elevator = new Floor(0) { Workers = Workers(2) },
            Deliver = new Floor(0) { Workers = Workers(1) },
            Floors = new List<Floor> { new Floor(1) { Workers = Workers(1) } },
        };

        Assert.Equal(0.432, IdleRewardManager.GetMoneyRewardPerSecond(new GameInfo(model)).ToDouble(), 6);
    }

    [Fact]
    public void AnAdBoostStillRunningOnReturnDoublesAllTheTimeAway()
    {
        // 100 s away at 0.432/s, the boost ending 30 s after the return.
        var now = DateTime.UtcNow;
        var game = new GameInfo(new GameInfoModel
        {
            Elevator = new Floor(0) { Workers = Workers(2) },
            Deliver = new Floor(0) { Workers = Workers(1) },
            Floors = new List<Floor> { new Floor(1) { Workers = Workers(1) } },
            LastGameTime = now.AddSeconds(-100).ToBinary(),
            IncomeAdBoostEndTime = now.AddSeconds(30).ToBinary(),
        });

        Assert.Equal(86.4, new IdleRewardManager(now, game).GetMoneyReward().ToDouble(), 3);
    }

    [Fact]
    public void ANewGameSavedAtTheEndOfItsSessionOffersNoOfflineReward()
    {
        // A game begun a minute ago, saved as the session ends.
        var game = new GameInfo(new GameInfoModel { LastGameTime = DateTime.UtcNow.AddMinutes(-1).ToBinary() });
        ApplicationSession.Instance.SaveHangar(game);

        Assert.False(new IdleRewardManager(DateTime.UtcNow, game).IdleIntervalPassed);
    }

    private static List<WorkerInfo> Workers(int count) => Enumerable.Range(0, count).Select(_ => new WorkerInfo()).ToList();
}
