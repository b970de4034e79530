using System;
using Lormero;
using UnityEngine;

/// <summary>
/// Hub of one hangar's mission: builds the hangar's rocket base, joins it to the mission UI and
/// runs the objective chain, fed by earned money, upgrades, the launch and the offline reward.
/// </summary>
public class MissionManager : MonoBehaviour
{
    [SerializeField] private HangarRocketBase[] hangars;
    [SerializeField] private RocketUI rocketUI;

    private GameInfo gameInfo;
    private IdleRewardManager idleRewardManager;
    /// <summary>
    /// Read by name by SROptions.SkipCurrentObjective, so it must keep this name.
    /// </summary>
    private ObjectiveManager objectiveManager;

    public event Action<ObjectiveStateEnum> OnObjectiveCompleted;
    public event Action GoalAchieved;
    public event Action<BaseWorkArea, int> OnWorkAreaUpgraded;

    public HangarRocketBase CurrentHangar { get; private set; }
    public MissionBuilder MissionBuilder { get; private set; }
    public RocketUI RocketUI => rocketUI;
    public MainObjectiveState CurrentState => objectiveManager.ActiveState;

    /// <summary>
    /// Runs before GameManager.Awake starts the mission, so the builder and the joins are ready for
    /// CreateMission.
    /// </summary>
    private void Awake()
    {
        gameInfo = GameContext.Current.GameInfo;
        CurrentHangar = Array.Find(hangars, x => x.Hangar == gameInfo.HangarId);
        MissionBuilder = Instantiate(CurrentHangar.RocketBase, transform);
        rocketUI.Setup(MissionBuilder);
        idleRewardManager = new IdleRewardManager(DateTime.UtcNow, gameInfo);
        GameContext.Current.IdleRewardManager = idleRewardManager;

        gameInfo.MoneyManager.MoneyEarned += OnMoneyEarned;
        rocketUI.Upgrade += OnUpgrade;
        rocketUI.LaunchRocketClick += MissionBuilder.LaunchRocket;
        // Subscribed before ShowIdleRewardUI, which copies these handlers to the dialog.
        rocketUI.OnIdleCollect += idleRewardManager.ApplyIdleReward;
        rocketUI.OnIdleCollectBoost += idleRewardManager.ApplyIdleRewardBoost;
    }

    /// <summary>
    /// The offline reward is offered once the mission runs. It stays unclaimed until collected, so
    /// the last play time is kept and the reward is offered again if the game closes first.
    /// </summary>
    private void Start()
    {
        if (!idleRewardManager.IdleIntervalPassed) return;

        idleRewardManager.StoreIdleReward();
        rocketUI.ShowIdleRewardUI(idleRewardManager.GetMoneyReward(), IdleRewardManager.IdleRewardMultiplier, idleRewardManager.IdleTime);
    }

    /// <summary>
    /// Replaces the objective chain with one that resumes from the saved objective; a saved mission
    /// end starts the next mission's build.
    /// </summary>
    public void CreateMission()
    {
        ClearObjectiveManager();
        objectiveManager = new ObjectiveManager(gameInfo, rocketUI, MissionBuilder);
        objectiveManager.OnObjectiveCompleted += RaiseObjectiveCompleted;
        objectiveManager.StartProgress();
    }

    /// <summary>
    /// Completes state after state up to and including the mission end, whose completion raises
    /// GoalAchieved.
    /// </summary>
    public void EndMission()
    {
        MainObjectiveState state;
        do
        {
            state = CurrentState;
            state.CompleteProgress();
        } while (state.State != ObjectiveStateEnum.MissionEndObjectiveState);
    }

    private void OnMoneyEarned(Number value)
    {
        objectiveManager.UpdateProgress(value);
        gameInfo.GameInfoAnalytics.EarnObjectiveCurrency(value);
    }

    private void OnUpgrade(BaseWorkArea workArea, int levels)
    {
        if (workArea.UpgradeFloor(levels))
        {
            OnWorkAreaUpgraded?.Invoke(workArea, levels);
        }
    }

    /// <summary>
    /// The mission end is the last state, so its completion achieves the mission goal.
    /// </summary>
    private void RaiseObjectiveCompleted(ObjectiveStateEnum state)
    {
        OnObjectiveCompleted?.Invoke(state);

        if (state == ObjectiveStateEnum.MissionEndObjectiveState)
        {
            GoalAchieved?.Invoke();
        }
    }

    private void ClearObjectiveManager()
    {
        if (objectiveManager == null) return;

        objectiveManager.OnObjectiveCompleted -= RaiseObjectiveCompleted;
        objectiveManager.OnDestroy();
    }

    private void OnDestroy()
    {
        ClearObjectiveManager();
        gameInfo.MoneyManager.MoneyEarned -= OnMoneyEarned;
        rocketUI.Upgrade -= OnUpgrade;
        rocketUI.LaunchRocketClick -= MissionBuilder.LaunchRocket;
        rocketUI.OnIdleCollect -= idleRewardManager.ApplyIdleReward;
        rocketUI.OnIdleCollectBoost -= idleRewardManager.ApplyIdleRewardBoost;
    }
}
