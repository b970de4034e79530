using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements a boost system for a work area. The boosts are a list of 
/// <see cref="WorkerCSV"/> whereby the multipliers are cumulative. 
/// </summary>
public class WorkAreaBoost
{
    private readonly List<WorkerCSV> boosts = new List<WorkerCSV>();

    /// <summary>
    /// Gets the accumulated trip time multiplier of the boost.
    /// </summary>
    public float TripTimeMultiplier { get; private set; } = 1;

    /// <summary>
    /// Gets the accumulated work speed multiplier of the boost.
    /// </summary>
    public float WorkSpeedMultiplier { get; private set; } = 1;

    /// <summary>
    /// Gets the accumulated upgrade cost multiplier of the boost.
    /// </summary>
    public float UpgradeCostMultiplier { get; private set; } = 1;

    /// <summary>
    /// Adds the specified boost.
    /// </summary>
    /// <param name="boost">The <see cref="WorkerCSV"/> boost.</param>
    public void Add(WorkerCSV boost)
    {
        boosts.Add(boost);

        // Every multiplier is rebuilt from the full list, so the arguments passed here are not
        // used for the result.
        ApplyBoost(boost.Effect, boost.BoostFactor);
    }

    /// <summary>
    /// Removes the specified boost.
    /// </summary>
    /// <param name="boost">The <see cref="WorkerCSV"/> boost.</param>
    public void Remove(WorkerCSV boost)
    {
        // Removing a boost that is not present changes nothing; duplicates are removed one at a
        // time.
        if (boosts.Remove(boost))
        {
            ApplyBoost(boost.Effect, boost.BoostFactor);
        }
    }

    private void ApplyBoost(WorkerBoostEffect effect, float delta)
    {
        // Starting at 1 and multiplying makes boosts cumulative, so two 0.5 speed boosts give
        // 0.25; with no boosts every multiplier is 1.
        TripTimeMultiplier = 1;
        WorkSpeedMultiplier = 1;
        UpgradeCostMultiplier = 1;

        for (int i = 0; i < boosts.Count; i++)
        {
            switch (boosts[i].Effect)
            {
                case WorkerBoostEffect.TripTime:
                    TripTimeMultiplier *= boosts[i].BoostFactor;
                    break;
                case WorkerBoostEffect.WorkSpeed:
                    WorkSpeedMultiplier *= boosts[i].BoostFactor;
                    break;
                case WorkerBoostEffect.UpgradeCost:
                    UpgradeCostMultiplier *= boosts[i].BoostFactor;
                    break;
                default:
                    Debug.LogError("Received unhandled WorkerBoostEffect");
                    break;
            }
        }
    }
}
