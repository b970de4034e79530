/// <summary>
/// What hard currency was spent on, as sent with the HardCurrencySpent event.
/// </summary>
public enum HardCurrencySpentSource
{
    Payload,
    Fuel
}
