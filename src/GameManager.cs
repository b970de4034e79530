/*
 * Drives mission flow for one game context. Awake cancels scheduled notifications and subscribes
 * the context reload to the mission's goal. It then either advances from a save that ended on a
 * mission end screen or starts the current mission, and finally badges pending notifications.
 * Starting a mission picks the current and next mission ids, builds the mission and unlocks any
 * hangar that the total rocket count now reaches. On quit the game is saved and notifications are
 * scheduled again.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour
{
    private HangarNotifications hangarNotifications;

    public event Action OnHangarUnlocked;

    void Awake()
    {
        ReviewManager.Init();

        Notifications.CancelAll();
        hangarNotifications = gameObject.AddComponent<HangarNotifications>();
        // Subscribed before the first mission starts so its completion is caught; the next mission
        // runs in a new context, which comes here from the saved mission end.
        GameContext.Current.Mission.GoalAchieved += ApplicationSession.Instance.ReloadGameContext;
        // A save taken at mission end shows that mission's end screen and resumes by advancing to
        // the next mission rather than restarting the finished one.
        if (GameContext.Current.GameInfo.CurrentObjective.state == ObjectiveStateEnum.MissionEndObjectiveState)
        {
            new MissionEndObjectiveState(GameContext.Current.GameInfo, GameContext.Current.Mission.RocketUI, GameContext.Current.Mission.MissionBuilder).ShowUI();
            NextMission();
        }
        else
            StartMission();

        IntializeNotifications();
    }

    private void IntializeNotifications()
    {
        // Only HangarUnlocked sources produce a badge; any other pending source is ignored here.
        var pendingNotificationsList = ApplicationSession.Instance.PendingNotificationBadges;

        foreach (var notification in pendingNotificationsList)
        {
            switch (notification)
            {
                case NotificationSource.HangarUnlocked:
                {
                    hangarNotifications.HangarUnlockedNotification();
                    break;
                }
                default: break;
            }
        }
    }
    
    /// <summary>
    /// On the first level the first hangar starts from the database's first mission and other
    /// hangars from a random one. Later levels take the NextMission stored by the previous pass,
    /// and the following mission is derived from whichever was chosen.
    /// </summary>
    void SetMissions()
    {
        var gameInfo = GameContext.Current.GameInfo;
        var missionDatabase = MissionDatabase.Instance;
        var missions = missionDatabase.Missions;

        Mission currentMission;
        
        if (gameInfo.Level == GameInfoModel.FirstLevel)
        {
            if (gameInfo.HangarId == HangarIdentification.FirstHangar)
            {
                currentMission = missions.GetFirstMission();
            }
            else
            {
                currentMission = missions.GetRandomMission();
            }
        }
        else
        {
            currentMission = missions.GetMission(gameInfo.NextMission);
        }

        var nextMission = missions.GetNextMission(currentMission.Id);
        
        gameInfo.SetCurrentMission(currentMission.Id);
        gameInfo.SetNextMission(nextMission.Id);
    }

    /// <summary>
    /// Reached from StartMission only while Level is still FirstLevel: chooses missions, raises the
    /// level to the minimum, starts objective analytics and reports the opening build state.
    /// </summary>
    public void FirstMission()
    {
        SetMissions();
        GameContext.Current.GameInfo.SetMinimumLevel();
        GameContext.Current.GameInfo.GameInfoAnalytics.StartObjective();
        AnalyticsManager.LevelState(ObjectiveStateEnum.RocketBuildObjectiveState, RocketBuildObjectiveStateEnum.NewFloorObjectiveState, GameContext.Current.GameInfo.RealLevel);
    }

    public void StartMission()
    {
        if (GameContext.Current.GameInfo.Level == GameInfoModel.FirstLevel)
        {
            FirstMission();
        }

        // Checked on every mission start, so the permission request is made whenever a mission
        // starts at real level 3.
        if (GameContext.Current.GameInfo.RealLevel == 3)
            Notifications.AskForPermission();

        GameContext.Current.Mission.CreateMission();
        UnlockHangars();
    }

    public void UnlockHangars()
    {
        var rocketCount = ApplicationSession.Instance.TotalRocketsLaunched;
        var hangarList = BalanceDatabase.Instance.GetAllHangarsBalance();

        foreach (var hangarBalance in hangarList)
        {
            // A hangar qualifies once total rockets launched reach its RocketsToUnlock; for
            // example, 5 launches unlock a hangar needing 5 but not one needing 6.
            if (rocketCount < hangarBalance.RocketsToUnlock) continue;

            var unlocked = ApplicationSession.Instance.UnlockHangar(hangarBalance.Hangar);

            // A false result from UnlockHangar skips the notification and the event for that
            // hangar.
            if (!unlocked) continue;

            // Kept pending, so IntializeNotifications badges an unlock made during Awake, before
            // HangarNotifications listens.
            ApplicationSession.Instance.SetNotification(NotificationSource.HangarUnlocked);

            // OnHangarUnlocked is raised once for each hangar that UnlockHangar reports as
            // unlocked in this pass.
            if (OnHangarUnlocked == null) continue;

            OnHangarUnlocked();
        }
    }
    
    public void NextMission()
    {
        // The launch is counted before StartMission so that its UnlockHangars call sees the new
        // total.
        ApplicationSession.Instance.LaunchRockets(1);
        GameContext.Current.GameInfo.LevelUp();
        SetMissions();
        StartMission();
    }

    void OnApplicationQuit()
    {
        SaveGame();
        // Pairs with CancelAll in Awake, so notifications are scheduled only when the game quits.
        Notifications.ScheduleAll();
    }

    void SaveGame()
    {
        ApplicationSession.Instance.Save(GameContext.Current.GameInfo);
    }
}
