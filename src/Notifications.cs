/*
 * Schedules local reminders through a notification manager, based on the game's state. The static
 * constructor creates the manager and subscribes to the settings toggle, so switching
 * notifications on asks for permission and switching them off cancels pending ones. ScheduleAll
 * queues a daily reminder plus a refuel or launch reminder. Those delays are estimated from the
 * current objective's progress, and Schedule sends only while the setting is on. Each reminder
 * picks its title and message independently at random.
 */
using System;
using Lormero.Notifications;
using UnityEngine;

public static class Notifications
{
	static readonly INotificationManager notificationManager;

    static Notifications()
    {
        notificationManager = new NotificationManager();
        // Runs on first use of this class, so the application session and its settings must exist
        // by then.
        ApplicationSession.Instance.Settings.OnNotificationChange += SetNotificationActive;
    }

	private static bool isActive {
        get {
            return ApplicationSession.Instance.Settings.IsNotificationActive;
        }
    }
    public static bool NotificationServiceEnabled {
        get {
            return notificationManager.IsServicesEnabled;
        }
    }

    public static void SetNotificationActive(bool active)
    {
        // Reads the stored setting rather than the argument to decide between asking and
        // cancelling.
        if(isActive)
            AskForPermission();
        else
            CancelAll();
    }

	public static void AskForPermission()
	{
		notificationManager.AskForPermission();
	}

	public static void CancelAll()
	{
		notificationManager.CancelAll();
	}

	public static void Schedule(TimeSpan notificationTime, string title, string message)
	{
        if(isActive)
            notificationManager.Send(notificationTime, title, message);
	}
    
    public static void ScheduleAll() {
        ScheduleDailyNotification();
        ScheduleRefuelNotification();
        ScheduleRocketLaunchNotification();
    }

    public static void ScheduleRefuelNotification() {            
        string[] titles = new string[] {"Great news! \u2764\uFE0F", "Rocket built! 😁"};
        string[] messages = new string[] {"Your rocket is ready to start fueling! 🚀", "You can start fueling your rocket now! 🚀"};

        // The int overload of Random.Range excludes its upper bound, so every index from 0 to
        // Length - 1 can be picked.
        string title = titles[UnityEngine.Random.Range(0, titles.Length)];
        string message = messages[UnityEngine.Random.Range(0, messages.Length)];

        ObjectiveStateEnum objectiveState = GameContext.Current.GameInfo.CurrentObjective.state;
        TimeSpan timeToNotify = TimeSpan.Zero;

        // A delay is computed only while building the rocket; in any other state it stays zero and
        // nothing is scheduled.
        switch (objectiveState)
        {
            case ObjectiveStateEnum.RocketBuildObjectiveState:
                timeToNotify += GetTimeToBuildRocket();
                break;
            default:
                break;
        }

        // A zero delay, such as a goal already reached, schedules nothing.
        if(timeToNotify > TimeSpan.Zero) {
            UnityEngine.Debug.Log("Scheduling refuel notification");
            Schedule(timeToNotify, title, message);
        }
    }

    public static void ScheduleRocketLaunchNotification() {
        string[] titles = new string[] {"Rocket ready! 😍", "Prepare to launch! 😮"};
        string[] messages = new string[] {"Return to the base and launch your rocket! 🚀", "Your rocket is refueled and ready to be launched! 🚀"};

        string title = titles[UnityEngine.Random.Range(0, titles.Length)];
        string message = messages[UnityEngine.Random.Range(0, messages.Length)];
        ObjectiveStateEnum objectiveState = GameContext.Current.GameInfo.CurrentObjective.state;
        TimeSpan timeToNotify = TimeSpan.Zero;

        switch (objectiveState)
        {
            // A delay is computed only while fueling; in other states no launch reminder is
            // queued.
            case ObjectiveStateEnum.FuelObjectiveState:
                timeToNotify += GetTimeToRefuel();
                break;
            default:
                break;
        }

        if(timeToNotify > TimeSpan.Zero) {
            UnityEngine.Debug.Log("Scheduling rocket launch notification");
            Schedule(timeToNotify, title, message);
        }
    }

    public static void ScheduleDailyNotification() {
        string[] titles = new string[] {"Hey boss!", "Boss!"};
        string[] messages = new string[] {"We must maximise our production to continue our space exploration! 🚀👾", "You should see all this value our scientists produced! \u2699\uFE0F🤩"};

        string title = titles[UnityEngine.Random.Range(0, titles.Length)];
        string message = messages[UnityEngine.Random.Range(0, messages.Length)];

        // Queued one day ahead on every call, whatever the objective state.
        Schedule(TimeSpan.FromDays(1), title, message);
    }

    static TimeSpan GetTimeToBuildRocket() {
        GameInfo game = GameContext.Current.GameInfo;
        MainObjective objective = game.CurrentObjective;
        Lormero.Number moneyPerSecond = IdleRewardManager.GetMoneyRewardPerSecond(GameContext.Current.GameInfo);
        Lormero.Number goalValue = BalanceDatabase.Instance.GetGameBalance(game.HangarId, game.RealLevel).GetScienceGoal();
        Lormero.Number current = objective.state == ObjectiveStateEnum.RocketBuildObjectiveState ? game.CurrentRocketBuildObjective.current : Lormero.Number.Zero;

        Lormero.Number missingAmount = goalValue - current;
        // Remaining science divided by income per second. For example, goal 1000, current 400 and
        // 20 per second gives 30 seconds. If nothing is missing, the result is 0 and no reminder
        // follows.
        double timeToBuild = missingAmount > Lormero.Number.Zero ? (missingAmount / moneyPerSecond).ToDouble() : 0;
        // Capped at a year so a very low income still gives a TimeSpan that FromSeconds can hold.
        timeToBuild = Mathp.Clamp(timeToBuild, TimeSpan.Zero.TotalSeconds, TimeSpan.FromDays(365).TotalSeconds);            
        TimeSpan timeToNotify = TimeSpan.FromSeconds(timeToBuild);
        UnityEngine.Debug.Log("Time to build: " + timeToNotify);

        return timeToNotify;
    }
    static TimeSpan GetTimeToRefuel() {
        GameInfo game = GameContext.Current.GameInfo;
        MainObjective objective = game.CurrentObjective;
        double timeRequirement = BalanceDatabase.Instance.GetGameBalance(game.HangarId, game.RealLevel).GetTimeRequirement();
        // Fuel progress counts elapsed seconds. For example, a requirement of 600 with progress
        // 150 leaves 450 seconds. If progress passes the requirement, the result is negative and
        // the caller's positive check drops it.
        Lormero.Number current = objective.state == ObjectiveStateEnum.FuelObjectiveState ? objective.current : Lormero.Number.Zero;
        float refuelTime = current.ToSingle();
        
        UnityEngine.Debug.Log("Time to refuel: " + TimeSpan.FromSeconds(timeRequirement - refuelTime));
        return TimeSpan.FromSeconds(timeRequirement - refuelTime);
    }
}
