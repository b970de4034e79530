/*
 * Serializable save record of player analytics: when play first started, total and per-session
 * play seconds, how many reviews were requested, and a queue of PlayFab player events not yet
 * sent. Analytics edits it at run time, and the second constructor turns a live Analytics back
 * into a record.
 */
using System;
using System.Collections.Generic;
using Lormero.PlayFab.ClientModels;
using UnityEngine;

[Serializable]
public class AnalyticsModel
{
    public long FirstPlayTimeUtcBinary = System.DateTime.UtcNow.ToBinary();
    public long TotalTimePlayed;
    public long SessionTimePlayed;
    public int TimesRequestedReview = 0;
    public List<WriteClientPlayerEventRequest> UnsentEvents = new List<WriteClientPlayerEventRequest>();


    public AnalyticsModel()
    {   }

    public AnalyticsModel(Analytics analytics)
    {
        FirstPlayTimeUtcBinary = analytics.FirstPlayTimeUtcBinary;
        TotalTimePlayed = analytics.TotalTimePlayed;
        SessionTimePlayed = analytics.SessionTimePlayed;
        TimesRequestedReview = analytics.TimesRequestedReview;
        // The event list is taken by reference, not copied, so this record and the Analytics share
        // one list.
        UnsentEvents = analytics.UnsentEvents;
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(this, true);
    }
}
