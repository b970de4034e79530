/*
 * Describes one deliverer level of a hangar: cost, per-worker capacity, timings, worker count and
 * boost thresholds. Each level is built from its table row, the hangar's base values and the level
 * before it, so cost and capacity compound along the chain. Setup adds data from the whole table
 * afterwards.
 */
using System.Linq;
using Lormero;

public class DelivererBalance : IWorkAreaBalance
{
    public const int MaxLevel = 1000;
    public int[] Boosts { get; } = { 25, 50, 100, 200, 300, 400, 600, 800, 1000 };

    private readonly Number upgradeCost;
    private readonly Number loadCapacity;

    public DelivererBalance(int level, DelivererCommonCSV delivererCommonCSV, DelivererBaseValuesCSV delivererBaseValuesCSV, DelivererBalance previousLevel)
    {
        WorkerLevel         = level;
        HardCurrencyPerBoost = delivererCommonCSV.HardCurrencyPerBoost;
        WorkerCount         = delivererCommonCSV.WorkerCount;
        LoadTime            = delivererCommonCSV.LoadTime;
        RoundTripTime       = delivererCommonCSV.TripTime;
        
        Number newUpgradeCost;
        var upgradeCostMultiplier = 1d;
        var capacityMultiplier = 1d;
        // Level 0 starts from the hangar's base cost and capacity with multipliers of 1; later
        // levels multiply the previous level's values by this row's multipliers. Example: base
        // cost 100 and CostMultiplier 1.1 give 100, 110 and 121 for levels 0, 1 and 2.
        if (level == 0)
        {
            newUpgradeCost = (Number)delivererBaseValuesCSV.BaseCost;
            loadCapacity = (Number)delivererBaseValuesCSV.BaseCapacity;
        }
        else
        {
            newUpgradeCost         = previousLevel.GetUpgradeCost();
            loadCapacity           = previousLevel.GetLoadCapacity();
            upgradeCostMultiplier  = delivererCommonCSV.CostMultiplier;
            capacityMultiplier     = delivererCommonCSV.CapacityMultiplier;
        }

        upgradeCost  = newUpgradeCost * upgradeCostMultiplier;
        loadCapacity = GetLoadCapacity() * capacityMultiplier;
        
        // With no match the int default 0 is used. At level 30 the next boost is 50 and the
        // previous is 25; at level 10 the previous is 0, and at level 1000 the next is 0.
        NextBoostLevel = Boosts.FirstOrDefault(boost => boost > WorkerLevel);
        PreviousBoostLevel = Boosts.LastOrDefault(boost => boost <= WorkerLevel);
    }

    #region IWorkAreaBalance Implementation

    public int WorkerLevel { get; }
    public float LoadTime { get; }
    public int[] WorkerCountIncreaseLevels { get; private set; }
    public float UnloadTime { get; }
    public float RoundTripTime { get; }
    public int WorkerCount { get; }
    public int MaxWorkers { get; private set; }
    public int NextBoostLevel { get; }
    public int PreviousBoostLevel { get; }
    public int HardCurrencyPerBoost { get; }

    int IWorkAreaBalance.MaxLevel => MaxLevel;

    /// <summary>
    /// Total capacity of all workers divided by the time of one load, trip and unload cycle.
    /// </summary>
    public Number GetTechPerSecond(int workerCount)
    {
        return GetTotalCapacity(workerCount) / new Number(LoadTime + RoundTripTime + UnloadTime, 0L);
    }
    
    #endregion
    
    public Number GetUpgradeCost()
    {
        return upgradeCost;
    }

    public Number GetLoadCapacity()
    {
        return loadCapacity;
    }

    public Number GetTotalCapacity(int workerCount)
    {
        return GetLoadCapacity() * workerCount;
    }
    
    public override string ToString()
    {
        return $"Level={WorkerLevel}, TripTime={RoundTripTime}, WorkerCount={WorkerCount}, LevelUpCost={GetUpgradeCost()}, " +
               $"WorkerCapacity={GetLoadCapacity().ToString()}, TotalCapacity={GetLoadCapacity() * WorkerCount}";
    }

    public void Setup(int maxWorkers, int[] levelIncreases)
    {
        MaxWorkers = maxWorkers;
        WorkerCountIncreaseLevels = levelIncreases;
    }
}
