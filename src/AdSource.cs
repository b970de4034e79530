/// <summary>
/// Where an ad was asked for, as sent with the ad analytics events.
/// </summary>
public enum AdSource
{
    RefuelPhase,
    IdleReward
}
