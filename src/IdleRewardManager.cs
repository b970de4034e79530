/*
 * Computes and grants the offline reward for the time between the saved last game time and a given
 * start time. The per-second rate is the slowest of the three production stages, scaled by a
 * penalty. Seconds covered by a running ad boost are paid at the boost multiplier. Claiming adds
 * the money, advances the current objective and marks the reward claimed, and watching an ad to
 * completion doubles it.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Lormero;
using Random = UnityEngine.Random;

public class IdleRewardManager
{
    public const float IdleRewardMultiplier = 2f;
    public const float IdleTimeIntervalSeconds = 10f;
    public const float IdleRewardPenalty = 0.1f;
    
    DateTime initialTime;
    GameInfo gameInfo;

    public IdleRewardManager(DateTime initialTime, GameInfo gameInfo)
    {
        this.initialTime = initialTime;
        this.gameInfo = gameInfo;
    }

    /// <summary>
    /// Seconds from the saved LastGameTime to the session's start time; negative if the saved time
    /// is later.
    /// </summary>
    public double IdleTime => (initialTime - gameInfo.LastGameTimeDate).TotalSeconds;
    
    public DateTime IdleDateTime => initialTime.AddSeconds(IdleTime);
    
    /// <summary>
    /// Idle only when strictly more than 10 seconds have passed.
    /// </summary>
    public bool IdleIntervalPassed => IdleTime > IdleTimeIntervalSeconds;

    public static Number GetMoneyRewardPerSecond(GameInfo gameInfo)
    {
        var hangar = gameInfo.HangarId;
        var balance = BalanceDatabase.Instance;
        
        var elevatorBalance = balance.GetElevatorBalance(hangar, gameInfo.Elevator.Level);
        var elevatorIncomePerSecond = elevatorBalance?.GetTechPerSecond(gameInfo.Elevator.Workers.Count) ?? Number.Zero;

        var deliverBalance = balance.GetDelivererBalance(hangar, gameInfo.Deliverer.Level);
        var deliverIncomePerSecond = deliverBalance?.GetTechPerSecond(gameInfo.Deliverer.Workers.Count) ?? Number.Zero;

        var floorsIncomePerSecond = Mathn.Sum(gameInfo.Floors,
            x =>
            {
                var engineerBalance = balance.GetEngineerBalance(hangar, x.FloorNumber, x.Level);
                return engineerBalance?.GetTechPerSecond(x.Workers.Count) ?? Number.Zero;
            });

        // The slowest stage limits output: with floors summing to 50/s, elevator 30/s and
        // deliverer 40/s, the minimum is 30/s and the reward rate 3/s. A stage whose balance
        // lookup returns null contributes zero, which drops the rate to zero.
        var minIncomePerSecond = Mathn.Min(floorsIncomePerSecond, elevatorIncomePerSecond, deliverIncomePerSecond);
        return (minIncomePerSecond * IdleRewardPenalty);
    }

    public Number GetMoneyReward()
    {
        var adBoost = gameInfo.AdBoost;
        
        var boostEndTime = adBoost.BoostEndTimeUtc;
        var moneyPerSecond = GetMoneyRewardPerSecond(gameInfo);
        // Seconds of ad boost left when the idle time began, never below zero.
        var boostTimeLeft = Math.Max(0, (boostEndTime - gameInfo.LastGameTimeDate).TotalSeconds);
        var idleTime = IdleTime;

        // Splits idle time at the remaining boost: with 100 idle seconds and 30 boost seconds
        // left, 30 are boosted and 70 are not; with 20 idle seconds, all 20 are boosted.
        var boostedIdleTime = idleTime > boostTimeLeft 
            ? boostTimeLeft 
            : idleTime;
        
        var nonBoostedIdleTime = idleTime > boostTimeLeft
            ? idleTime - boostedIdleTime
            : 0;

        // At 3/s and a multiplier of 2, that example pays 3*30*2 = 180 plus 3*70 = 210, a total of
        // 390.
        var boostedReward = moneyPerSecond * boostedIdleTime * adBoost.Multiplier;
        var normalReward = moneyPerSecond * nonBoostedIdleTime;

        return boostedReward + normalReward;
    }

    public double GetTimeReward()
    {
        return IdleTime;
    }

    public void ApplyIdleRewardBoost()
    {
        AnalyticsManager.AdStart(AdSource.IdleReward);
        AdManager.DisplayAd(HandleAdResponse);
    }

    public void ApplyIdleReward()
    {
        ApplyIdleReward(1);
    }

    public void ApplyIdleRewardNoAnimation()
    {
        ApplyIdleReward(1, true);
    }

    public void ApplyIdleReward(float multiplier, bool skipAnimation = false)
    {
        var gameInfo = GameContext.Current.GameInfo;
        var currentObjective = gameInfo.CurrentObjective;

        // The total is divided by the ad boost multiplier before the given multiplier applies, so
        // with multiplier 1 and boost multiplier 2 the 390 above becomes 195.
        var idleReward = GetMoneyReward() * multiplier / (Number)gameInfo.AdBoost.Multiplier;

        gameInfo.MoneyManager.Earn(idleReward);
        Debug.Log($"Idle Reward: {idleReward.ToString()} Idle Time: {IdleTime} Idle/s: {GetMoneyRewardPerSecond(gameInfo)}");
        // Timed objectives advance by idle seconds, other objectives by the money earned.
        if (currentObjective.isTimedObjective)
        {
            currentObjective.Update((Number)GetTimeReward());
        }
        else
        {
            currentObjective.Update(idleReward);
        }
        
        gameInfo.SetIdleRewardClaimed(true);

        if (!skipAnimation)
        {
            ShowParticles();
        }
    }

    private void ShowParticles()
    {
        GameContext.Current.ParticlesManager.SoftParticles.CreateAndPlayRandomOrigin(Random.Range(40, 60));
        ApplicationSession.Instance.AudioManager.SoundEffectsManager.GainSoftCurrency();
    }

    /// <summary>
    /// Only clears the claimed flag; no money is granted here.
    /// </summary>
    public void StoreIdleReward()
    {
        GameContext.Current.GameInfo.SetIdleRewardClaimed(false);
    }

    void HandleAdResponse(ShowResult result)
    {
        AnalyticsManager.AdComplete(result, AdSource.IdleReward);
        // A finished ad pays double and hides the idle reward UI, while a skipped or failed ad
        // still pays the single reward and leaves the UI shown; any other result grants nothing.
        switch (result)
        {
            case ShowResult.Finished:
                ApplyIdleReward(IdleRewardMultiplier);
                GameContext.Current.Mission.RocketUI.HideIdleRewardUI();
                break;
            case ShowResult.Skipped:
            case ShowResult.Failed:
                ApplyIdleReward();
                break;
            default:
                break;
        }
    }
}
