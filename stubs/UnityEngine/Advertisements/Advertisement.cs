// Stand-in for the engine's ads service: an ad is ready once initialized, and a shown ad is printed and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public enum PlacementState
    {
        Ready,
        NotAvailable,
        Disabled,
        Waiting,
        NoFill
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log($"[Ads] initialized {gameId}, test mode {testMode}");
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static PlacementState GetPlacementState(string placementId)
        {
            return isInitialized ? PlacementState.Ready : PlacementState.NotAvailable;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log($"[Ads] {placementId} shown to the end");
            // This always reports Finished, at once, even before Initialize; the engine's service
            // can also report Skipped or Failed.
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
