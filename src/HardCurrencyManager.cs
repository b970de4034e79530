using UnityEngine;
using UnityEngine.Events;
using Lormero;

/*
 * Manager class used to keep track of the players hard currency
 */
public class HardCurrencyManager
{
    public delegate void HardCurrencyChangeHandler(int finalValue);
    public event HardCurrencyChangeHandler OnChange;

    public delegate void HardCurrencyEarnedDeltaHandler(int delta, HardCurrencyEarnSource source);
    public event HardCurrencyEarnedDeltaHandler OnEarn;

    public delegate void HardCurrencyChangeDeltaHandler(int delta);
    public event HardCurrencyChangeDeltaHandler OnSpend;

    /*
     * Shows how much hard currency is held by the player
     */
    public int Current { get; private set; }


    /*
     * Creates a hard currency manager for the given player
     */
    public HardCurrencyManager(int currentValue)
    {
        // Every change of the amount saves the whole user, whichever side earned or spent it.
        Current = currentValue;
        OnChange += delegate (int x)
        {
            Persistence.SaveUser(ApplicationSession.Instance.User);
        };
    }

    /*
     * Attempts to spend the given amount of hard currency
     */
    public bool Spend(int value)
    {
        // Spending zero always succeeds and raises no events, so it triggers no save.
        if (value == 0) return true;

        // A failed spend leaves Current unchanged and raises no event.
        if (CanSpend(value))
        {
            Current -= value;
            OnChange?.Invoke(Current);
            OnSpend?.Invoke(value);
            return true;
        }

        return false;
    }

    /*
     * Earns hard currency
     */
    public void Earn(int value, HardCurrencyEarnSource source)
    {
        // Earning zero raises no events and triggers no save. Negative values are not rejected
        // here.
        if (value == 0) return;

        Current += value;
        OnChange?.Invoke(Current);
        OnEarn?.Invoke(value, source);
    }
    

    /* 
     * Returns true if the given number of hard currency can be spent
     */
    public bool CanSpend(int number)
    {
        // Spending exactly the held amount is allowed, for example 450 - 450 = 0 passes. A
        // negative amount always passes.
        return Current - number >= 0f;
    }
}
