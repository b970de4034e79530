/// <summary>
/// One worker definition row, with Tier and Effect read as enum names. The explicit parameterless
/// constructor satisfies the parser's new() constraint, because the second constructor removes the
/// implicit one.
/// </summary>
public class WorkerCSV
{
    [CSVEntry(0)] public readonly Tier Tier;
    [CSVEntry(1)] public readonly float BoostFactor;
    [CSVEntry(2)] public readonly WorkerBoostEffect Effect;
    [CSVEntry(3)] public readonly float Duration;
    [CSVEntry(4)] public readonly float Cooldown;
    [CSVEntry(5)] public readonly string Workstation;
    [CSVEntry(6)] public readonly string WorkerName;
    [CSVEntry(7)] public readonly string Id;

    public WorkerCSV() { }

    public WorkerCSV(string id, Tier tier)
    {
        this.Id   = id;
        this.Tier = tier;
    }
}
