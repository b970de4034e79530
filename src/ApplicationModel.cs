/*
 * Serializable save record of app-wide progress: rockets launched, the current and unlocked
 * hangars, used missions, per-planet currency, app version, tutorial progress, settings and
 * pending notification badges. A fresh record starts on the first hangar, which is also its only
 * unlocked hangar. The second constructor turns a live ApplicationSession into a record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ApplicationModel
{
    public int TotalRocketsLaunched;
    public HangarIdentification CurrentHangar = HangarIdentification.FirstHangar;
    public List<HangarIdentification> AvailableHangars = new List<HangarIdentification>() {HangarIdentification.FirstHangar};
    public List<int> UsedMissions = new List<int>();
    public GlobalCurrency GlobalCurrency = new GlobalCurrency();
    public SemanticVersion Version = new SemanticVersion(Application.version);
    public TutorialProgressInfo Tutorial = new TutorialProgressInfo();
    public GameSettingsModel SettingsModel = new GameSettingsModel();
    public List<NotificationSource> PendingNotificationBadges = new List<NotificationSource>();

    public ApplicationModel()
    {   }

    public ApplicationModel(ApplicationSession application)
    {
        TotalRocketsLaunched = application.TotalRocketsLaunched;
        CurrentHangar = application.CurrentHangar;
        AvailableHangars = application.AvailableHangars;
        GlobalCurrency = application.GlobalCurrency;
        Version = application.Version;
        Tutorial = application.Tutorial;
        // Settings are the only member wrapped into a new model here; the lists and the currency
        // object are taken by reference, so this record shares them with the session.
        SettingsModel = new GameSettingsModel(application.Settings);
        UsedMissions = application.UsedMissions;
        PendingNotificationBadges = application.PendingNotificationBadges;
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(this, true);
    }
}
