/*
 * Builds and holds the single app-wide session. Setup creates it before the first scene loads, and
 * the constructor reads the saved application, analytics, settings and user, logs the user in, and
 * parents manager prefabs under one object kept across scene loads. Setup then migrates every
 * unlocked hangar, starts a real-time play clock and stamps the running version. Once Main is the
 * active scene, it opens the current hangar as a GameContext. Save writes the hangar, application,
 * analytics, user and settings.
 */
using System.Collections;
using System.Collections.Generic;
using Lormero;
using Lormero.PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationSession
{
    private ApplicationModel applicationModel;
    private static ApplicationSession instance;

    public ApplicationSession()
    {
        gameObject = new GameObject(nameof(ApplicationSession));
        Object.DontDestroyOnLoad(gameObject);

        // Instance is still null while this constructor runs, so hangar migration and the game
        // context wait until Setup has assigned it.
        applicationModel = Persistence.LoadApplication(skipMigration: false);


        Analytics = new Analytics(Persistence.LoadAnalytics(skipMigration: false));
        Settings = new GameSettings(Persistence.LoadSettings());
        User = new User(Persistence.LoadUser(skipMigration: false));
        User.Login();

        Object.Instantiate(Resources.Load<GameObject>("Services/FirebaseManager"),gameObject.transform);

        IAPManager = Object.Instantiate(Resources.Load<GameObject>("Managers/IAPManager"), gameObject.transform)
            .GetComponent<IAPManager>();

        AudioManager = Object.Instantiate(Resources.Load<GameObject>("Managers/AudioManager"), gameObject.transform)
            .GetComponent<AudioManager>();

        FacebookManager = Object.Instantiate(Resources.Load<GameObject>("Services/FacebookManager"), gameObject.transform)
            .GetComponent<FacebookManager>();

        // No scene holds the badge manager; here it outlives scene loads, where Instance finds it.
        gameObject.AddComponent<NotificationBadgeManager>();
    }

    public static ApplicationSession Instance => instance;
    public GameContext ActiveGameContext { get; private set; }
    public IAPManager IAPManager { get; }
    public AudioManager AudioManager { get; }
    public FacebookManager FacebookManager { get; }
    public GameObject gameObject { get; private set; }
    public User User { get; }
    public Analytics Analytics { get; }
    public GameSettings Settings { get; }
    public UniverseMap UniverseMap { get; set; }
    public HangarIdentification CurrentHangar => applicationModel.CurrentHangar;
    public GlobalCurrency GlobalCurrency => applicationModel.GlobalCurrency;
    public List<HangarIdentification> AvailableHangars => applicationModel.AvailableHangars;
    public List<int> UsedMissions => applicationModel.UsedMissions;
    public int TotalRocketsLaunched => applicationModel.TotalRocketsLaunched;
    public SemanticVersion Version => applicationModel.Version;
    public TutorialProgressInfo Tutorial => applicationModel.Tutorial;
    public List<NotificationSource> PendingNotificationBadges => applicationModel.PendingNotificationBadges;

    /// <summary>
    /// Runs once, before the first scene loads; a second call only logs an error.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Setup()
    {
        if (instance != null)
        {
            Debug.LogError("Multiple ApplicationSession initialization attempt denied");
            return;
        }

        BetterStreamingAssets.Initialize();

        instance = new ApplicationSession();
        Instance.LoadAndMigrateHangars();
        CoroutineRunner.StartCoroutine(ClockSessionTime());
        // Replaces the loaded version with the running app version before InitializeGame, so
        // ShowReleaseNotes compares Persistence.LoadedVersion against the current build.
        Instance.applicationModel.Version = new SemanticVersion(Application.version);

        // If another scene is active, starting the game waits for the sceneLoaded event of the
        // Main scene.
        if (SceneManager.GetActiveScene().name != "Main")
        {
            SceneManager.sceneLoaded += OnSceneLoad;
            return;
        }

        InitializeGame();
    }

    public void ChangeGameContext(HangarIdentification hangarId)
    {
        GameContext gameContextToChange = Instance.ActiveGameContext;

        // A locked hangar is refused before the old context is saved and made inactive, so the
        // session keeps its active context.
        if (!CanTransitionToHangar(hangarId))
        {
            return;
        }

        if (gameContextToChange != null)
        {
            // Choosing the hangar that is already active returns without saving or reloading;
            // ReloadGameContext clears ActiveGameContext first to get past this check.
            if (gameContextToChange.GameInfo.HangarId == hangarId)
            {
                return;
            }
            SaveHangar(gameContextToChange.GameInfo);
            gameContextToChange.SetAsInactive();
        }

        // The new GameInfo reads its planet currency from this session, so its MoneyManager starts
        // from the value that the last SaveHangar stored.
        GameInfo gameInfo = new GameInfo(Persistence.LoadHangar(hangarId, skipMigration: false));
        Instance.ActiveGameContext = new GameContext(gameInfo);
        Instance.ActiveGameContext.SetAsActive();

        Instance.applicationModel.CurrentHangar = hangarId;
    }

    /// <summary>
    /// Builds the active hangar again from its save, as a restart does, so the next mission gets a
    /// new tower, rocket, workers and UI. No time passed away, so the last game time is stamped.
    /// </summary>
    public void ReloadGameContext()
    {
        GameInfo gameInfo = ActiveGameContext.GameInfo;
        gameInfo.UpdateLastGameTime();
        SaveHangar(gameInfo);
        ActiveGameContext.SetAsInactive();
        // If the context were not cleared, ChangeGameContext would see the same hangar id and
        // return without rebuilding anything.
        ActiveGameContext = null;
        ChangeGameContext(gameInfo.HangarId);
    }

    public bool CanTransitionToHangar(HangarIdentification hangarId)
    {
        return applicationModel.AvailableHangars.Contains(hangarId);
    }

    /// <summary>
    /// Returns true only when the hangar was newly added.
    /// </summary>
    public bool UnlockHangar(HangarIdentification hangarId)
    {
        if (!applicationModel.AvailableHangars.Contains(hangarId))
        {
            applicationModel.AvailableHangars.Add(hangarId);
            return true;
        }
        return false;
    }

    public void SetPlanetCurrency(int planet, Number currency)
    {
        applicationModel.GlobalCurrency.SetPlanetCurrency(0, currency);
    }

    public Number GetPlanetCurrency(int planet)
    {
        return applicationModel.GlobalCurrency.GetPlanetCurrency(0);
    }

    public void LaunchRockets(int rockets = 1)
    {
        applicationModel.TotalRocketsLaunched += rockets;
    }

    /// <summary>
    /// Adds each mission id at most once; GameInfo calls this when it sets the current or next
    /// mission.
    /// </summary>
    public void SelectMission(int id)
    {
        if (!UsedMissions.Contains(id))
        {   
            applicationModel.UsedMissions.Add(id);
        }
    }

    public void SetNotification(NotificationSource source)
    {
        if (!PendingNotificationBadges.Contains(source))
        {
            PendingNotificationBadges.Add(source);
        }
    }

    public void RemoveNotification(NotificationSource source)
    {
        PendingNotificationBadges.Remove(source);
    }

    /// <summary>
    /// Unsubscribes itself when Main loads, so the game is initialized only once even if scenes
    /// load again; any other scene is ignored.
    /// </summary>
    private static void OnSceneLoad(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Main")
        {
            SceneManager.SetActiveScene(scene);
            SceneManager.sceneLoaded -= OnSceneLoad;

            InitializeGame();
        }
    }

    private static void InitializeGame()
    {
        Instance.ChangeGameContext(Instance.CurrentHangar);
        // Runs after the hangar context is opened, since ShowReleaseNotes reaches the RocketUI
        // through GameContext.Current.
        Instance.ShowReleaseNotes();
    }

    public void SaveHangar(GameInfo gameInfo)
    {
        if (gameInfo.ClaimedIdleReward)
        {
            gameInfo.UpdateLastGameTime();
        }

        // Copies the hangar's current money into the session's global currency before both saves,
        // so the application record carries it and the next GameInfo built from this session
        // starts from it.
        Instance.SetPlanetCurrency(gameInfo.HangarId.Planet, gameInfo.MoneyManager.Current);
        Persistence.SaveHangar(gameInfo);
        Persistence.SaveApplication(Instance);
    }

    public void Save(GameInfo gameInfo)
    {
        // While SROptions.Current.DeletingPlayerPrefs is set, the whole save is skipped.
        if (SROptions.Current.DeletingPlayerPrefs)
        {
            return;
        }

        // Session time is zeroed before analytics are written, so SessionTimePlayed counts the
        // seconds since the last save.
        Analytics.ResetSessionTime();
        SaveHangar(gameInfo);
        Persistence.SaveAnalytics(Analytics);
        Persistence.SaveUser(User);
        Persistence.SaveSettings(Settings);
    }

    private void LoadAndMigrateHangars()
    {
        // The second argument is skipMigration, so each unlocked hangar goes through migration
        // before SaveAllHangars runs and before any GameContext is built.
        Instance.AvailableHangars.ForEach(x => Persistence.LoadHangar(x, false));
        Persistence.SaveAllHangars();
    }

    private static IEnumerator ClockSessionTime()
    {
        var analytics = Instance.Analytics;
        while (true)
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so pausing or slowing game time does
            // not stop this clock; each tick adds one to both totals.
            yield return new WaitForSecondsRealtime(1);
            analytics.UpdateTotalPlayTime(1);
            analytics.UpdateSessionTime(1);
        }
    }

    private void ShowReleaseNotes()
    {
        if (Persistence.LoadedVersion != Instance.Version)
        {
            GameContext.Current.Mission.RocketUI.ShowReleaseNotes();
        }
    }
}
