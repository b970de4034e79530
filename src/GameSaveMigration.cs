/*
 * Upgrades a hangar's GameInfoModel step by step through save versions, oldest step first, since
 * each expects the shape the previous one leaves. A legacy save passes through the two steps that
 * convert it into a GameInfoModel. The later steps are gated on Persistence.LoadedVersion, which
 * LoadApplication sets from the stored application version and LoadHangar sets to zero when it
 * finds a legacy save.
 */
using System.Linq;
using UnityEngine;

public static class GameSaveMigration
{
	public static GameInfoModel Migrate(GameInfoModel game, Obsolete.GameInfo obsoleteGame)
	{
		if (obsoleteGame != null)
		{
			obsoleteGame = Version_1_1_0_to_1_2_0(obsoleteGame);
			game = Version_1_2_0_to_1_3_0(game, obsoleteGame);
		}

		game = Version_1_3_0_to_1_3_2(game);
		game = Version_1_3_2_to_1_5_0(game);
		return game;
	}

	private static GameInfoModel Version_1_3_2_to_1_5_0(GameInfoModel game)
	{
		// A floor gets one worker per threshold strictly below its level: platform level 30 counts
		// 0 and 25, giving 2; level 0 gives none; level 101 gives 3.
		int[] delivererWorkerThresholds = new int[] { 0, 50, 200 };
		int[] platformWorkerThresholds = new int[] { 0, 25, 100 };

		if (Persistence.LoadedVersion >= new SemanticVersion("1.5.0")) return game;

		var session = ApplicationSession.Instance;
		// Saves at tutorial step 10 or later are marked completed; from step 6 on, floors are
		// renumbered down by one and given generated workers, plus one elevator worker.
		if (session.Tutorial.CurrentStep >= 10) session.Tutorial.Completed = true;

		if (session.Tutorial.CurrentStep >= 6)
		{
			for (int i = 0; i < game.Floors.Count; i++)
			{
				Floor floor = game.Floors[i];
				floor.FloorNumber--;

				int workerCount = platformWorkerThresholds.Count(x => x < floor.Level);
				for (int j = 0; j < workerCount; j++)
				{
					floor.Workers.Add(BalanceDatabase.Instance.GenerateRandomWorker("Platform"));
				}
			}

			Floor deliverer = game.Deliver;
			int delivererWorkerCount = delivererWorkerThresholds.Count(x => x < deliverer.Level);
			for (int i = 0; i < delivererWorkerCount; i++)
			{
				deliverer.Workers.Add(BalanceDatabase.Instance.GenerateRandomWorker("Deliverer"));
			}
			game.Elevator.Workers.Add(BalanceDatabase.Instance.GenerateRandomWorker("Elevator"));
		}
		else
		{
			// Before step 6 all workers are removed and the tutorial restarts from step -1.
			game.Elevator.Workers.Clear();
			game.Deliver.Workers.Clear();
			game.Floors.ForEach(x => x.Workers.Clear());
			session.Tutorial.CurrentStep = -1;
		}

		AnalyticsManager.LogMigration(Persistence.LoadedVersion, new SemanticVersion("1.5.0"), nameof(GameInfo));
		Debug.Log("Game Save migrated from 1.4.0 to 1.5.0");

		return game;
	}

	private static GameInfoModel Version_1_3_0_to_1_3_2(GameInfoModel game)
	{
		if (Persistence.LoadedVersion >= new SemanticVersion("1.3.2")) return game;

		var session = ApplicationSession.Instance;
		MissionList missionList = MissionDatabase.Instance.Missions;

		// Only players who have launched rockets get a mission assigned: a random current mission
		// and the one that follows it in the mission list.
		if (session.TotalRocketsLaunched > 0)
		{
			game.CurrentMission = missionList.GetRandomMission().Id;
			game.NextMission = missionList.GetNextMission(game.CurrentMission).Id;
		}

		AnalyticsManager.LogMigration(Persistence.LoadedVersion, new SemanticVersion("1.3.2"), nameof(GameInfo));
		Debug.Log("Game Save migrated from 1.3.0 to 1.3.2");

		return game;
	}

	private static GameInfoModel Version_1_2_0_to_1_3_0(GameInfoModel newGameModel, Obsolete.GameInfo game)
	{
		// A hangar that already has its own model keeps it, and the legacy save is ignored here.
		if (newGameModel != null) return newGameModel;

		AnalyticsManager.LogMigration(game.ApplicationVersion, new SemanticVersion("1.3.0"), nameof(GameInfo));

		// Legacy money becomes the first hangar planet's currency, and legacy levels become
		// launched rockets: a LevelProperty of 5 registers 3 launches.
		ApplicationSession.Instance.GlobalCurrency.SetPlanetCurrency(HangarIdentification.FirstHangar.Planet, game.Money);
		ApplicationSession.Instance.LaunchRockets(game.LevelProperty - 2);
		ApplicationSession.Instance.Tutorial.CurrentStep = game.TutorialStep;

		var analytics = new GameInfoAnalyticsModel
		{
			ObjectiveCurrencyEarned = game.Analytics.ObjectiveCurrencyEarned,
			ObjectivePlayTimeUtcBinary = game.Analytics.ObjectivePlayTimeUtcBinary
		};

		Debug.Log("Game Save migrated from 1.2.0 to 1.3.0");
		return new GameInfoModel
		{
			HangarId = HangarIdentification.FirstHangar,
			ClaimedIdleReward = game.ClaimedIdleReward,
			CurrentObjective = game.CurrentObjective,
			CurrentRocketBuildObjective = game.CurrentRocketBuildObjective,
			Level = game.Level,
			LastGameTime = game.LastGameTime,
			Elevator = game.Elevator,
			Deliver = game.Deliver,
			Floors = game.Floors,
			IncomeAdBoostEndTime = game.IncomeAdBoostEndTime,
			TutorialStep = game.TutorialStep,
			FuelObjectiveAdBoostUseTime = game.FuelObjectiveAdBoostUseTime,
			RocketSave = game.RocketSave,
			GameInfoAnalyticsModel = analytics,
			Analytics = null,
			Version = null
		};
	}

	private static Obsolete.GameInfo Version_1_1_0_to_1_2_0(Obsolete.GameInfo game)
	{
		// A non-empty Version marks a legacy save already at 1.2.0 or later, so its objective
		// states are left as they are.
		if (!string.IsNullOrEmpty(game.Version))
			return game;

		AnalyticsManager.LogMigration(game.ApplicationVersion, new SemanticVersion("1.2.0"), nameof(GameInfo));

		MainObjective mainObjective = game.CurrentObjective;
		// The stored state is read as a legacy enum value: the two building stages fold into
		// RocketBuildObjectiveState with a sub-objective carrying the same goal and progress, the
		// others map to same-named current states, and any other value is left as it is.
		switch ((int)mainObjective.state)
		{
			case (int)Obsolete.ObjectiveStateEnum.NewFloorObjectiveState:
				mainObjective.state = ObjectiveStateEnum.RocketBuildObjectiveState;
				game.CurrentRocketBuildObjective = new RocketBuildObjective(mainObjective.goal, mainObjective.current, false, RocketBuildObjectiveStateEnum.NewFloorObjectiveState);
				break;
			case (int)Obsolete.ObjectiveStateEnum.BuildObjectiveState:
				mainObjective.state = ObjectiveStateEnum.RocketBuildObjectiveState;
				game.CurrentRocketBuildObjective = new RocketBuildObjective(mainObjective.goal, mainObjective.current, false, RocketBuildObjectiveStateEnum.BuildObjectiveState);
				break;
			case (int)Obsolete.ObjectiveStateEnum.FuelObjectiveState:
				mainObjective.state = ObjectiveStateEnum.FuelObjectiveState;
				break;
			case (int)Obsolete.ObjectiveStateEnum.RocketLaunchObjectiveState:
				mainObjective.state = ObjectiveStateEnum.RocketLaunchObjectiveState;
				break;
			case (int)Obsolete.ObjectiveStateEnum.MissionEndObjectiveState:
				mainObjective.state = ObjectiveStateEnum.MissionEndObjectiveState;
				break;
		}

		Debug.Log("Game Save migrated from 1.1.0 to 1.2.0");

		return game;
	}
}
