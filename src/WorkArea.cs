using Lormero;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Base class for a WorkArea for a specific type of Worker.
/// </summary>
/// <typeparam name="TWorker">The worker type.</typeparam>
public abstract class WorkArea<TWorker> : BaseWorkArea 
    where TWorker : Worker
{
    [Header("WORKER")]
    [SerializeField]
    protected TWorker workerPrefab;

    private WorkAreaBoostManager boostManager;

    protected List<TWorker> workers = new List<TWorker>();

    #region Properties
    public override WorkAreaBoostManager WorkAreaBoostManager
    {
        get { return boostManager; }   
    }

    public override int WorkerCount
    {
        get { return workers.Count; }
    }

    public override IReadOnlyList<Worker> Workers
    {
        get { return workers; }
    }

    protected override WorkAreaBoost WorkAreaBoost
    {
        get
        {
            return boostManager.WorkAreaBoost;
        }
    }
    #endregion

    #region Unity Methods
    protected override void Awake()
    {
        base.Awake();

        boostManager = new WorkAreaBoostManager(this);

        boostManager.OnWorkerCooldownStart 
            += OnWorkerCooldownStart;
        boostManager.OnWorkerCooldownEnd
            += OnWorkerCooldownEnd;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Tries to change the worker.
    /// </summary>
    /// <param name="workerInfo">The worker information.</param>
    /// <param name="workerIndex">The index of the worker slot.</param>
    /// <param name="previousWorker">The previous worker that was in this slot.</param>
    /// <returns>Whether the change was successful or not.</returns>
    public sealed override bool TryChangeWorker(
        WorkerInfo workerInfo,
        int workerIndex,
        out WorkerInfo previousWorker)
    {
        previousWorker = null;

        // Empty worker info is rejected before any slot is touched.
        if (!workerInfo.HasValue) return false;

        // The slot index must be below MaxWorkers for the current level.
        if (workerIndex >= WorkAreaBalance.MaxWorkers) return false;

        int listIndex = workers.FindIndex(x => x.WorkerIndex == workerIndex);

        // Pads saved worker data with empty entries so FloorData.Workers[workerIndex] can be
        // assigned below.
        while (FloorData.Workers.Count < workerIndex + 1)
        {
            FloorData.Workers.Add(new WorkerInfo());
        }

        if (listIndex == -1)
        {
            // A new slot needs a free place; replacing an existing worker does not.
            if (FreeSlotsCount == 0)
                return false;
        }
        else
        {
            previousWorker = RemoveWorker(listIndex);
            if (!workerInfo.HasValue) return true;
        }

        TWorker newWorker = CreateWorker(workerInfo, workerIndex);
        FloorData.Workers[workerIndex] = workerInfo;
        workers.Add(newWorker);

        //Delayed by workerIndex * 0.5 seconds.
        // give time for 1st worker to pick up 
        //the bench, otherwise worker-1 and worker-2 will both 
        //pick it up and both will end up stuck.
        CoroutineRunner.DelayCall(this,
            new WaitForSeconds(workerIndex * 0.5f),
            newWorker.LookForWork
        );

        workerAvailableIndicator.gameObject.SetActive(WorkerSlotAvailable);

        RaiseOnChangeWorker(previousWorker, workerInfo);
        return true;
    }

    /// <summary>
    /// Removes the worker at the specified index.
    /// </summary>
    /// <param name="listIndex">The worker index to remove.</param>
    /// <returns>The worker info for the worker at the specified index.</returns>
    private WorkerInfo RemoveWorker(int listIndex)
    {
        var removedWorker = workers[listIndex].WorkerInfo;

        Destroy(workers[listIndex].gameObject);

        FloorData.Workers[workers[listIndex].WorkerIndex] = WorkerInfo.Null;

        workers.RemoveAt(listIndex);

        return removedWorker;
    }

    /// <summary>
    /// Creates a worker instance.
    /// </summary>
    /// <param name="workerInfo">The worker info.</param>
    /// <param name="workerIndex">The worker index.</param>
    /// <returns>An instance of Worker.</returns>
    protected virtual TWorker CreateWorker(
        WorkerInfo workerInfo,
        int workerIndex)
    {
        //Instantiate a worker as a child of this work area.
        var worker = Instantiate(workerPrefab, transform);

        if (WorkBenchSource != null && WorkBenchSink != null)
        {
            //Position the worker between the source and sink.
            worker.transform.position =
                (WorkBenchSource.transform.position + WorkBenchSink.transform.position) * 0.5f;
        }

        worker.Setup(this, workerInfo, workerIndex);

        //subscribe to worker complete work cycle event

        worker.OnWorkCycleCompleted += OnWorkerWorkCycleCompleted;
        return worker;
    }

    #region Overridden Methods
    public override void MakeWorkersWork()
    {
        workers.ForEach(worker => worker.LookForWork());
    }

    public override void StopWork()
    {
        workers.ForEach(worker => worker.StopWork());
    }

    public override bool UpgradeFloor(int levels)
    {
        // Clamps so the level never drops below 1 or rises above MaxLevel; for example, at level 5
        // with a max of 8 a request of 10 becomes 3.
        levels = Mathf.Clamp(
            levels,
            -Level + 1,
            WorkAreaBalance.MaxLevel - Level
        );

        var targetLevel = Level + levels;

        // Priced after clamping, so the player pays only for levels that can actually be applied.
        Number upgradeCost = GetUpgradeCost(levels);

        if (!GameContext.Current.GameInfo.MoneyManager.CanSpend(upgradeCost))
        {
            var missing = upgradeCost - GameContext.Current.GameInfo.MoneyManager.Current;
            Debug.Log("No Money! still missing " + missing);
            return false;
        }

        if (targetLevel > WorkAreaBalance.MaxLevel) return false;

        //Give bonus hard curency if upgrading to new level
        ApplyHardCurrencyBonus(targetLevel);

        //Deduct cost to target level.
        GameContext.Current.GameInfo.MoneyManager.Spend(upgradeCost);

        // Reward is applied and money spent before the level changes, since the reward is counted
        // from the old Level.
        FloorData.Upgrade(levels);

        // Only the source bench is upgraded with the floor.
        WorkBenchSource.UpgradeWorkbench(levels);
        RaiseOnLevelUpdate(Level);
        
        workerAvailableIndicator.gameObject.SetActive(WorkerSlotAvailable);

        return true;
    }
    #endregion
    #endregion

    #region Event Handlers
    public override void TriggerWorkAreaBoost(DateTime triggerTime)
    {
        if (boostManager.TriggerWorkAreaBoost(triggerTime))
        {
            RaiseOnBuffStart();
        }
    }

    void OnWorkerCooldownStart(WorkerInfo workerInfo)
    {
        // Cooldown events are hidden while any area boost is active so the UI keeps showing the
        // boost.
        if (!boostManager.AnyBoostActive)
            RaiseOnCooldownStart(workerInfo.CooldownTimeLeft);
    }

    void OnWorkerCooldownEnd(WorkerInfo workerInfo)
    {
        if (!boostManager.AnyBoostActive)
            RaiseOnCooldownEnd();
    }
    #endregion
}
