/*
 * Builds named analytics events from live game and session state and sends each one to Unity
 * Analytics and Firebase, and optionally to PlayFab. Each public method fills a fresh dictionary
 * whose keys are Identity member names taken with nameof, so a key reads exactly like the member,
 * such as "hangar_id". Every method ends in SendEvent, which appends the app version and then
 * calls the per-service senders in a fixed order. The PlayFab path does not send directly; it
 * hands a serializable request to the shared handler, which queues and retries it.
 */
using Firebase.Analytics;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

/// <summary>
/// Handles the tracking and transmission of analytics
/// </summary>
public static class AnalyticsManager
{
    /// <summary>
    /// Created during type initialization, and its constructor reads
    /// ApplicationSession.Instance.Analytics, so the first call to any member of this class needs
    /// that session to exist already.
    /// </summary>
    private static readonly PlayFabAnalyticsEventHandler sender = new PlayFabAnalyticsEventHandler();
    /// <summary>
    /// Constructed alongside sender when the type initializes.
    /// </summary>
    private static readonly AnalyticsCrashHandler crashHandler = new AnalyticsCrashHandler();

    /// <summary>
    /// Declared so that both are built at the first use of any member, as the engine's runtime
    /// does, and not only when a field is first read.
    /// </summary>
    static AnalyticsManager()
    {
    }

    /// <summary>
    /// Sends a LevelState event
    /// </summary>
    public static void LevelState(ObjectiveStateEnum state, RocketBuildObjectiveStateEnum substate, int level)
    {
        // Reads the current game context and session, so it must run while both exist. The money
        // value goes out as the string produced by ToNiceString, not as a number. State and
        // substate are each sent twice, once as their integer value and once as their enum name.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.hangar_id)}", GameContext.Current.GameInfo.HangarId.ToString() },
            { $"{nameof(Identity.mission_number)}", level },
            { $"{nameof(Identity.current_state_index)}", (int) state },
            { $"{nameof(Identity.current_state_name)}", state.ToString() },
            { $"{nameof(Identity.current_substate_index)}", (int) substate },
            { $"{nameof(Identity.current_substate_name)}", substate.ToString() },
            { $"{nameof(Identity.total_time_played)}", ApplicationSession.Instance.Analytics.TotalTimePlayed },
            { $"{nameof(Identity.current_money)}", GameContext.Current.GameInfo.MoneyManager.Current.ToNiceString(true) },
        };

        // Level-state events reach only Unity and Firebase, not PlayFab.
        SendEvent("LevelState", parameters, false);
    }

    /// <summary>
    /// Sends a LogException event
    /// </summary>
    public static void LogException(Exception ex, string comment = null)
    {
        // The stack trace is cut to at most 500 characters; a 1200-character trace sends its first
        // 500. A null StackTrace (an exception never thrown) is sent empty.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.message)}", ex.Message },
            { $"{nameof(Identity.stack_trace)}", ex.StackTrace?.Substring(0, Mathf.Min(ex.StackTrace.Length, 500)) ?? string.Empty },
        };

        // The comment key is added only when a comment is given, so an event without one carries
        // just message, stack_trace and the version.
        if (comment != null)
        {
            parameters.Add($"{nameof(Identity.comment)}", comment);
        }

        // Error-type events (LogException, LogError, LogMigration) and LoadTime are the only ones
        // that also reach PlayFab.
        SendEvent("LogException", parameters, true);
    }

    /// <summary>
    /// Sends an error message event
    /// </summary>
    public static void LogError(string error)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.message)}", error },
        };

        SendEvent("LogError", parameters, true);
    }

    /// <summary>
    /// Sends a LogMigration event
    /// </summary>
    public static void LogMigration(SemanticVersion from, SemanticVersion to, string info)
    {
        // The whole migration is sent as one message string, combining both versions and the
        // free-form info, rather than under separate keys.
        var message = $"Migrating from {from} to {to}. {info}";

        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.message)}", message },
        };

        SendEvent("LogMigration", parameters, true);
    }

    /// <summary>
    /// Sends a TutorialStep event
    /// </summary>
    public static void TutorialStep(TutorialStepIdentifier step, int stepIndex)
    {
        // Elapsed play time goes under total_in_app_time here, although it reads the same
        // TotalTimePlayed value that other events send as total_time_played.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.step_name)}", step.ToString() },
            { $"{nameof(Identity.step_index)}", stepIndex },
            { $"{nameof(Identity.total_in_app_time)}", ApplicationSession.Instance.Analytics.TotalTimePlayed }
        };

        SendEvent("TutorialStep", parameters, false);
    }

    /// <summary>
    /// Sends an AdNoFill event
    /// </summary>
    public static void AdNoFill()
    {
        // The network and placement values are fixed and not read from the ad call; AdStart and
        // AdComplete repeat the same pair.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.ad_network)}", (AdvertisingNetwork) 78 }, // Doesn't exist anymore in Unity API and it should be unity
            { $"{nameof(Identity.placement_id)}", "rewardedVideo" }
        };

        SendEvent("AdNoFill", parameters, false);
    }

    /// <summary>
    /// Sends an AdStart event
    /// </summary>
    public static void AdStart(AdSource source)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.hangar_id)}", GameContext.Current.GameInfo.HangarId.ToString() },
            { $"{nameof(Identity.total_time_played)}", ApplicationSession.Instance.Analytics.TotalTimePlayed },
            { $"{nameof(Identity.mission_number)}", GameContext.Current.GameInfo.RealLevel },
            { $"{nameof(Identity.ad_source)}", source.ToString() },
            { $"{nameof(Identity.ad_network)}", (AdvertisingNetwork) 78 }, // Doesn't exist anymore in Unity API and it should be unity
            { $"{nameof(Identity.placement_id)}", "rewardedVideo" }
        };

        SendEvent("AdStart", parameters, false);
    }

    /// <summary>
    /// Sends an AdComplete event
    /// </summary>
    public static void AdComplete(ShowResult result, AdSource source)
    {
        // Both the ShowResult and the ad source are sent by enum name, so a finished view arrives
        // as ad_result "Finished".
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.hangar_id)}", GameContext.Current.GameInfo.HangarId.ToString() },
            { $"{nameof(Identity.total_time_played)}", ApplicationSession.Instance.Analytics.TotalTimePlayed },
            { $"{nameof(Identity.mission_number)}", GameContext.Current.GameInfo.RealLevel },
            { $"{nameof(Identity.ad_source)}", source.ToString() },
            { $"{nameof(Identity.ad_result)}", result.ToString() },
            { $"{nameof(Identity.ad_network)}", (AdvertisingNetwork) 78 }, // Doesn't exist anymore in Unity API and it should be unity
            { $"{nameof(Identity.placement_id)}", "rewardedVideo" }
        };

        SendEvent("AdComplete", parameters, false);
    }


    /// <summary>
    /// Sends a LoadTime event
    /// </summary>
    public static void LoadTime(double time)
    {
        // The load time is passed through unchanged, so its unit is whatever the caller measured.
        // Device model and OS string come from SystemInfo at call time.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.loading_time)}", time },
            { $"{nameof(Identity.device)}", SystemInfo.deviceModel },
            { $"{nameof(Identity.os_version)}", SystemInfo.operatingSystem }
        };

        SendEvent("LoadTime", parameters, true);
    }

    /// <summary>
    /// Sends an SkipMinigame event
    /// </summary>
    public static void SkipMinigame()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.hangar_id)}", GameContext.Current.GameInfo.HangarId.ToString() },
            { $"{nameof(Identity.mission_number)}", GameContext.Current.GameInfo.RealLevel },
            { $"{nameof(Identity.current_hard_currency)}", ApplicationSession.Instance.User.HardCurrencyManager.Current },
        };

        // Leaving out the flag uses its default of false, so this event and the shop events go
        // only to Unity and Firebase.
        SendEvent("SkipMinigame", parameters);
    }

    /// <summary>
    /// Sends an HardCurrencySpent event
    /// </summary>
    public static void HardCurrencySpent(HardCurrencySpentSource source, int amount)
    {
        // hc_current is whatever HardCurrencyManager holds at the moment of the call, so whether
        // it already reflects the spent amount depends on when the caller deducts it.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.hangar_id)}", GameContext.Current.GameInfo.HangarId.ToString() },
            { $"{nameof(Identity.total_time_played)}", ApplicationSession.Instance.Analytics.TotalTimePlayed },
            { $"{nameof(Identity.mission_number)}", GameContext.Current.GameInfo.RealLevel },
            { $"{nameof(Identity.hc_source)}", source.ToString() },
            { $"{nameof(Identity.hc_current)}", ApplicationSession.Instance.User.HardCurrencyManager.Current },
            { $"{nameof(Identity.hc_spent)}", amount },
        };

        SendEvent("HardCurrencySpent", parameters);
    }

    /// <summary>
    /// Sends an ShopOpen event
    /// </summary>
    public static void ShopOpen()
    {
        // Sends the last entry of AvailableHangars as highest_hangar_id. Linq's Last throws on an
        // empty collection, so at least one hangar must be available. The event is named
        // StoreOpen, not ShopOpen.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.highest_hangar_id)}", ApplicationSession.Instance.AvailableHangars.Last() },
            { $"{nameof(Identity.hc_current)}", ApplicationSession.Instance.User.HardCurrencyManager.Current },
        };

        SendEvent("StoreOpen", parameters);
    }

    /// <summary>
    /// Sends an ShopItemClick event
    /// </summary>
    public static void ShopItemClick(string productId)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.highest_hangar_id)}", ApplicationSession.Instance.AvailableHangars.Last() },
            { $"{nameof(Identity.hc_current)}", ApplicationSession.Instance.User.HardCurrencyManager.Current },
            { $"{nameof(Identity.product_id)}", productId },
        };

        // The event name StoreItemClick differs from this method's name.
        SendEvent("StoreItemClick", parameters);
    }


    /// <summary>
    /// Sends an ShopTransactionClick event
    /// </summary>
    public static void ShopTransactionResult(string productId)
    {
        // Shorthand that records the result as the literal "success".
        ShopTransactionResult(productId, "success");
    }


    /// <summary>
    /// Sends an ShopTransactionClick event
    /// </summary>
    public static void ShopTransactionResult(string productId, string result)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { $"{nameof(Identity.highest_hangar_id)}", ApplicationSession.Instance.AvailableHangars.Last() },
            { $"{nameof(Identity.hc_current)}", ApplicationSession.Instance.User.HardCurrencyManager.Current },
            { $"{nameof(Identity.product_id)}", productId },
            { $"{nameof(Identity.transaction_result)}", result },
        };

        // Every transaction result, success or not, goes under the StoreTransactionClick name and
        // is told apart only by transaction_result.
        SendEvent("StoreTransactionClick", parameters);
    }

    private static void SendUnityEvent(string eventName, Dictionary<string, object> customParams)
    {
        // Unity Analytics receives the dictionary with its original value types.
        AnalyticsEvent.Custom(eventName, customParams);
    }

    private static void SendFirebaseEvent(string eventName, Dictionary<string, object> customParams)
    {
        // Firebase gets every value as a string through ToString, so a mission number of 7 is sent
        // as "7". Each value must be non-null for ToString to be called on it.
        Parameter[] eventArgs = customParams.Select(x => new Parameter(x.Key, x.Value.ToString())).ToArray();
        FirebaseAnalytics.LogEvent(eventName, eventArgs);
    }

    private static void SendPlayFabEvent(string eventName, Dictionary<string, object> customParams)
    {
        // The timestamp is taken here, at send time and in UTC, and it stays on the request even
        // if the handler later delays or retries the event.
        var request = new WriteClientPlayerEventRequest { Body = customParams, EventName = eventName, Timestamp = DateTime.UtcNow };
        // The wrapper copies the body into string arrays so that the queued event can be
        // serialized.
        sender.Send(new global::Lormero.PlayFab.ClientModels.WriteClientPlayerEventRequest(request));
    }

    private static void SendEvent(string eventName, Dictionary<string, object> customParams, bool sendToPlayFab = false)
    {
        // This mutates the caller's dictionary before any send, so every service sees
        // version_number. Because Add throws on a duplicate key, callers must not add
        // version_number themselves or reuse a dictionary across two SendEvent calls.
        customParams.Add($"{nameof(Identity.version_number)}", Application.version);
        SendUnityEvent(eventName, customParams);
        SendFirebaseEvent(eventName, customParams);

        // Unity and Firebase always go first; PlayFab follows only when requested.
        if (sendToPlayFab)
        {
            SendPlayFabEvent(eventName, customParams);
        }
    }
}
