/*
 * Runtime wrapper over a hangar's objective analytics record. It stamps when an objective starts
 * and adds to or clears the currency earned toward it, writing straight into the wrapped model.
 */
using System;
using Lormero;
using Lormero.PlayFab.ClientModels;
using UnityEngine;

public class GameInfoAnalytics
{
    private GameInfoAnalyticsModel model = new GameInfoAnalyticsModel();

    public GameInfoAnalytics(){}

    public GameInfoAnalytics(GameInfoAnalyticsModel analytics)
    {
        model = analytics;
    }

    public Number ObjectiveCurrencyEarned => model.ObjectiveCurrencyEarned;
    public long ObjectivePlayTimeUtcBinary => model.ObjectivePlayTimeUtcBinary;
    /// <summary>
    /// Decodes the ToBinary value, which keeps the UTC kind, back into a DateTime.
    /// </summary>
    public DateTime ObjectivePlayTimeUtc => DateTime.FromBinary(ObjectivePlayTimeUtcBinary);

    public void StartObjective()
    {
        model.ObjectivePlayTimeUtcBinary = DateTime.UtcNow.ToBinary();
    }

    public void EarnObjectiveCurrency(Number currency)
    {
        model.ObjectiveCurrencyEarned += currency;
    }

    public void ResetObjectiveCurrency()
    {
        model.ObjectiveCurrencyEarned = Number.Zero;
    }
}
