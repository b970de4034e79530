using Lormero;
using UnityEngine;
using System.Linq;
using TMPro;
using System;
using System.Collections.Generic;

/// <summary>
/// Base class for all Work Areas. This is the script that will hold
/// a set of workers until the floor is destroyed.
/// </summary>
public abstract class BaseWorkArea : MonoBehaviour
{
    #region Fields
    [Header("INDICATORS")]
    [SerializeField]
    private TextMeshPro _floorNumber;
    public event Action<int> OnLevelUpgrade;
    public event System.Action OnWorkCycleCompleted;
    public event System.Action<Number> OnSourceWorkBenchValueChange;

    protected BalanceDatabase balance;

    /// <summary>
    ///The user interface used for managing the floor.
    /// </summary>
    public WorkAreaUI workAreaUIPrefab;

    /// <summary>
    /// Delegate that represents the method called when the 
    /// worker is changed for the floor.
    /// </summary>
    /// <param name="previous">
    /// The previous worker. 
    /// Null if there was no previous worker.
    /// </param>
    /// <param name="current">
    /// The current worker.
    /// </param>
    public delegate void OnChangeWorkerHandler(WorkerInfo previous, WorkerInfo current);

    /// <summary>
    /// Event that is fired when the floor's worker is changed.
    /// </summary>
    public event OnChangeWorkerHandler OnChangeWorker;

    public event Action OnBuffStart;
    public event Action<float> OnCooldownStart;
    public event Action OnCooldownEnd;

    public WorkBench WorkBenchSource, WorkBenchSink;

    [SerializeField]
    protected WorkerAvailableIndicator workerAvailableIndicator;


    [Header("UI PIVOTS")] 
    [SerializeField]
    protected Transform  _uiPivotTriggerManager;
    [SerializeField]
    protected Transform  _uiPivotSelectManager;
    [SerializeField]
    protected Transform _uiPivotAreaUpgrade;
    [SerializeField]
    protected Transform _uiPivotWorkBench;
    [SerializeField]
    protected Transform _uiPivotResourcesIcon;
    #endregion

    #region Properties
    /// <summary>
    /// Number of free worker slots.
    /// </summary>
    public int FreeSlotsCount
    {
        // Can go negative when more workers are placed than the current level's balance allows;
        // callers compare with > 0 or == 0, so a negative count reads as full.
        get { return WorkAreaBalance.WorkerCount - WorkerCount; }
    }

    /// <summary>
    /// Whether there is any free slot for worker.
    /// </summary>
    public bool WorkerSlotAvailable
    {
        get { return FreeSlotsCount > 0; }
    }

    public abstract IReadOnlyList<Worker> Workers { get; }

    public bool AnyWorkerBoostActive
    {
        get
        {
            return Workers
                .Any(x => x.WorkerInfo.BoostActive);
        }
    }

    public int AvailbaleWorkerBoostCount
    {
        get
        {
            return Workers
                .Count(x => x.WorkerInfo.BoostAvailable);
        }
    }

    /// <summary>
    /// Gets the upgrade cost for the floor.
    /// </summary>
    public virtual Number UpgradeCost
    {
        // Multiplied by the product of all active upgrade-cost boosts, so a 0.5 boost halves the
        // one-level price shown here.
        get { return WorkAreaBalance.GetUpgradeCost() * WorkAreaBoost.UpgradeCostMultiplier; }
    }

    public int SlotsCount
    {
        get { return WorkAreaBalance.WorkerCount; }
    }

    public WorkerAvailableIndicator WorkerAvailableIndicator
    {
        get
        {
            return workerAvailableIndicator;
        }
    }

    public Floor FloorData { get; protected set; }

    public Transform UiPivotTriggerManager
    {
        get
        {
            return _uiPivotTriggerManager;
        }
    }
    
    
    public Transform UiPivotSelectManager
    {
        get
        {
            return _uiPivotSelectManager;
        }
    }
    
        
    public Transform UiPivotAreaUpgrade
    {
        get
        {
            return _uiPivotAreaUpgrade;
        }
    }
    
    public Transform UiPivotWorkBench
    {
        get
        {
            return _uiPivotWorkBench;
        }
    }
    
    public Transform UiPivotResouceIcon
    {
        get
        {
            return _uiPivotResourcesIcon;
        }
    }

    /// <summary>
    /// Gets the level of the floor.
    /// </summary>
    public int Level
    {
        get { return FloorData.GetCurrentLevel(); }
    }
    
    public int FloorNumber
    {
        get { return FloorData.FloorNumber; }
    }

    public HangarIdentification CurrentHangar
    {
        get { return GameContext.Current.GameInfo.HangarId; }
    }
    #endregion

    #region Unity Methods
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }
    #endregion

    /// <summary>
    /// Subscribes to bench events each time it runs, so calling it twice on the same area doubles
    /// every handler.
    /// </summary>
    public virtual void Setup(Floor floor)
    {
        FloorData = floor;
        balance = BalanceDatabase.Instance;

        // Any load change on the source bench wakes every worker so idle ones can pick up the new
        // load.
        WorkBenchSource.OnChange += x => MakeWorkersWork();
        WorkBenchSource.OnChange += HandleSourceWorkBenchValueChange;
        WorkBenchSource.Setup(
            FloorData.FloorNumber,
            FloorData.Level,
            FloorData.SourceWorkBenchLoad);
        // The sink bench is optional; areas without one only track the source load.
        if (WorkBenchSink != null)
        {
            WorkBenchSink.Setup(
                FloorData.FloorNumber,
                FloorData.Level,
                FloorData.SinkWorkBenchLoad);
            WorkBenchSink.OnChange += x => MakeWorkersWork();
            WorkBenchSink.OnChange += HandleSinkWorkBenchValueChange;
        }

        // Starts at the workers already placed, so only saved slots that have no live worker yet
        // get one.
        for (int i = WorkerCount; i < floor.Workers.Count; i++)
        {
            TryChangeWorker(floor.Workers[i], i, out _);
        }

        workerAvailableIndicator.gameObject.SetActive(WorkerSlotAvailable);

        RaiseOnLevelUpdate(Level);

        if (_floorNumber != null)
        {
            // Floor numbers are zero-based in data and shown one-based, so floor 0 displays as
            // "1".
            _floorNumber.text = (FloorData.FloorNumber + 1).ToString();
        }
    }

    /// <summary>
    /// Gets the maximum amount of levels that can be upgraded
    /// on the floor according to the upgrade cost and the current amount of 
    /// </summary>
    /// <returns>The maximum upgrade level amount before the upgrade cost
    /// exceeds the current amount of the user's money.</returns>
    public virtual int GetMaximumUpgradeAmount()
    {
        // Counts how many consecutive levels the current money can buy, summing each level's own
        // cost rather than multiplying one price.
        Number currentAmount = GameContext.Current.GameInfo.MoneyManager.Current;

        Number upgradeCost = Number.Zero;
        // levelsLeft is the number of levels left before the cap, not an absolute level.
        int currentLevel = FloorData.Level, levelsLeft = WorkAreaBalance.MaxLevel - currentLevel;

        int result = 0;

        // Example: money 100, costs 30, 40, 50 give running totals 30, 70, 120, so the result is
        // 2.
        while (currentAmount >= upgradeCost && result < levelsLeft)
        {
            upgradeCost += GetBalance(currentLevel++).GetUpgradeCost();

            // The last cost added may overshoot the money; it is only counted when it still fits.
            if (currentAmount >= upgradeCost)
            {
                result++;
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the hard currency reward amount if the user leveled up the 
    /// floor to the specified target level.
    /// </summary>
    /// <param name="targetLevel">The level that the user levels up to.</param>
    /// <returns>The hard currency reward amount.</returns>
    public int GetHardCurrencyRewardAmount(int targetLevel)
    {
        // Walks from the current level through each boost threshold up to targetLevel, adding the
        // premium reward granted at each threshold.
        IWorkAreaBalance balance = GetBalance(Level);

        int rewardAmount = 0;

        while (targetLevel >= balance.NextBoostLevel)
        {
            balance = GetBalance(balance.NextBoostLevel);
            rewardAmount += balance.HardCurrencyPerBoost;

            // Stops at the maximum level so the walk cannot loop on a balance whose next boost
            // level never moves past the cap.
            if (balance.WorkerLevel == balance.MaxLevel)
            {
                break;
            }
        }

        return rewardAmount;
    }

    /// <summary>
    /// Applies the hard currency reward bonus if the user leveled
    /// up the floor to the level specified.
    /// </summary>
    /// <param name="targetLevel">
    /// The level that will be used to reward bonus hard currency.
    /// </param>
    public void ApplyHardCurrencyBonus(int targetLevel)
    {
        // Must run before FloorData is upgraded, because the reward is counted from the current
        // Level.
        int rewardAmount = GetHardCurrencyRewardAmount(targetLevel);

        ApplicationSession.Instance.User
            .HardCurrencyManager
            .Earn(rewardAmount, HardCurrencyEarnSource.WorkerUpgrade);

        // Earn is called even for zero; only the sound is skipped when nothing was granted.
        if (rewardAmount != 0)
        {
            ApplicationSession.Instance.AudioManager.SoundEffectsManager.GainHardCurrency();
        }
    }
    #region Protected Methods
    /// <summary>
    /// Raises the <see cref="OnChangeWorker"/> event.
    /// </summary>
    /// <param name="previous">The previous worker.</param>
    /// <param name="current">The current worker.</param>
    protected void RaiseOnChangeWorker(WorkerInfo previous, WorkerInfo current)
    {
        if (OnChangeWorker == null)
        {
            return;
        }

        OnChangeWorker(previous, current);
    }
    
    protected void RaiseOnLevelUpdate(int level)
    {
        if (OnLevelUpgrade == null)
        {
            return;
        }

        OnLevelUpgrade(level);
    }

    protected void OnWorkerWorkCycleCompleted(Worker worker)
    {
        //Loop after completing this time
        worker.LookForWork();

        if (OnWorkCycleCompleted == null)
        {
            return;
        }

        OnWorkCycleCompleted();
    }

    protected void RaiseOnBuffStart()
    {
        if (OnBuffStart == null)
        {
            return;
        }
        
        OnBuffStart.Invoke();
    }

    protected void RaiseOnCooldownStart(float cooldown)
    {
        if (OnCooldownStart == null)
        {
            return;
        }

        OnCooldownStart(cooldown);
    }

    protected void RaiseOnCooldownEnd()
    {
        if (OnCooldownEnd == null)
        {
            return;
        }
        
        OnCooldownEnd();
    }

    private void HandleSourceWorkBenchValueChange(Number currentLoad)
    {
        if (OnSourceWorkBenchValueChange != null)
        {
            OnSourceWorkBenchValueChange(currentLoad);
        }
        // Stores the load on the floor data so it is restored when the area is set up again.
        FloorData.SourceWorkBenchLoad = currentLoad;
    }

    private void HandleSinkWorkBenchValueChange(Number currentLoad)
    {
        FloorData.SinkWorkBenchLoad = currentLoad;
    }

    protected abstract IWorkAreaBalance GetBalance(int level);
    #endregion

    #region Interfaces
    /// <summary>
    /// Stops the work area mechanism from working.
    /// </summary>
    public abstract void StopWork();
    /// <summary>
    /// Upgrades the floor with a number of levels.
    /// </summary>
    /// <param name="levels">The number of levels the work area will upgrade by.</param>
    /// <returns>Whether the upgrade was successful</returns>
    public abstract bool UpgradeFloor(int levels);

    /// <summary>
    /// Gets the cost to upgrade the specified number of levels.
    /// </summary>
    /// <param name="levelAmount">The number of levels to upgrade.</param>
    /// <returns>The upgrade cost.</returns>
    public abstract Number GetUpgradeCost(int levelAmount);


    /// <summary>
    /// Worker looks for another job.
    /// </summary>
    public abstract void MakeWorkersWork();

    public abstract void TriggerWorkAreaBoost(DateTime triggerTime);
    #endregion

    public abstract bool TryChangeWorker(
        WorkerInfo workerInfo,
        int workerIndex,
        out WorkerInfo previousWorker);

    public abstract IWorkAreaBalance WorkAreaBalance { get; }
    public abstract int WorkerCount { get; }
    public abstract WorkAreaBoostManager WorkAreaBoostManager { get; }
    protected abstract WorkAreaBoost WorkAreaBoost { get; }
}
