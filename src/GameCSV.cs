/// <summary>
/// Row shapes for the hangar and mission tables: one base-values row per hangar with goals, name
/// and unlock requirement, and one row per mission. FirstHangarCommonCSV adds no fields, so it
/// parses exactly like GameCommonCSV.
/// </summary>
public class FirstHangarCommonCSV : GameCommonCSV
{

}

public class GameBaseValuesCSV
{
    [CSVEntry(0)] public readonly string HangarId;
    [CSVEntry(1)] public readonly double BaseResourcesGoal;
    [CSVEntry(2)] public readonly double BaseTimeGoal;
    [CSVEntry(3)] public readonly string HangarName;
    [CSVEntry(4)] public readonly int RocketsToUnlock;
}

public class GameCommonCSV
{
    [CSVEntry(0)] public readonly int Mission;
    [CSVEntry(1)] public readonly int Floors;
    [CSVEntry(2)] public readonly double MultiplierResourcesGoal;
    [CSVEntry(3)] public readonly double TimeIncrease;
    [CSVEntry(4)] public readonly double MultiplierUnlockCost;
    [CSVEntry(5)] public readonly int UnlockFloorHardCurrencyCost;
}
