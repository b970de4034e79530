/*
 * Stores each save section as JSON in PlayerPrefs and keeps an in-memory cache per section, plus
 * one per hangar. A load reads storage only on a cache miss and then returns the cached object; a
 * save replaces the cache and writes the JSON at once. Hangar migrations compare against
 * LoadedVersion, which LoadApplication sets, so the application should be loaded before any
 * hangar.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Persistence
{
    public const string Application = "Application";
    public const string User = "User";
    public const string Analytics = "Analytics";
    public const string Settings = "Settings";

    [System.Obsolete("Obsolete since 1.3.0. Use HangarIdentification as key.")]
    public const string GameKey = "GameKey";

    private static UserModel UserCache;
    private static AnalyticsModel AnalyticsCache;
    private static ApplicationModel ApplicationCache;
    private static GameSettingsModel SettingsCache;
    /// <summary>
    /// Keyed by hangar; each hangar's JSON lives under hangarId.ToString().
    /// </summary>
    private static Dictionary<HangarIdentification, GameInfoModel> GameInfosCache = new Dictionary<HangarIdentification, GameInfoModel>();

    public static SemanticVersion LoadedVersion { get; private set; }

    public static AnalyticsModel LoadAnalytics(bool skipMigration = false)
    {
        if (AnalyticsCache == null)
        {
            AnalyticsCache = LoadJson<AnalyticsModel>(Analytics) ?? new AnalyticsModel();
            // Migration runs only on the load that fills the cache, so a first load with
            // skipMigration set leaves the cached model unmigrated for later calls too.
            if (!skipMigration) AnalyticsCache = AnalyticsMigration.Migrate(LoadObsoleteGame(), AnalyticsCache);
        }
        return AnalyticsCache;
    }

    public static void SaveAnalytics(Analytics analytics)
    {
        AnalyticsCache = new AnalyticsModel(analytics);
        PlayerPrefs.SetString(Analytics, JsonUtility.ToJson(AnalyticsCache));
    }

    public static UserModel LoadUser(bool skipMigration = false)
    {
        if (UserCache == null)
        {
            UserCache = LoadJson<UserModel>(User) ?? new UserModel();
        }
        return UserCache;
    }

    public static void SaveUser(User user)
    {
        UserCache = new UserModel(user);
        PlayerPrefs.SetString(User, JsonUtility.ToJson(UserCache));
    }

    public static Obsolete.GameInfo LoadObsoleteGame()
    {
        return LoadJson<Obsolete.GameInfo>(GameKey);
    }

    public static GameInfoModel LoadHangar(HangarIdentification hangarId, bool skipMigration = false)
    {
        if (GameInfosCache.TryGetValue(hangarId, out GameInfoModel model)) return model;

        model = LoadJson<GameInfoModel>(hangarId.ToString());

        Obsolete.GameInfo obsoleteGame = null;
        // Only the first hangar can inherit a legacy save, until it has a save of its own; finding
        // one forces every version-gated game migration to run.
        if (hangarId == HangarIdentification.FirstHangar && model == null)
        {
            obsoleteGame = LoadObsoleteGame();
            if (obsoleteGame != null) LoadedVersion = SemanticVersion.ZeroVersion;
        }

        // A fresh model is made only when neither save exists; with a legacy save the model stays
        // null here and the 1.2.0 to 1.3.0 migration builds it.
        if (obsoleteGame == null && model == null) model = new GameInfoModel() { HangarId = hangarId };

        if (!skipMigration) model = GameSaveMigration.Migrate(model, obsoleteGame);

        // Add cannot meet a duplicate key because the cache was checked on entry.
        GameInfosCache.Add(hangarId, model);

        return model;
    }

    public static void SaveAllHangars()
    {
        // Snapshot the values first, because SaveHangar writes into the same dictionary during the
        // loop.
        GameInfoModel[] models = GameInfosCache.Values.ToArray();

        foreach (GameInfoModel model in models) SaveHangar(model);
    }

    public static void SaveHangar(GameInfo game)
    {
        SaveHangar(new GameInfoModel(game));
    }

    private static void SaveHangar(GameInfoModel model)
    {
        // Saving also refreshes the cache, so a later LoadHangar returns this model without
        // re-reading or migrating.
        GameInfosCache[model.HangarId] = model;
        PlayerPrefs.SetString(model.HangarId.ToString(), JsonUtility.ToJson(model));
    }

    public static ApplicationModel LoadApplication(bool skipMigration = false)
    {
        if (ApplicationCache == null)
        {
            ApplicationCache = LoadJson<ApplicationModel>(Application) ?? new ApplicationModel();
            // LoadedVersion keeps the version as stored, before migration, so later version-gated
            // steps see the save's real age.
            ApplicationCache.Version = ApplicationCache.Version.Parse();
            LoadedVersion = ApplicationCache.Version;

            if (!skipMigration) ApplicationCache = ApplicationMigration.Migrate(ApplicationCache);
        }
        return ApplicationCache;
    }

    public static void SaveApplication(ApplicationSession application)
    {
        ApplicationCache = new ApplicationModel(application);
        PlayerPrefs.SetString(Application, JsonUtility.ToJson(ApplicationCache));
    }

    public static GameSettingsModel LoadSettings()
    {
        if (SettingsCache == null)
        {
            SettingsCache = LoadJson<GameSettingsModel>(Settings) ?? new GameSettingsModel();
        }

        return SettingsCache;
    }

    public static void SaveSettings(GameSettings settings)
    {
        SettingsCache = new GameSettingsModel(settings);
        PlayerPrefs.SetString(Settings, JsonUtility.ToJson(SettingsCache));
    }

    public static T LoadJson<T>(string key)
    {
        // A missing key yields default(T), null for class models, which callers replace through
        // ??.
        T data = default;
        if (PlayerPrefs.HasKey(key))
        {
            var json = PlayerPrefs.GetString(key);
            data = JsonUtility.FromJson<T>(json);
        }

        return data;
    }
}
