/*
 * Serializable save record of a hangar's objective analytics: the currency earned toward the
 * current objective and the time it started, which a new record sets to now.
 */
using System;
using Lormero;
using UnityEngine;

[Serializable]
public class GameInfoAnalyticsModel
{
    public Number ObjectiveCurrencyEarned;
    public long ObjectivePlayTimeUtcBinary = System.DateTime.UtcNow.ToBinary();

    public GameInfoAnalyticsModel()
    {   }

    public GameInfoAnalyticsModel(GameInfoAnalytics analytics)
    {
        ObjectiveCurrencyEarned = analytics.ObjectiveCurrencyEarned;
        ObjectivePlayTimeUtcBinary = analytics.ObjectivePlayTimeUtcBinary;
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(this, true);
    }
}
