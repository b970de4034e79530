using System;
using Lormero;
using UnityEngine;
using Xunit;

public class IncomeAdBoostTests
{
    private static readonly TimeSpan Minute = TimeSpan.FromMinutes(1);

    public IncomeAdBoostTests()
    {
        Session.Restart(PlayerPrefs.DeleteAll);
    }

    [Fact]
    public void AnAdDoublesEarningsForFourHoursUpToADayAhead()
    {
        var game = new GameInfo(new GameInfoModel());
        var boost = game.AdBoost;
        bool started = false, finished = false;
        boost.OnAdBoostStart += () => started = true;

        game.MoneyManager.Earn(new Number(10));
        Assert.False(boost.IsActive);
        boost.TriggerAdMultiplier(result => finished = result);
        game.MoneyManager.Earn(new Number(10));

        Assert.True(finished && started && boost.IsActive);
        Assert.Equal(30, game.MoneyManager.Current.ToDouble(), 6);
        Assert.InRange(DateTime.FromBinary(game.IncomeAdBoostEndTime) - DateTime.UtcNow, boost.adMultiplierDuration - Minute, boost.adMultiplierDuration);
        for (int i = 0; i < 10; i++) boost.TriggerAdMultiplier(null);
        Assert.InRange(DateTime.FromBinary(game.IncomeAdBoostEndTime) - DateTime.UtcNow, boost.MaxBoostTime - Minute, boost.MaxBoostTime);
    }

    [Fact]
    public void ASavedBoostGoesOnAndEndsOnTime()
    {
        var game = new GameInfo(new GameInfoModel { IncomeAdBoostEndTime = DateTime.UtcNow.AddHours(1).ToBinary() });
        bool expired = false;
        game.AdBoost.OnAdBoostExpired += () => expired = true;

        Assert.Equal(2f, game.AdBoost.Multiplier);
        game.SetIncomeAdBoostEndTime(DateTime.UtcNow);
        EngineLoop.Run(1.5f);

        Assert.True(expired);
        Assert.Equal(1f, game.AdBoost.Multiplier);
    }
}
