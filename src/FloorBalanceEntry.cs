/*
 * Stores balances three levels deep, keyed by hangar, then floor, then level. Add creates the
 * inner dictionaries on demand. TryGetValue returns false with a default balance when any key is
 * missing, and GetValues flattens every stored balance into one array.
 */
using System.Collections.Generic;
using System.Linq;

// Dictionary of Levels.
public class FloorBalanceEntry<T> : Dictionary<int, LevelBalanceEntry<T>> where T : IWorkAreaBalance
{
	public FloorBalanceEntry()
	{
	}

	public FloorBalanceEntry(int capacity) : base(capacity)
	{
	}
}

// Dictionary of floors.
public class HangarBalanceCache<T> : Dictionary<HangarIdentification, FloorBalanceEntry<T>> where T : IWorkAreaBalance
{
	public HangarBalanceCache()
	{
	}

	public T[] GetValues()
	{
		FloorBalanceEntry<T>[] floorEntries = Values.ToArray();
		// The result follows each dictionary's enumeration order, which Dictionary does not
		// promise to be key order.
		LevelBalanceEntry<T>[] levelEntries = floorEntries.SelectMany(x => x.Values).ToArray();
		T[] balances = levelEntries.SelectMany(x => x.Values).ToArray();

		return balances;
	}

	// Balances of work areas without floors are stored under floor 0.
	public bool TryGetValue(HangarIdentification hangar, int level, out T balance)
	{
		return TryGetValue(hangar, 0, level, out balance);
	}

	public bool TryGetValue(HangarIdentification hangar, int floor, int level, out T balance)
	{
		// The lookup stops at the first missing key, so balance is reset below whenever any step
		// fails.
		if (TryGetValue(hangar, out FloorBalanceEntry<T> levelEntries) &&
			levelEntries.TryGetValue(floor, out LevelBalanceEntry<T> entry) &&
			entry.TryGetValue(level, out balance))
		{
			return true;
		}

		balance = default(T);
		return false;
	}

	public void Add(HangarIdentification hangar, int level, T balance)
	{
		Add(hangar, 0, level, balance);
	}

	public void Add(HangarIdentification hangar, int floor, int level, T balance)
	{
		// Floor dictionaries start with room for 15 floors, and level dictionaries are sized from
		// the first balance's MaxLevel, such as 1000.
		if (!TryGetValue(hangar, out FloorBalanceEntry<T> levelEntries))
		{
			levelEntries = new FloorBalanceEntry<T>(15);
			Add(hangar, levelEntries);
		}

		if (!levelEntries.TryGetValue(floor, out LevelBalanceEntry<T> entry))
		{
			entry = new LevelBalanceEntry<T>(balance.MaxLevel);
			levelEntries.Add(floor, entry);
		}

		// Adding a level that already exists keeps the first balance and ignores the new one,
		// instead of throwing as Dictionary.Add would.
		if (!entry.TryGetValue(level, out T existingBalance))
		{
			entry.Add(level, balance);
		}
	}
}

// Dictionary of Level balances for a given floor.
public class LevelBalanceEntry<T> : Dictionary<int, T> where T : IWorkAreaBalance
{
	public LevelBalanceEntry()
	{
	}

	public LevelBalanceEntry(int capacity) : base(capacity)
	{
	}
}
