/// <summary>
/// Row shapes for the deliverer tables: one base-values row per hangar, matched to the hangar enum
/// name by HangarId, and one common row for each level where values change.
/// </summary>
public class DelivererBaseValuesCSV
{
    [CSVEntry(0)] public readonly string HangarId;
    [CSVEntry(1)] public readonly double BaseCost;
    [CSVEntry(2)] public readonly double BaseCapacity;
}

public class DelivererCommonCSV
{
	[CSVEntry(0)] public readonly int Level;
	[CSVEntry(1)] public readonly float LoadTime;
	[CSVEntry(2)] public readonly float TripTime;
	[CSVEntry(3)] public readonly double CostMultiplier;
	[CSVEntry(4)] public readonly double CapacityMultiplier;
	[CSVEntry(5)] public readonly int WorkerCount;
    [CSVEntry(6)] public readonly int HardCurrencyPerBoost;
}
