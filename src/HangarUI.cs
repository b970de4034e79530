/*
 * Shows one hangar on the universe map as a button anchored to a 3D hangar spot. Setup builds the
 * hangar's id from the planet and hangar numbers and loads its saved data. When that data exists,
 * it decides whether this is the current hangar and whether the player can move to it; those two
 * flags choose the icon, the status text and which once-a-second coroutines run. Clicking the
 * button asks the universe map to change to this hangar.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Lormero.UI;
using System;
using System.Collections.Generic;

#pragma warning disable

public class HangarUI : MonoBehaviour
{
    [SerializeField] private GameObject unlockedHangarStatus;
    [SerializeField] private GameObject lockedHangarStatus;
    [SerializeField] private HangarObjectiveUI hangarObjectiveUI;
    [SerializeField] private Text hangarName;
    [SerializeField] private Text rewardText;
    [SerializeField] private Text idleRewardText;

    [SerializeField] Image _hangarIcon;
    [SerializeField] Sprite _hangarSprite;
    [SerializeField] Sprite _hangarSelectedSprite;
    [SerializeField] Sprite _hangarLockedSprite;
    [SerializeField] GameObject _rays;

    private const string ActiveText = "Working";
    private const string UnavailableText = "Coming soon!";
    private const string LockedText = "???";
    private const string UnlockAtText = "Launch {0} rockets to unlock!";

    private Button changeHangarButton;
    private UI3DElement anchor;
    private Text hangarStatus;
    private HangarIdentification hangar = HangarIdentification.FirstHangar;
    private bool CanTransitionToHangar;
    private GameInfo gameInfo;
    public Lormero.Number IdleReward { get; private set; }
    public bool IsCurrentHangar { get; private set; }
    public bool IsLocked => !CanTransitionToHangar;
    public HangarIdentification Id => hangar;

    private void Awake()
    {
        changeHangarButton = GetComponent<Button>();
        hangarStatus = lockedHangarStatus.GetComponentInChildren<Text>();
        changeHangarButton.onClick.AddListener(ChangeHangar);
        _rays.SetActive(false);
        anchor = GetComponent<UI3DElement>();
    }

    public void Setup(int planetId, HangarReference hangarRef)
    {
        hangar = new HangarIdentification(planetId, hangarRef.HangarId);

        anchor.Camera = ApplicationSession.Instance.UniverseMap.Camera;
        anchor.SetPivot(hangarRef.transform);

        //we try to load the hangar data, if it does not exist, we end here
        var model = Persistence.LoadHangar(hangar);
        // With no saved model, CanTransitionToHangar keeps its default false, so IsLocked reports
        // true and the status and icon are left as they are.
        if ( model == null ) return;

        gameInfo = new GameInfo(model);

        IsCurrentHangar = GameContext.Current.GameInfo.HangarId == hangar;
        CanTransitionToHangar = ApplicationSession.Instance.CanTransitionToHangar(hangar);

        UpdateIdleReward();

        if (IsCurrentHangar)
        {
            SetAsCurrentHangar();
        }
        else 
            SetAsIdleHangar();

        // The button and status follow reachability, while the icon set just above follows whether
        // this is the current hangar; for an unreachable hangar, SetAsLocked then overrides the
        // icon with the locked sprite.
        SetActive(CanTransitionToHangar);
        ShowObjective();
    }

    public void SetActive(bool active)
    {
        changeHangarButton.interactable = active;

        var balanceName = BalanceDatabase.Instance.GetHangarBalance(hangar)?.HangarName;
        // The display name falls back to a fixed label when the balance entry is missing or has an
        // empty name.
        hangarName.text = string.IsNullOrEmpty(balanceName) ? "Space Center" : balanceName;

        //status
        if (active)
        {
            SetAsUnlocked();
        }
        else
        {
            SetAsLocked();
        }
    }

    private void UpdateIdleReward()
    {
        // When no idle text is assigned, the method returns first, so IdleReward is not computed
        // either.
        if (idleRewardText == null) return;
        IdleReward = IdleRewardManager.GetMoneyRewardPerSecond(gameInfo);
        idleRewardText.text = IdleReward.ToNiceString() + "/s";
    }

    private void ShowObjective()
    {
        if (CanTransitionToHangar)
        {
            hangarObjectiveUI.Setup(gameInfo.CurrentObjective, gameInfo.CurrentRocketBuildObjective);
            hangarObjectiveUI.ShowProgress();

            StartCoroutine(ObjectiveUpdater());
        }
        else
        {
            hangarObjectiveUI.HideProgress();
        }
    }

    private void SetAsCurrentHangar()
    {
        rewardText.gameObject.transform.parent.gameObject.SetActive(false);
        _hangarIcon.sprite = _hangarSelectedSprite;
        _rays.SetActive(true);
    }

    private void SetAsIdleHangar()
    {
        // Only reachable hangars that are not the current one get the live pending-reward counter.
        if (CanTransitionToHangar)
            StartCoroutine(RewardUpdater());

        _hangarIcon.sprite = _hangarSprite;
    }

    private void SetAsLocked()
    {
        var balance = BalanceDatabase.Instance.GetHangarBalance(hangar);

        unlockedHangarStatus.SetActive(false);
        lockedHangarStatus.SetActive(true);

        if (balance != null)
        {
            // the hanger we need to unlock to unlock the hangar
            var balances = BalanceDatabase.Instance.GetAllHangarsBalance();
            // The unlock hint depends on the hangar listed just before this one in the balance
            // order. If this hangar is first or absent, index - 1 falls out of range,
            // ElementAtOrDefault yields null and the error branch runs.
            var index = balances.ToList().FindIndex(x => x.Hangar == Id);
            var prevHangar = balances.ElementAtOrDefault(index - 1);
            if (prevHangar != null)
            {
                var rocketsLaunched = ApplicationSession.Instance.TotalRocketsLaunched;
                if (rocketsLaunched >= prevHangar.RocketsToUnlock)
                {
                    // Once the previous hangar's threshold is reached, the text counts the rockets
                    // still needed for this one: with 12 launched and 25 required it reads "Launch
                    // 13 rockets to unlock!". Before that, only "???" is shown.
                    var rocketsToLaunch = balance.RocketsToUnlock - rocketsLaunched;
                    hangarStatus.text = string.Format(UnlockAtText, rocketsToLaunch);
                }
                else
                {
                    hangarStatus.text = LockedText;
                }
                
            }
            else
            {
                Debug.LogError("Missing hangar?");
            }
        }
        else
        {
            hangarStatus.text = UnavailableText;
        }
        _hangarIcon.sprite = _hangarLockedSprite;
    }

    private void SetAsUnlocked()
    {
        unlockedHangarStatus.SetActive(true);
        lockedHangarStatus.SetActive(false);
        hangarStatus.text = ActiveText;
    }

    private void UpdateReward()
    {
        if (rewardText == null) return;
        // Pending reward is recomputed from the saved game state against the current UTC time on
        // each call.
        var rewardManager = new IdleRewardManager(DateTime.UtcNow, gameInfo);
        var reward = rewardManager.GetMoneyReward();
        rewardText.text = reward.ToNiceString(true);
    }

    /// <summary>
    /// Runs until the object is disabled or destroyed, which in Unity stops its coroutines; the
    /// WaitForSeconds is built once and reused.
    /// </summary>
    private IEnumerator RewardUpdater()
    {
        var waitOneSecond = new WaitForSeconds(1);

        while (true)
        {
            UpdateReward();
            yield return waitOneSecond;
        }
    }

    /// <summary>
    /// This updates the bars
    /// </summary>
    private IEnumerator ObjectiveUpdater()
    {
        var waitOneSecond = new WaitForSeconds(1);

        while (true)
        {
            hangarObjectiveUI.ShowProgress();
            yield return waitOneSecond;
        }
    }

    public void ChangeHangar()
    {
        // Does nothing when no universe map is loaded.
        ApplicationSession.Instance.UniverseMap?.ChangeHangar(hangar);
    }
}
