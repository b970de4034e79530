/// <summary>
/// What a worker's boost multiplies; the workers table names it.
/// </summary>
public enum WorkerBoostEffect
{
    TripTime,
    WorkSpeed,
    UpgradeCost
}
