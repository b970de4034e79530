/*
 * Holds the player's money as a Number. Earn scales incoming amounts by the ad boost multiplier,
 * and Spend refuses amounts above the balance.
 */
using Lormero;

public class MoneyManager
{
	private GameInfo game;
	public MoneyManager(GameInfo game, Number current)
	{
		this.game = game;
		Current = current;
	}

	public Number Current { get; private set; }
	public event System.Action<Number> MoneyChanged;
	public event System.Action<Number> MoneyEarned;
	public event System.Action<Number> MoneySpent;
	public bool Spend(Number value)
	{
		if (!CanSpend(value))
		{
			return false;
		}

		Current = Mathn.Max(Number.Zero, (Current - value));
		// MoneyChanged carries the new total and MoneySpent the amount spent.
		MoneyChanged?.Invoke(Current);
		MoneySpent?.Invoke(value);

		return true;
	}

	public void Earn(Number value)
	{
		// MoneyEarned reports this boosted amount, not the raw value passed in.
		value *= game.AdBoost.Multiplier;
		Current = Current + value;
		MoneyChanged?.Invoke(Current);
		MoneyEarned?.Invoke(value);
	}

	public bool CanSpend(Number number)
	{
		return Current >= number;
	}
}
