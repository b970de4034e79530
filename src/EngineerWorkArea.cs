/*
 * Engineer floors look up balance by hangar, floor number and level. This lets each floor of the
 * same hangar have its own costs and limits, both for the current level and in the multi-level
 * cost total.
 */
using UnityEngine;
using Lormero;
/// <summary>
/// Class that represents a Work Area for Engineers.
/// </summary>
public class EngineerWorkArea : WorkArea<EngineerWorker>
{
    public override IWorkAreaBalance WorkAreaBalance
    {
        get
        {
            return balance
            .GetEngineerBalance(
                CurrentHangar,
                FloorData.FloorNumber,
                Level);
        }
    }


    public override Number GetUpgradeCost(int levelAmount)
    {
        BalanceDatabase db = BalanceDatabase.Instance;
        Number upgradeCost = Number.Zero;

        // Caps the target level, so the loop sums each level's cost for this floor from the
        // current level up to that cap. For example, at level 3, buying 2 levels sums levels 3 and
        // 4 before the boost multiplier is applied.
        int maxLevel = Mathf.Min(Level + levelAmount, EngineerBalance.MaxLevel);

        for (int level = Level; level < maxLevel; level++)
        {
            upgradeCost += db
                .GetEngineerBalance(CurrentHangar, FloorData.FloorNumber, level)
                .GetUpgradeCost();
        }

        return upgradeCost * WorkAreaBoost.UpgradeCostMultiplier;
    }

    protected override IWorkAreaBalance GetBalance(int level)
    {
        return balance
            .GetEngineerBalance(
                CurrentHangar, 
                FloorData.FloorNumber,
                level);
    }
}
