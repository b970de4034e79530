using Lormero;

/// <summary>
/// One level of a work area's balance, as the work areas, their workers and the upgrade UI read
/// it.
/// </summary>
public interface IWorkAreaBalance
{
    int MaxLevel { get; }
    int WorkerLevel { get; }
    int WorkerCount { get; }
    int MaxWorkers { get; }
    int[] WorkerCountIncreaseLevels { get; }
    float LoadTime { get; }
    float UnloadTime { get; }
    float RoundTripTime { get; }
    int NextBoostLevel { get; }
    int PreviousBoostLevel { get; }
    int HardCurrencyPerBoost { get; }

    Number GetUpgradeCost();
    Number GetLoadCapacity();
    Number GetTotalCapacity(int workerCount);
    Number GetTechPerSecond(int workerCount);
}
