/*
 * Missions form a chain: the first one (previous null) starts from base table values, and each
 * later one adds its time increase to the previous requirement and multiplies the previous science
 * goal, so missions must be built in order. The unlock cost always follows from the current
 * science goal. The static GetWorkerHireCost prices the next hire from the live worker count in a
 * GameInfo.
 */
using System.Linq;
using Lormero;
using UnityEngine;

/// <summary>
/// This class stores the balance values of a single mission: the floor count, the unlock costs,
/// the time requirement and the science goal, derived from the previous mission's values.
/// </summary>
public class GameBalance
{
    public readonly int Mission;

    public readonly int FloorCount;

    public readonly int HardCurrencyUnlockCost;

    private readonly Number unlockCost;
    private readonly double timeRequirement;

    private readonly Number scienceGoal;

    private const int MinutesToSeconds = 60;

    public GameBalance(GameCommonCSV commonCSV, GameBaseValuesCSV baseValuesCSV, GameBalance previous)
    {
        Mission = commonCSV.Mission;
        FloorCount = commonCSV.Floors;

        HardCurrencyUnlockCost = commonCSV.UnlockFloorHardCurrencyCost;

        double previousTimeLimit;
        double additiveTimeLimit;
        Number previousScienceGoal;
        double growthScienceGoal;
        
        if (previous == null)
        {
            // Table times are in minutes and are stored in seconds; for example, a 5-minute base
            // and a 2-minute increase give 300 and then 420 seconds.
            previousTimeLimit = baseValuesCSV.BaseTimeGoal * MinutesToSeconds;
            additiveTimeLimit = 0;

            previousScienceGoal = (Number)baseValuesCSV.BaseResourcesGoal;
            // The first mission uses the base goal unchanged, but its unlock cost is still that
            // goal times the unlock multiplier.
            growthScienceGoal = 1;
        }
        else
        {
            previousTimeLimit = previous.timeRequirement;
            additiveTimeLimit = commonCSV.TimeIncrease * MinutesToSeconds;

            previousScienceGoal = previous.scienceGoal;
            growthScienceGoal = commonCSV.MultiplierResourcesGoal;
        }

        timeRequirement = previousTimeLimit + additiveTimeLimit;

        scienceGoal = previousScienceGoal * growthScienceGoal;
        unlockCost = scienceGoal * commonCSV.MultiplierUnlockCost;
    }

    public Number GetUnlockCost() => unlockCost;

    public Number GetScienceGoal() => scienceGoal;

    public static Number GetWorkerHireCost(GameInfo gameInfo)
    {
        // Counts workers across all floors, the elevator and the deliverer.
        int workerCount = gameInfo.Floors.Sum(x => x.Workers.Count);
        workerCount += gameInfo.Elevator.Workers.Count;
        workerCount += gameInfo.Deliverer.Workers.Count;

        // The first two workers do not raise the price: two or fewer workers cost nothing, while
        // five give 2^3 × 100 = 800.
        workerCount = Mathf.Max(workerCount - 2, 0);
        
        return workerCount <= 0 ? Number.Zero : Mathn.Pow((Number)2, workerCount) * 100;
    }

    public double GetTimeRequirement() => timeRequirement;

    public override string ToString()
    {
        return $"Mission={Mission}, FloorCount={FloorCount}, TimeRequirement={GetTimeRequirement():N}, " +
            $"ScienceGoal={GetScienceGoal():N}, UnlockCost={GetUnlockCost():N}";
    }
}
