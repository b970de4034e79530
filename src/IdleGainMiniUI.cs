/*
 * Label showing money earned per second, which is the idle reward rate times the current ad boost
 * multiplier, followed by "/s". While enabled it listens for work-area upgrades and for ad boost
 * start and expiry, and it recomputes the text on each. It unsubscribes on disable and on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class IdleGainMiniUI : MonoBehaviour
{
    private Text label;

    private void Awake()
    {
        label = GetComponentInChildren<Text>(true);
    }

    private void OnEnable()
    {
        if (GameContext.Current != null)
        {
            GameContext.Current.Mission.OnWorkAreaUpgraded += OnWorkAreaUpgraded;
            GameContext.Current.GameInfo.AdBoost.OnAdBoostStart += OnAdBoostChange;
            GameContext.Current.GameInfo.AdBoost.OnAdBoostExpired += OnAdBoostChange;
            // Refreshes at once on enable, because no event may fire before the label is seen; the
            // handler ignores its arguments.
            OnWorkAreaUpgraded(null, 0);
        }
    }

    private void OnAdBoostChange()
    {
        OnWorkAreaUpgraded(null, 0);
    }

    private void OnWorkAreaUpgraded(BaseWorkArea workArea, int levels)
    {
        label.text = (IdleRewardManager.GetMoneyRewardPerSecond(GameContext.Current.GameInfo) * GameContext.Current.GameInfo.AdBoost.Multiplier).ToNiceString() + "/s";
    }

    private void OnDisable()
    {
        RemoveListeners();
    }

    private void OnDestroy()
    {
        RemoveListeners();
    }

    private void RemoveListeners()
    {
        // Without a current game context nothing is unsubscribed.
        if (GameContext.Current != null)
        {
            GameContext.Current.Mission.OnWorkAreaUpgraded -= OnWorkAreaUpgraded;
            GameContext.Current.GameInfo.AdBoost.OnAdBoostStart -= OnAdBoostChange;
            GameContext.Current.GameInfo.AdBoost.OnAdBoostExpired -= OnAdBoostChange;
        }
    }
}
