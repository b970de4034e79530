/*
 * Computes one engineer floor's stats at one level, chaining each level from the previous level's
 * instance. Level 0 starts from the first-floor base values compounded once per floor index.
 * Higher levels multiply the previous level's values by the common multipliers, with an extra
 * capacity bonus at one configured level. The constructor leaves worker limits unset; Setup
 * supplies them later. Throughput is total capacity divided by the summed load, trip and unload
 * times.
 */
using System.Linq;
using Lormero;

public class EngineerBalance : IWorkAreaBalance
{
    public const int MaxLevel = 1000;

    /// <summary>
    /// Ascending thresholds; this list includes 500, unlike the elevator's. The next boost is 0 at
    /// level 1000 or above, and the previous boost is 0 below 25.
    /// </summary>
    public int[] Boosts { get; } = { 25, 50, 100, 200, 300, 400, 500, 600, 800, 1000 };

    public readonly int FloorLevel;

    private readonly Number upgradeCost;
    private readonly Number loadCapacity;

    public EngineerBalance(int floor, int level, EngineerCommonCSV commonCSV, EngineerBaseValuesCSV baseValuesCSV, EngineerBalance previousLevel)
    {
        FloorLevel = floor;
        WorkerLevel = level;

        HardCurrencyPerBoost = commonCSV.HardCurrencyPerBoost;
        WorkerCount = commonCSV.WorkerCount;
        LoadTime = commonCSV.LoadTime;
        RoundTripTime = commonCSV.TripTime;
        UnloadTime = commonCSV.UnloadTime;

        double costMultiplier = 1;
        double capacityMultiplier = 1;
        double bonusCapacityMultiplier = 1;
        if (level == 0)                                         
        {                                                      
            upgradeCost = (Number)baseValuesCSV.BaseCostFirstFloor;     
            // Cost compounds once per floor index, so floor 0 pays the base cost; for example, a
            // base of 100 with multiplier 2 on floor 3 gives 800.
            for (int i = 0; i < floor; i++)
            {
                upgradeCost *= baseValuesCSV.MultiplierCostNewFloor;
            }
            loadCapacity = (Number)baseValuesCSV.BaseCapacityFirstFloor;
            // Per-floor capacity growth is gathered in capacityMultiplier and applied after the
            // branch, whereas cost is multiplied here directly.
            for (int i = 0; i < floor; i++)
            {
                capacityMultiplier *= baseValuesCSV.MultiplierCapacityNewFloor;

            }
        }
        else                                                                                                    
        {                                                                                                       
            upgradeCost = previousLevel.GetUpgradeCost();                                                       
            costMultiplier = commonCSV.CostMultiplier;                                                          
            loadCapacity = previousLevel.GetLoadCapacity();                                                                                                     
            capacityMultiplier = commonCSV.CapacityMultiplier;
                                                                                                                
            // The bonus applies only when the level equals the table's Level value, on top of the
            // normal multiplier; for example, multipliers 1.1 and 2 on a previous capacity of 10
            // give 22.
            if(level == commonCSV.Level)                                                                       
            {                                                                                                   
                bonusCapacityMultiplier = commonCSV.BonusCapacityMultiplier;                                  
            }                                                                                                   
        }

        upgradeCost = upgradeCost * costMultiplier;
        loadCapacity = GetLoadCapacity() * (capacityMultiplier * bonusCapacityMultiplier);

        NextBoostLevel = Boosts.FirstOrDefault(boost => boost > WorkerLevel);
        PreviousBoostLevel = Boosts.LastOrDefault(boost => boost <= WorkerLevel);
    }

    public int WorkerLevel { get; }
    public int WorkerCount { get; }
    /// <summary>
    /// MaxWorkers stays 0 and WorkerCountIncreaseLevels stays null until Setup is called.
    /// </summary>
    public int MaxWorkers { get; private set; }
    public int[] WorkerCountIncreaseLevels { get; private set; }

    public float LoadTime { get; }
    public float UnloadTime { get; }
    public float RoundTripTime { get; }

    public int NextBoostLevel { get; }
    public int PreviousBoostLevel { get; }
    public int HardCurrencyPerBoost { get; }
    int IWorkAreaBalance.MaxLevel => MaxLevel;

    public void Setup(int maxWorkers, int[] levelIncreases)
    {
        MaxWorkers = maxWorkers;
        WorkerCountIncreaseLevels = levelIncreases;
    }

    public Number GetUpgradeCost() => upgradeCost;

    public Number GetLoadCapacity() => loadCapacity;

    public Number GetTotalCapacity(int workerCount) => GetLoadCapacity() * workerCount;

    public Number GetTechPerSecond(int workerCount) => GetTotalCapacity(workerCount) / new Number(LoadTime + RoundTripTime + UnloadTime);

    public override string ToString()
    {
        // TotalCapacity uses the table's WorkerCount, not a worker count passed in as
        // GetTotalCapacity takes.
        return $"Floor={FloorLevel}, Level={WorkerLevel}, TripTime={RoundTripTime}, WorkTime={UnloadTime}, " +
            $"WorkerCount={WorkerCount}, UpgradeCost={GetUpgradeCost():N}, " +
            $"WorkerCapacity={GetLoadCapacity().ToString()}, TotalCapacity={GetLoadCapacity() * WorkerCount}";
    }
}
