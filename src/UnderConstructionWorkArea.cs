/*
 * Represents a floor that has not been built yet: it has no workers, balance or boost. Setup only
 * reads the unlock price, in soft and hard currency, from the game balance for the current hangar
 * and real level. Buying the floor with either currency spends that price and raises the level
 * event, and that event is the only outward sign of a purchase here.
 */
using System;
using System.Collections.Generic;
using Lormero;
using UnityEngine;


/// <summary>
/// Used to create a new available floor in the hangar.
/// </summary>
public class UnderConstructionWorkArea : BaseWorkArea
{
    private Number upgradeCost;
    private int hardCurrencyCost;

    public override IReadOnlyList<Worker> Workers { get; } =
        new List<Worker>();

    public override IWorkAreaBalance WorkAreaBalance
    {
        get { return null; }
    }

    public override Number UpgradeCost
    {
        get { return upgradeCost; }
    }

    public int HardCurrencyCost
    {
        get { return hardCurrencyCost; }
    }

    public override int WorkerCount
    {
        get { return 1; }
    }

    protected override WorkAreaBoost WorkAreaBoost
    {
        get { return null; }
    }
    
    public override WorkAreaBoostManager WorkAreaBoostManager
    {
        get { return null; }
    }

    protected override void Awake()
    {
    }

    protected override void Start()
    {
    }

    /// <summary>
    /// Replaces the base Setup entirely, so there is no bench wiring, worker creation, indicator
    /// update or level event at setup time.
    /// </summary>
    public override void Setup(Floor floor)
    {
        FloorData = floor;
        balance = BalanceDatabase.Instance;

        var gameBalance = balance.GetGameBalance(
            CurrentHangar,
            GameContext.Current.GameInfo.RealLevel);

        upgradeCost = gameBalance.GetUnlockCost();
        hardCurrencyCost = gameBalance.HardCurrencyUnlockCost;
    }

    public override void StopWork()
    {
    }

    public override void MakeWorkersWork()
    {
    }

    /// <summary>
    /// Any level amount costs the same unlock price.
    /// </summary>
    public override Number GetUpgradeCost(int levelAmount)
    {
        return UpgradeCost;
    }

    /// <summary>
    /// Returns zero because the base calculation walks per-level balance entries, and this floor
    /// has none.
    /// </summary>
    public override int GetMaximumUpgradeAmount()
    {
        return 0;
    }

    protected override IWorkAreaBalance GetBalance(int level)
    {
        return null;
    }

    public override bool UpgradeFloor(int levels)
    {
        // Checks and then spends the same soft currency amount; on success the levels argument is
        // passed to the level event unchanged and unclamped.
        if (GameContext.Current.GameInfo.MoneyManager.CanSpend(UpgradeCost))
        {
            GameContext.Current.GameInfo.MoneyManager.Spend(UpgradeCost);
            
            ApplicationSession.Instance.AudioManager.SoundEffectsManager.AssemblyPayload();
            
            RaiseOnLevelUpdate(levels);
            return true;
        }

        return false;
    }

    public override bool TryChangeWorker(
        WorkerInfo workerInfo,
        int slotIndex,
        out WorkerInfo previousWorker)
    {
        // Workers are never accepted, and the out value is null so callers see no previous worker.
        previousWorker = null;
        return false;
    }

    public bool UpgradeFloorHardCurrency()
    {
        // Follows the same flow as UpgradeFloor but spends hard currency, records the spend for
        // analytics and always reports level 1 to listeners.
        if (ApplicationSession.Instance.User.HardCurrencyManager.CanSpend(HardCurrencyCost))
        {
            ApplicationSession.Instance.User.HardCurrencyManager.Spend(HardCurrencyCost);
            
            ApplicationSession.Instance.AudioManager.SoundEffectsManager.AssemblyPayload();
            
            AnalyticsManager.HardCurrencySpent(HardCurrencySpentSource.Payload, HardCurrencyCost);
            
            RaiseOnLevelUpdate(1);
            return true;
        }

        return false;
    }

    public override void TriggerWorkAreaBoost(DateTime triggerTime)
    {
        //No implementation
    }    
}
