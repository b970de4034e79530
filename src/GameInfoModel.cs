/*
 * Serializable snapshot of a GameInfo used as the save record. The parameterless constructor
 * yields a new game's defaults, and the GameInfo constructor copies a running game's state field
 * by field. ToString renders it as indented JSON through JsonUtility. The obsolete Version,
 * TutorialStep and Analytics fields are still copied, so they stay in the record.
 */
using System;
using System.Collections.Generic;
using Lormero;
using UnityEngine;

[Serializable]
public class GameInfoModel : IGameSave
{
    #region Consts
    /// <summary>
    /// A Level of FirstLevel marks a game that has not begun its first mission; GameManager checks
    /// it to run FirstMission and to pick the opening mission.
    /// </summary>
    public const int FirstLevel = -1;
    public const int MinimumLevel = 2;
    public const int MaximumFloors = 15;
    #endregion
    #region Fields
    public HangarIdentification HangarId = HangarIdentification.FirstHangar;
    /// <summary>
    /// A new game has no offline reward to claim, so its first session's end stamps LastGameTime.
    /// </summary>
    public bool ClaimedIdleReward = true;
    public MainObjective CurrentObjective = new MainObjective(Number.Zero, isTimedObjective: false, ObjectiveStateEnum.RocketBuildObjectiveState);
    public RocketBuildObjective CurrentRocketBuildObjective = new RocketBuildObjective(Number.Zero, isTimedObjective: false, RocketBuildObjectiveStateEnum.NewFloorObjectiveState);
    public int Level = FirstLevel;
    /// <summary>
    /// Kept as a DateTime.ToBinary long so JsonUtility can serialize it.
    /// </summary>
    public long LastGameTime = DateTime.UtcNow.ToBinary();
    public Floor Elevator = new Floor(0);
    public Floor Deliver = new Floor(0);
    public List<Floor> Floors = new List<Floor>();
    public long IncomeAdBoostEndTime;
    public List<int> SelectedMissions = new List<int>();
    public int CurrentMission;
    public int NextMission;
    public List<long> FuelObjectiveAdBoostUseTime = new List<long>();
    public RocketSave RocketSave = new RocketSave();
    public GameInfoAnalyticsModel GameInfoAnalyticsModel = new GameInfoAnalyticsModel();
    /// <summary>
    /// Private but marked for serialization, so the id is written with the public fields; each
    /// newly constructed model gets a fresh GUID in the hyphenated D format.
    /// </summary>
    [SerializeField]
    private string saveId = Guid.NewGuid().ToString("D");

    [Obsolete("Obsolete since 1.3.0. Use ApplicationModel.ApplicationVersion.")]
    public string Version = Application.version;
    
    [Obsolete("Obsolete since 1.3.0. Use it's own persistence model.")]
    public int TutorialStep = -1;
    
    [Obsolete("Obsolete since 1.3.0. Use it's own persistence model.")]
    public Obsolete.Analytics Analytics;
    #endregion
    #region Methods
    public GameInfoModel()
    {
    }

    public GameInfoModel(GameInfo gameInfo)
    {
        HangarId = gameInfo.HangarId;
        ClaimedIdleReward = gameInfo.ClaimedIdleReward;
        CurrentObjective = gameInfo.CurrentObjective;
        CurrentRocketBuildObjective = gameInfo.CurrentRocketBuildObjective;
        Level = gameInfo.Level;
        LastGameTime = gameInfo.LastGameTime;
        Elevator = gameInfo.Elevator;
        Deliver = gameInfo.Deliverer;
        Floors = gameInfo.Floors;
        IncomeAdBoostEndTime = gameInfo.IncomeAdBoostEndTime;
        FuelObjectiveAdBoostUseTime = gameInfo.FuelObjectiveAdBoostUseTime;
        RocketSave = gameInfo.RocketSave;
        CurrentMission = gameInfo.CurrentMission;
        NextMission = gameInfo.NextMission;
        // Only the analytics state is wrapped in a new GameInfoAnalyticsModel built from
        // GameInfo's analytics; every other field is assigned directly.
        GameInfoAnalyticsModel = new GameInfoAnalyticsModel(gameInfo.GameInfoAnalytics);
        TutorialStep = gameInfo.TutorialStep;
        Analytics = gameInfo.Analytics;
        Version = gameInfo.Version;
    }
    #endregion
    #region Properties
    public string SaveId => saveId;
    #endregion

    public override string ToString()
    {
        return JsonUtility.ToJson(this, true);
    }
}
