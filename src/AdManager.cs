using System;
using UnityEngine.Advertisements;

/// <summary>
/// Shows rewarded video ads; the ads service is initialized on first use.
/// </summary>
public static class AdManager
{
    private const string GameId = "YOUR_UNITY_ADS_GAME_ID";
    private const string PlacementId = "rewardedVideo";

    static AdManager()
    {
        Advertisement.Initialize(GameId, false);
    }

    public static bool IsReady => Advertisement.IsReady(PlacementId);

    public static PlacementState State => Advertisement.GetPlacementState(PlacementId);

    /// <summary>
    /// The result comes back through the callback once the ad is closed.
    /// </summary>
    public static void DisplayAd(Action<ShowResult> resultCallback)
    {
        Advertisement.Show(PlacementId, new ShowOptions { resultCallback = resultCallback });
    }
}
