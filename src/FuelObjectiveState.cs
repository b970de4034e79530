/*
 * Runs the timed refuelling stage: a coroutine timer advances the objective, and the player can
 * shorten it by watching ads or by spending hard currency. Each finished ad's UTC time is queued
 * here and persisted as ticks in FuelObjectiveAdBoostUseTime, from which the constructor rebuilds
 * the queue, so the ad cooldown carries across reloads. Completing the stage leads to
 * RocketLaunchObjectiveState.
 */
using Lormero;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class FuelObjectiveState : TimedObjectiveState
{
    /// <summary>
    /// Each finished ad adds 1800 (30 × 60) to progress, and the cooldown uses the same value as
    /// seconds.
    /// </summary>
    public const double AdTimeReduction = 30d * 60d;
    private readonly float AdBoost = (float)AdTimeReduction;
    private const int maxSequentialBoosts = 2;
    private Queue<DateTime> viewTime = new Queue<DateTime>();

    public FuelObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder) : base(game, UI, missionBuilder)
    {
        isFinalObjective = false;
        CurrentObjective = new MainObjective(game.HangarId, game.RealLevel, game.CurrentObjective.current, true, ObjectiveStateEnum.FuelObjectiveState);

        foreach (var tickTime in GameContext.Current.GameInfo.FuelObjectiveAdBoostUseTime)
        {
            viewTime.Enqueue(new DateTime(tickTime, DateTimeKind.Utc));
            UpdateProgress(new Number(AdBoost, 0));
        }
    }

    public int AdBoostCooldownSeconds
    {
        get
        {
            // With two or more boosts recorded, the cooldown ends 3600 seconds (1800 × 2) after
            // the oldest one; e.g. boosts at t and t+100 lock further boosts until t+3600.
            if (viewTime.Count < maxSequentialBoosts) return 0;

            DateTime cooldownEndTime = viewTime.Peek() + TimeSpan.FromSeconds(AdBoost * maxSequentialBoosts);
            if (cooldownEndTime < DateTime.UtcNow)
            {
                // Reading the property drops the expired oldest boost from both the persisted list
                // and the queue, one entry per read.
                GameContext.Current.GameInfo.FuelObjectiveAdBoostUseTime.RemoveAt(0);
                viewTime.Dequeue();
                return 0;
            }

            return (int)(cooldownEndTime - DateTime.UtcNow).TotalSeconds;
        }
    }

	/// <summary>
	/// Maps time left linearly onto a cost: 1800 left costs 1 + 1770 × 19 / 1770 = 20, 30 left
	/// costs 1, and fractions round up.
	/// </summary>
	public int StateSkipCost => Mathf.CeilToInt(1f + ((float)TimeLeft - 30f) * 19f / 1770f);
	

	public override ObjectiveState<MainObjective> NextState()
    {
        isCountingTime = false;
        game.CurrentObjective.Reset();
        AnalyticsManager.LevelState(ObjectiveStateEnum.FuelObjectiveState, RocketBuildObjectiveStateEnum.None, game.RealLevel);
        AnalyticsManager.LevelState(ObjectiveStateEnum.RocketLaunchObjectiveState, RocketBuildObjectiveStateEnum.None, game.RealLevel);
        return new RocketLaunchObjectiveState(game, UI, missionBuilder);
    }

    public override void Start()
    {
        base.Start();
        BuildMissionState();
        ShowUI();
        timerCoroutine = CoroutineRunner.StartCoroutine(StartTimer());
        GameContext.Current.Mission.MissionBuilder.CompleteRocket();
    }

    public bool SkipUsingHardCurrency()
    {
        int cost = StateSkipCost;

        // Progress completes only when Spend reports success; a failed spend leaves the stage
        // running.
        if (ApplicationSession.Instance.User.HardCurrencyManager.Spend(cost))
        {
            CompleteProgress();
            return true;
        }

        return false;
    }

    public override void ShowUI()
    {
        UI.FuelGoalUI.Setup(this);
        UI.ShowFuelGoalUI();
        UI.FuelGoalUI.OnAdBoostRequested += OnAdBoostRequested;
        ShowCommonUI();
    }

    private void OnAdBoostRequested()
    {
        AnalyticsManager.AdStart(AdSource.RefuelPhase);
        AdManager.DisplayAd(HandleAdResponse);
    }

    private void HandleAdResponse(ShowResult result)
    {
        AnalyticsManager.AdComplete(result, AdSource.RefuelPhase);

        switch (result)
        {
            case ShowResult.Finished:
                // Only a finished ad counts: its time is queued and persisted before the 1800 of
                // progress is added.
                viewTime.Enqueue(DateTime.UtcNow);
                GameContext.Current.GameInfo.FuelObjectiveAdBoostUseTime.Add(DateTime.UtcNow.Ticks);
                UpdateProgress(new Number(AdBoost, 0));
                break;
            case ShowResult.Skipped:
            case ShowResult.Failed:
                break;
        }
    }

    public override void RemoveUI()
    {
        if (UI != null)
        {
            if(UI.FuelGoalUI != null)
            {
                UI.FuelGoalUI.OnAdBoostRequested -= OnAdBoostRequested;
            }
            UI.HideFuelGoalUI();
        }
    }
}
