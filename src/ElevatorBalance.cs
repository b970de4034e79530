/*
 * Computes the elevator's stats for one level, building each level from the previous level's
 * instance. Level 0 takes its base cost and capacity from the base-values table. Higher levels
 * multiply the previous cost and capacity by the common table's multipliers. The elevator has a
 * fixed single worker, and throughput is capacity divided by the sum of load, trip and unload
 * times.
 */
using System.Linq;
using Lormero;

public class ElevatorBalance : IWorkAreaBalance
{
    public const int MaxLevel = 1000;

    /// <summary>
    /// Thresholds are in ascending order; NextBoostLevel becomes 0 at level 1000 or above, and
    /// PreviousBoostLevel is 0 below 25, because the LINQ defaults return 0.
    /// </summary>
    public int[] Boosts { get; } = { 25, 50, 100, 200, 300, 400, 600, 800, 1000 };

    public int[] WorkerCountIncreaseLevels { get; } = new int[] { 1 };

    private readonly Number upgradeCost;
    private readonly Number loadCapacity;

    public ElevatorBalance(int level, ElevatorCommonCSV elevatorCommonCSV, ElevatorBaseValuesCSV elevatorBaseValuesCSV, ElevatorBalance previousLevel)
    {
        WorkerLevel = level;
        HardCurrencyPerBoost = elevatorCommonCSV.HardCurrencyPerBoost;

        LoadTime = elevatorCommonCSV.LoadTime;
        UnloadTime = elevatorCommonCSV.UnloadTime;
        RoundTripTime = elevatorCommonCSV.TripTime;

        Number baseCost;
        double costMultiplier = 1;
        double capacityMultiplier = 1;
        // Level 0 never reads previousLevel, so it may be null there; every other level
        // dereferences it.
        if (level == 0)
        {
            baseCost = (Number)elevatorBaseValuesCSV.BaseCost;
            loadCapacity = (Number)elevatorBaseValuesCSV.BaseCapacity;
        }
        else
        {
            baseCost = previousLevel.GetUpgradeCost();
            loadCapacity = previousLevel.GetLoadCapacity();
            costMultiplier = elevatorCommonCSV.CostMultiplier;
            capacityMultiplier = elevatorCommonCSV.CapacityMultiplier;
        }

        upgradeCost = baseCost * costMultiplier;
        // Reads the field set just above; for example, a previous capacity of 10 with a multiplier
        // of 1.1 gives 11.
        loadCapacity = GetLoadCapacity() * capacityMultiplier;

        NextBoostLevel = Boosts.FirstOrDefault(boost => boost > WorkerLevel);
        PreviousBoostLevel = Boosts.LastOrDefault(boost => boost <= WorkerLevel);
    }

    public int WorkerLevel { get; }

    public float LoadTime { get; }
    public float UnloadTime { get; }
    public float RoundTripTime { get; }

    public int WorkerCount => 1;
    public int MaxWorkers => 1;

    public int NextBoostLevel { get; }
    public int PreviousBoostLevel { get; }
    public int HardCurrencyPerBoost { get; }
    int IWorkAreaBalance.MaxLevel => MaxLevel;

    public Number GetUpgradeCost() => upgradeCost;

    public Number GetLoadCapacity() => loadCapacity;

    public Number GetTotalCapacity(int workerCount) => GetLoadCapacity() * workerCount;

    /// <summary>
    /// For example, a capacity of 11 with times 1 + 2 + 1 gives 2.75 per second.
    /// </summary>
    public Number GetTechPerSecond(int workerCount) => GetTotalCapacity(workerCount) / new Number(LoadTime + RoundTripTime + UnloadTime);

    public override string ToString()
    {
        return $"Level={WorkerLevel}, TripTime={RoundTripTime}, UpgradeCost={GetUpgradeCost():N}, " +
            $"Capacity={GetLoadCapacity():N}";
    }
}
