using Lormero;
using UnityEngine;

public class MissionEndObjectiveState : TimedObjectiveState
{
    /// <summary>
    /// Goal of the timer in seconds; the state also completes earlier on the end-game click.
    /// </summary>
    private const float RocketLaunchTime = 30f;

    public MissionEndObjectiveState(GameInfo game, RocketUI UI, MissionBuilder missionBuilder) : base(game, UI, missionBuilder)
    {
        // Final objective, so the completion event carries true.
        isFinalObjective = true;
        CurrentObjective = new MainObjective(new Number(RocketLaunchTime), true, ObjectiveStateEnum.MissionEndObjectiveState);
    }

    public override ObjectiveState<MainObjective> NextState()
    {
        // Analytics timing restarts here for the next mission, logged at RealLevel + 1.
        game.CurrentObjective.Reset();
        game.GameInfoAnalytics.StartObjective();
        AnalyticsManager.LevelState(ObjectiveStateEnum.MissionEndObjectiveState, RocketBuildObjectiveStateEnum.None, game.RealLevel);
        AnalyticsManager.LevelState(ObjectiveStateEnum.RocketBuildObjectiveState, RocketBuildObjectiveStateEnum.NewFloorObjectiveState, game.RealLevel + 1);
        return new RocketBuildObjectiveState(game, UI, missionBuilder);
    }

    public override void Start()
    {
        base.Start();
        BuildMissionState();
        UI.EndGameClick += CompleteProgress;
        timerCoroutine = CoroutineRunner.StartCoroutine(StartTimer());
    }

    /// <summary>
    /// The end screen is shown by the context that the completion builds for the next mission
    /// (GameManager.Awake), before that mission moves the game info on. The end-game click is
    /// unsubscribed so a later click cannot complete this state again.
    /// </summary>
    public override void CompleteProgress()
    {
        UI.EndGameClick -= CompleteProgress;
        base.CompleteProgress();
        ReviewManager.AfterRocketLaunchReview();
    }

    public override void ShowUI()
    {
        UI.ShowEndGameScreen(game.GameInfoAnalytics.ObjectiveCurrencyEarned, (System.DateTime.UtcNow - game.GameInfoAnalytics.ObjectivePlayTimeUtc).TotalSeconds);
        game.GameInfoAnalytics.ResetObjectiveCurrency();
    }

    public override void RemoveUI()
    {
        UI.HideEndGameScreen();
    }
}
