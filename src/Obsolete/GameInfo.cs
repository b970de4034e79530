/*
 * GameInfo gives runtime access to one hangar's save, a GameInfoModel, covering level, floors,
 * elevator and deliverer, objectives, ad-boost times, rocket state and mission ids. Its
 * constructor wraps the model's objective analytics and builds a MoneyManager seeded from
 * ApplicationSession's stored planet currency, so the session must exist first. Setting a mission
 * also records it in the session. Obsolete.GameInfo is the older serialized save shape; it held
 * all of this directly, together with money, analytics, a version string and the tutorial step.
 */
using System;
using System.Collections.Generic;
using Lormero;
using UnityEngine;

public class GameInfo
{
    public const int FirstLevel = -1;
    /// <summary>
    /// RealLevel is Level minus this value, so a hangar at level 5 has real level 3.
    /// </summary>
    public const int MinimumLevel = 2;
    public const int MaximumFloors = 15;

    private GameInfoModel model;

    public GameInfo(GameInfoModel gameInfo)
    {
        model = gameInfo;
        GameInfoAnalytics = new GameInfoAnalytics(model.GameInfoAnalyticsModel);
        // Money comes from the session's global currency, which holds the value SaveHangar last
        // copied from MoneyManager.Current; if there is no session yet, Instance is null and this
        // line throws.
        MoneyManager = new MoneyManager(this,ApplicationSession.Instance.GetPlanetCurrency(model.HangarId.Planet));
        AdBoost = new IncomeAdBoost(this);
    }

    public HangarIdentification HangarId => model.HangarId;
    public bool ClaimedIdleReward => model.ClaimedIdleReward;
    public long LastGameTime => model.LastGameTime;
    public MainObjective CurrentObjective => model.CurrentObjective;
    public RocketBuildObjective CurrentRocketBuildObjective => model.CurrentRocketBuildObjective;
    public int Level => model.Level;
    public int RealLevel => Level - MinimumLevel;
    public int FloorCount => Floors.Count;
    public Floor Elevator => model.Elevator;
    public Floor Deliverer => model.Deliver;
    public List<Floor> Floors => model.Floors;
    public long IncomeAdBoostEndTime => model.IncomeAdBoostEndTime;
    public List<long> FuelObjectiveAdBoostUseTime => model.FuelObjectiveAdBoostUseTime;
    public RocketSave RocketSave => model.RocketSave;
    public GameInfoAnalytics GameInfoAnalytics { get; }
    public IncomeAdBoost AdBoost { get; private set; }
    public MoneyManager MoneyManager { get; private set; }
    public int CurrentMission => model.CurrentMission;
    public int NextMission => model.NextMission;


    [System.Obsolete("Obsolete since 1.3.0. Use it's own persistence model.")]
    public Obsolete.Analytics Analytics => model.Analytics;
    [System.Obsolete("Obsolete since 1.3.0. Use ApplicationVersion.")]
    public string Version => model.Version;
    [System.Obsolete("Obsolete since 1.3.0. Use it's own persistence model.")]
    public int TutorialStep => model.TutorialStep;

    public void SetMinimumLevel()
    {
        // Sets Level straight to 2, which makes RealLevel zero.
        model.Level = MinimumLevel;
    }

    public void LevelUp()
    {
        model.Level++;
    }

    public void AddFloor()
    {
        // The new floor takes the count before the add as its number, so floors are numbered from
        // 0; with 3 floors, the new one becomes floor 3.
        Floors.Add(new Floor(FloorCount));
    }

    public void RemoveFloor(Floor floor)
    {
        Floors.Remove(floor);
    }

    public Floor GetLastFloor()
    {
        // Throws ArgumentOutOfRangeException when there are no floors.
        return Floors[FloorCount - 1];
    }

    public void SetObjective(MainObjective objective)
    {
        model.CurrentObjective = objective;
    }

    public void SetRocketBuildObjective(RocketBuildObjective objective)
    {
        model.CurrentRocketBuildObjective = objective;
    }

    public void SetIdleRewardClaimed(bool claimed)
    {
        model.ClaimedIdleReward = claimed;
    }

    /// <summary>
    /// Stored as a ToBinary value so that LastGameTimeDate can restore it with its UTC kind.
    /// </summary>
    public void UpdateLastGameTime()
    {
        model.LastGameTime = DateTime.UtcNow.ToBinary();
    }

    public void SetIncomeAdBoostEndTime(DateTime end)
    {
        model.IncomeAdBoostEndTime = end.ToBinary();
    }

    public void ClearFuelObjectiveAdBoostUseTime()
    {
        FuelObjectiveAdBoostUseTime.Clear();
    }

    public DateTime LastGameTimeDate => DateTime.FromBinary(LastGameTime);

    public override string ToString()
    {
        // Serializes the wrapped model, not this wrapper, so the JSON has the shape of the saved
        // record.
        return JsonUtility.ToJson(model, true);
    }

    public void SetCurrentMission(int id)
    {
        model.CurrentMission = id;
        // The id is also added to the session's UsedMissions, at most once per id.
        ApplicationSession.Instance.SelectMission(id);
    }

    public void SetNextMission(int id)
    {
        model.NextMission = id;
        ApplicationSession.Instance.SelectMission(id);
    }
}

namespace Obsolete
{
    [Serializable]
    [System.Obsolete("Obsolete since 1.3.0. Use it's own persistence model.")]
    public class GameInfo : IGameSave
    {
        /// <summary>
        /// A save built by this constructor starts at level 3.
        /// </summary>
        public const int MinimumLevel = 3;

        [System.Obsolete("Obsolete since 1.3.0. Use it's own persistence model.")]
        public Analytics Analytics;

        [System.Obsolete("Obsolete since 1.3.0. Use ApplicationVersion.")]
        public string Version;

        public SemanticVersion ApplicationVersion;
        public Number Money;
        public bool ClaimedIdleReward;
        public MainObjective CurrentObjective;
        public RocketBuildObjective CurrentRocketBuildObjective;
        public int Level;
        public long LastGameTime = DateTime.UtcNow.ToBinary();
        public Floor Elevator;
        public Floor Deliver;
        public List<Floor> Floors;
        public long IncomeAdBoostEndTime;

        /// <summary>
        /// Each new instance gets a fresh hyphenated GUID; the field is serialized, so a save that
        /// is read back keeps the id it was written with.
        /// </summary>
        [SerializeField] private string saveId = Guid.NewGuid().ToString("D");
        public int TutorialStep = -1;
        public List<long> FuelObjectiveAdBoostUseTime = new List<long>();
        public RocketSave RocketSave = new RocketSave();


        public GameInfo()
        {
            // Sets Level through the private setter; a new save also starts with empty floors,
            // zero-goal objectives, and floor 0 for both the elevator and the deliverer.
            LevelProperty = MinimumLevel;
            ApplicationVersion = new SemanticVersion(Application.version);
            CurrentObjective = new MainObjective(Number.Zero);
            CurrentRocketBuildObjective = new RocketBuildObjective(Number.Zero, false, RocketBuildObjectiveStateEnum.NewFloorObjectiveState);
            Elevator = new Floor(0);
            Deliver = new Floor(0);
            Floors = new List<Floor>();
        }

        public string SaveId => saveId;

        public int LevelProperty
        {
            get => Level;
            private set => Level = value;
        }

        public int FloorCount => Floors.Count;

        public void LevelUp()
        {
            LevelProperty++;
        }

        public void AddFloor()
        {
            // Floors here are numbered from 1: with 2 floors, the new one becomes floor 3.
            Floors.Add(new Floor(FloorCount + 1));
        }

        public void RemoveFloor(Floor floor)
        {
            Floors.Remove(floor);
        }
        public Floor GetLastFloor()
        {
            return Floors[FloorCount - 1];
        }

        public void UpdateLastGameTime()
        {
            LastGameTime = DateTime.UtcNow.ToBinary();
        }

        public void ClearFuelObjectiveAdBoostUseTime()
        {
            FuelObjectiveAdBoostUseTime.Clear();
        }

        public DateTime LastGameTimeDate => DateTime.FromBinary(LastGameTime);

        public override string ToString()
        {
            return JsonUtility.ToJson(this, true);
        }
    }
}
