using System;
using System.Collections;
using UnityEngine.Advertisements;

/// <summary>
/// Income multiplier earned by watching ads. Each finished ad adds adMultiplierDuration to the
/// boost, but never past MaxBoostTime from now; the end time is kept in the game save.
/// </summary>
public class IncomeAdBoost
{
    private const float BoostMultiplier = 2f;

    public readonly TimeSpan adMultiplierDuration = TimeSpan.FromHours(4);
    public readonly TimeSpan MaxBoostTime = TimeSpan.FromHours(24);

    private readonly GameInfo game;

    public IncomeAdBoost(GameInfo game)
    {
        this.game = game;
        // A boost saved in an earlier session still expires on time.
        if (IsActive) CoroutineRunner.StartCoroutine(WaitForExpiry());
    }

    public event Action OnAdBoostStart;
    public event Action OnAdBoostExpired;

    public DateTime BoostEndTimeUtc => DateTime.FromBinary(game.IncomeAdBoostEndTime);
    public bool IsActive => BoostEndTimeUtc > DateTime.UtcNow;
    public float Multiplier => IsActive ? BoostMultiplier : 1f;

    /// <summary>
    /// Shows an ad; the callback gets true when it finished and the boost was extended.
    /// </summary>
    public void TriggerAdMultiplier(Action<bool> callback)
    {
        AdManager.DisplayAd(result =>
        {
            bool finished = result == ShowResult.Finished;
            if (finished) Extend();
            callback?.Invoke(finished);
        });
    }

    private void Extend()
    {
        bool wasActive = IsActive;
        DateTime now = DateTime.UtcNow;
        DateTime end = (wasActive ? BoostEndTimeUtc : now) + adMultiplierDuration;
        game.SetIncomeAdBoostEndTime(end > now + MaxBoostTime ? now + MaxBoostTime : end);

        // A running boost already has its expiry watch.
        if (!wasActive) CoroutineRunner.StartCoroutine(WaitForExpiry());
        OnAdBoostStart?.Invoke();
    }

    private IEnumerator WaitForExpiry()
    {
        while (IsActive) yield return Yielder.WaitOneSecond;
        OnAdBoostExpired?.Invoke();
    }
}
