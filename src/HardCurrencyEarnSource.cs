/// <summary>
/// Where earned hard currency came from.
/// </summary>
public enum HardCurrencyEarnSource
{
    Other,
    Tutorial,
    Minigame,
    WorkerUpgrade,
    IAPShop
}
