/*
 * Supplies a deliverer floor's balance for the current hangar, both for the current level and for
 * any other level through GetBalance. It also totals the cost of buying several levels at once.
 */
using Lormero;
using UnityEngine;

/// <summary>
/// Represents the WorkArea for the Deliverer.
/// </summary>
public class DelivererWorkArea : WorkArea<DelivererWorker> 
{
    public override IWorkAreaBalance WorkAreaBalance
    {
        get
        {
            return balance.GetDelivererBalance(
                CurrentHangar,
                Level);
        }
    }

    public override Number GetUpgradeCost(int levelAmount)
    {
        Number upgradeCost = Number.Zero;

        // Caps the target level. For example, at level 5 with a cap of 7, asking for 4 levels sums
        // only levels 5 and 6, and a zero or negative amount sums nothing and gives zero.
        int maxLevel = Mathf.Min(Level + levelAmount, DelivererBalance.MaxLevel);

        for (int level = Level; level < maxLevel; level++)
        {
            upgradeCost += BalanceDatabase.Instance
                .GetDelivererBalance(CurrentHangar, level)
                .GetUpgradeCost();
        }

        // The boost multiplier scales the whole sum once rather than each level.
        return upgradeCost * WorkAreaBoost.UpgradeCostMultiplier;
    }

    protected override IWorkAreaBalance GetBalance(int level)
    {
        return balance.GetDelivererBalance(CurrentHangar, level);
    }
}
