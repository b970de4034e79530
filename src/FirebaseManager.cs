/*
 * Turns on Firebase Analytics collection when the object wakes, with a session counting only after
 * 10 seconds and ending after 30 minutes without activity.
 */
using Firebase.Analytics;
using System;
using UnityEngine;

public class FirebaseManager : MonoBehaviour
{
    private void Awake()
    {
        InitializeFirebase();
    }

    private void InitializeFirebase()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        FirebaseAnalytics.SetMinimumSessionDuration(new TimeSpan(0, 0, 10));
        FirebaseAnalytics.SetSessionTimeoutDuration(new TimeSpan(0, 30, 0));
    }
}
