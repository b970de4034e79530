/// <summary>
/// Row shapes for the elevator tables: starting cost and capacity for each hangar, and level rows
/// with timings and multipliers. Level rows here have an unload time but no worker count.
/// </summary>
public class ElevatorBaseValuesCSV
{
    [CSVEntry(0)] public readonly string HangarId;
    [CSVEntry(1)] public readonly double BaseCost;
    [CSVEntry(2)] public readonly double BaseCapacity;
}

public class ElevatorCommonCSV {
	[CSVEntry(0)] public readonly int Level;
	[CSVEntry(1)] public readonly float LoadTime;
	[CSVEntry(2)] public readonly float TripTime;
	[CSVEntry(3)] public readonly float UnloadTime;
	[CSVEntry(4)] public readonly double CostMultiplier;
	[CSVEntry(5)] public readonly double CapacityMultiplier;
    [CSVEntry(6)] public readonly int HardCurrencyPerBoost;
}
