/*
 * The Analytics wrapper edits an AnalyticsModel in place: it adds play-time seconds, zeroes the
 * session count and counts review requests. ApplicationSession feeds it from its one-second clock
 * and resets the session count on each save. Obsolete.Analytics is the older save shape. Besides
 * the app-wide analytics fields, it holds the objective currency and objective start time that
 * GameInfoAnalyticsModel now holds.
 */
using System;
using System.Collections.Generic;
using Firebase.Analytics;
using Lormero;
using Lormero.PlayFab.ClientModels;
using UnityEngine;
using Object = UnityEngine.Object;

public class Analytics
{
    private AnalyticsModel model;

    public Analytics(AnalyticsModel analytics)
    {
        model = analytics;
    }

    public long FirstPlayTimeUtcBinary => model.FirstPlayTimeUtcBinary;
    public long TotalTimePlayed => model.TotalTimePlayed;
    public long SessionTimePlayed => model.SessionTimePlayed;
    public int TimesRequestedReview => model.TimesRequestedReview;
    public List<WriteClientPlayerEventRequest> UnsentEvents => model.UnsentEvents;

    /// <summary>
    /// FromBinary reverses the ToBinary value stored in the model and keeps its UTC kind.
    /// </summary>
    public DateTime FirstPlayTimeUtc => DateTime.FromBinary(FirstPlayTimeUtcBinary);

    public void UpdateSessionTime(long value)
    {
        model.SessionTimePlayed += value;
    }

    public void UpdateTotalPlayTime(long value)
    {
        model.TotalTimePlayed += value;
    }

    public void ResetSessionTime()
    {
        model.SessionTimePlayed = 0;
    }

    /// <summary>
    /// Only raises the stored count; nothing here shows a review prompt.
    /// </summary>
    public void AskForReview()
    {
        model.TimesRequestedReview += 1;
    }
}

namespace Obsolete
{
    [Serializable]
    [System.Obsolete("Obsolete since 1.3.0. Use it's own persistence model.")]
    public class Analytics
    {
        public long FirstPlayTimeUtcBinary = DateTime.UtcNow.ToBinary();
        public Number ObjectiveCurrencyEarned;
        /// <summary>
        /// Unlike FirstPlayTimeUtcBinary, this starts at zero until StartObjective stamps it.
        /// </summary>
        public long ObjectivePlayTimeUtcBinary;
        public long TotalTimePlayed;
        public long SessionTimePlayed;
        public int TimesRequestedReview = 0;
        public List<WriteClientPlayerEventRequest> UnsentEvents = new List<WriteClientPlayerEventRequest>();

        public DateTime FirstPlayTimeUtc => DateTime.FromBinary(FirstPlayTimeUtcBinary);
        public DateTime ObjectivePlayTimeUtc => DateTime.FromBinary(ObjectivePlayTimeUtcBinary);

        public void StartObjective()
        {
            ObjectivePlayTimeUtcBinary = DateTime.UtcNow.ToBinary();
        }

        public void EarnObjectiveCurrency(Number currency)
        {
            ObjectiveCurrencyEarned += currency;
        }

        public void ResetObjectiveCurrency()
        {
            ObjectiveCurrencyEarned = Number.Zero;
        }
    }
}
