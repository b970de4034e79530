/// <summary>
/// Row shapes for the engineer tables: first-floor cost and capacity for each hangar with
/// multipliers for each new floor, and level rows with timings, worker count, multipliers and a
/// bonus capacity multiplier. Columns are read by CSVEntry index, not field order.
/// </summary>
public class EngineerBaseValuesCSV
{
    [CSVEntry(0)] public readonly string HangarId;
    [CSVEntry(1)] public readonly double BaseCostFirstFloor;
    [CSVEntry(2)] public readonly double BaseCapacityFirstFloor;
    [CSVEntry(3)] public readonly double MultiplierCostNewFloor;
    [CSVEntry(4)] public readonly double MultiplierCapacityNewFloor;
}

public class EngineerCommonCSV {
	[CSVEntry(0)] public readonly int Level;
	[CSVEntry(1)] public readonly float LoadTime;
	[CSVEntry(2)] public readonly float TripTime;
	[CSVEntry(3)] public readonly float UnloadTime;
	[CSVEntry(4)] public readonly int WorkerCount;
	
	[CSVEntry(5)] public readonly double CostMultiplier;
	[CSVEntry(6)] public readonly double CapacityMultiplier;
	[CSVEntry(7)] public readonly double BonusCapacityMultiplier;
    [CSVEntry(8)] public readonly int HardCurrencyPerBoost;
}
