/*
 * Checks that repeated ad triggers push the income boost's end no further ahead than its maximum
 * span from now.
 */
using System;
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
    public void AdsExtendTheBoostUpToADayAhead()
    {
        var game = new GameInfo(new GameInfoModel());
        var boost = game.AdBoost;

        for (int i = 0; i < 10; i++) boost.TriggerAdMultiplier(null);
        // The lower bound accepts an end up to a minute short of the maximum span.
        Assert.InRange(DateTime.FromBinary(game.IncomeAdBoostEndTime) - DateTime.UtcNow, boost.MaxBoostTime - Minute, boost.MaxBoostTime);
    }
}
