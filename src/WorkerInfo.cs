/*
 * Wraps a serialized WorkerModel and derives a worker's boost timing from its trigger time and the
 * balance row for its id. The balance row and the trigger date are looked up lazily and cached.
 * Setting TriggeredDate writes through to the model and recomputes when the cooldown ends. A boost
 * is active for Duration seconds after triggering and cannot be used again until Duration plus
 * Cooldown seconds have passed.
 */
using System;
using System.Configuration;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class WorkerInfo
{
    /// <summary>
    /// Named only by WorkerBoostButtonUI's unused alias.
    /// </summary>
    public enum Statuses
    {
    }

    #region Fields
    [SerializeField] 
    private WorkerModel model;

    private WorkerCSV workerCSV;
    private DateTime _triggeredDate;
    private bool triggeredDateParsed;
    #endregion

    #region Methods
    /// <summary>
    /// Creates a fresh model that carries only the worker id from the CSV row.
    /// </summary>
    public WorkerInfo(WorkerCSV csv) : 
        this(new WorkerModel { WorkerId = csv.Id }) { }

    public WorkerInfo(WorkerModel model)
    {
        this.model = model;
        _triggeredDate = DateTime.FromBinary(model.TriggeredDate);
        triggeredDateParsed = true;
        HasValue = true;
    }

    public WorkerInfo()
    {

    }
    #endregion
    #region Properties
    /// <summary>
    /// Writing through the shared Null instance throws SettingsPropertyIsReadOnlyException; other
    /// instances pass the value on to their model.
    /// </summary>
    public bool HasValue { get { return model.HasValue; } set { if (this == Null) { throw new SettingsPropertyIsReadOnlyException(); } model.HasValue = value; } }

    public WorkerCSV WorkerCSV
    {
        get
        {
            if (workerCSV == null)
            {
                // Falls back to an empty WorkerCSV when the database has no row for this id, and
                // caches the result either way.
                workerCSV = BalanceDatabase.Instance.GetWorker(model.WorkerId) ?? new WorkerCSV();
            }
            return workerCSV;
        }
    }

    public DateTime TriggeredDate
    {
        get
        {
            if (!triggeredDateParsed)
            {
                _triggeredDate = DateTime.FromBinary(model.TriggeredDate);
                triggeredDateParsed = true;
            }
            return _triggeredDate;
        }
        set
        {
            _triggeredDate = value;
            model.TriggeredDate = value.ToBinary();
            cooldownEndTime = value + TimeSpan.FromSeconds(WorkerCSV.Duration + WorkerCSV.Cooldown);
        }
    }

    public static readonly WorkerInfo Null = new WorkerInfo();
    /// <summary>
    /// DateTime.MinValue means not yet computed, and the getter then derives the value from
    /// TriggeredDate.
    /// </summary>
    private DateTime cooldownEndTime = DateTime.MinValue;

    public DateTime CooldownEndTime
    {
        get
        {
            if (cooldownEndTime == DateTime.MinValue)
            {
                // With Duration 10 and Cooldown 20, a boost triggered at time t has its cooldown
                // end at t+30.
                cooldownEndTime = TriggeredDate + TimeSpan.FromSeconds(WorkerCSV.Duration + WorkerCSV.Cooldown);
            }
            return cooldownEndTime;
        }
        set
        {
            cooldownEndTime = value;
        }
    }
    /// <summary>
    /// Negative once the cooldown end has passed.
    /// </summary>
    public float CooldownTimeLeft => (float)(CooldownEndTime - DateTime.UtcNow).TotalSeconds;
    public bool BoostOnCooldown => CooldownEndTime > DateTime.UtcNow;
    public bool BoostActive => TriggeredDate + TimeSpan.FromSeconds(WorkerCSV.Duration) > DateTime.UtcNow;
    /// <summary>
    /// In the example above, BoostActive holds until t+10, BoostOnCooldown until t+30, and
    /// BoostAvailable only after t+30.
    /// </summary>
    public bool BoostAvailable => !BoostOnCooldown && !BoostActive;
    #endregion
}
