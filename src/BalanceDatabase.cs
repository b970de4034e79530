/*
 * Loads the game's balance tables from CSV files under streaming assets and turns them into
 * per-level balance objects for hangars, missions, work areas and workers. The single instance
 * reads every table except the first-hangar mission table in its constructor, so a load failure
 * surfaces on the first Instance access. Work-area queries build every level for a hangar in one
 * pass, chaining each level on the one before, store them in a per-type cache and answer from it.
 * Mission and hangar queries build new objects on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lormero;
using SRF;
using UnityEngine;

public class BalanceDatabase
{
	private const string EngineersCommonBalancePath      = "Database/WorkAreas/Engineer/EngineerCommonBalance.csv";
	private const string EngineersBaseValuesBalancePath  = "Database/WorkAreas/Engineer/EngineerBaseValues.csv";

	private const string ElevatorCommonBalancePath       = "Database/WorkAreas/Elevator/ElevatorCommonBalance.csv";
	private const string ElevatorBaseValuesBalancePath   = "Database/WorkAreas/Elevator/ElevatorBaseValues.csv";

	private const string DelivererCommonBalancePath      = "Database/WorkAreas/Deliverer/DelivererCommonBalance.csv";
	private const string DelivererBaseValuesBalancePath  = "Database/WorkAreas/Deliverer/DelivererBaseValues.csv";

	private const string GameCommonBalancePath           = "Database/Game/GameCommonBalance.csv";
	private const string FirstHangarCommonBalancePath    = "Database/Game/TutorialGameCommonBalance.csv";
	private const string GameBaseValuesBalancePath       = "Database/Game/GameBaseValues.csv";

	private const string WorkerBalancePath               = "Database/Workers/WorkersBalance.csv";

	private EngineerCommonCSV[]                 engineerCommonCSV;
	private EngineerBaseValuesCSV[]             engineerBaseValuesCSV;

	private ElevatorCommonCSV[]                 elevatorCommonCSV;
	private ElevatorBaseValuesCSV[]             elevatorBaseValuesCSV;

	private DelivererCommonCSV[]                delivererCommonCSV;
	private DelivererBaseValuesCSV[]            delivererBaseValuesCSV;

	private GameCommonCSV[]                     gameCommonCSV;
	private GameCommonCSV[]                     firstHangarCSV;
	private GameBaseValuesCSV[]                 gameBaseValuesCSV;

	private WorkerCSV[]                         workerBoostCSV;
	/// <summary>
	/// Keyed by hangar and worker level, and for engineers also by floor; once a hangar's levels
	/// are built, later queries return from here.
	/// </summary>
	private HangarBalanceCache<EngineerBalance> engineerBalanceCache = new HangarBalanceCache<EngineerBalance>();
	private HangarBalanceCache<ElevatorBalance> elevatorBalanceCache = new HangarBalanceCache<ElevatorBalance>();
	private HangarBalanceCache<DelivererBalance> delivererBalanceCache = new HangarBalanceCache<DelivererBalance>();

	private static BalanceDatabase instance;
	/// <summary>
	/// The field is assigned only after the constructor finishes, so a CSV failure inside Load
	/// leaves it null and the next access tries again.
	/// </summary>
	public static BalanceDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new BalanceDatabase();
			}
			return instance;
		}
	}

	private BalanceDatabase()
	{
		Load();
	}

	private void Load()
	{
		elevatorCommonCSV       = LoadFromPath<ElevatorCommonCSV>(ElevatorCommonBalancePath);
		delivererCommonCSV      = LoadFromPath<DelivererCommonCSV>(DelivererCommonBalancePath);
		engineerCommonCSV       = LoadFromPath<EngineerCommonCSV>(EngineersCommonBalancePath);

		elevatorBaseValuesCSV   = LoadFromPath<ElevatorBaseValuesCSV>(ElevatorBaseValuesBalancePath);
		delivererBaseValuesCSV  = LoadFromPath<DelivererBaseValuesCSV>(DelivererBaseValuesBalancePath);
		engineerBaseValuesCSV   = LoadFromPath<EngineerBaseValuesCSV>(EngineersBaseValuesBalancePath);

		gameCommonCSV           = LoadFromPath<GameCommonCSV>(GameCommonBalancePath);
		gameBaseValuesCSV       = LoadFromPath<GameBaseValuesCSV>(GameBaseValuesBalancePath);

		workerBoostCSV          = LoadFromPath<WorkerCSV>(WorkerBalancePath);

	}

	/// <summary>
	/// The first hangar uses its own mission table, read once on first request and kept in
	/// firstHangarCSV; every other hangar shares gameCommonCSV.
	/// </summary>
	public GameBalance GetGameBalance(HangarIdentification hangar, int missionLevel)
	{
		if (hangar == HangarIdentification.FirstHangar)
		{
			if (firstHangarCSV == null)
			{
				firstHangarCSV = LoadFromPath<GameCommonCSV>(FirstHangarCommonBalancePath);
			}

			return GetGameBalance(firstHangarCSV, hangar, missionLevel); 
		}

		return GetGameBalance(gameCommonCSV, hangar, missionLevel);
	}

	/// <summary>
	/// Builds each GameBalance from the previous one in file order and stops at the first whose
	/// Mission reaches missionLevel. Example: if the rows give missions 1, 2 and 3, missionLevel 2
	/// returns mission 2, missionLevel 9 returns mission 3, and an empty table returns null.
	/// </summary>
	private GameBalance GetGameBalance(GameCommonCSV[] commonValues, HangarIdentification hangar, int missionLevel)
	{
		var currentMission  = (GameBalance) null;

		var hangarText      = hangar.ToString();
		// First throws when no row's HangarId equals the enum name, unlike the work-area lookups,
		// which return null.
		var baseValues      = gameBaseValuesCSV.First(x => x.HangarId == hangarText);

		for (var i = 0; i < commonValues.Length; i++)
		{
			var csv = commonValues[i];
			currentMission = new GameBalance(csv, baseValues, currentMission);

			if (currentMission.Mission >= missionLevel)
			{
				return currentMission;
			}
		}

		return currentMission;
	}

	public IReadOnlyList<HangarBalance> GetAllHangarsBalance()
	{
		var returnValue = new HangarBalance[gameBaseValuesCSV.Length];

		for (var hangarIndex = 0; hangarIndex < gameBaseValuesCSV.Length; hangarIndex++)
		{
			var hangarBalance = gameBaseValuesCSV[hangarIndex];
			returnValue[hangarIndex] = new HangarBalance(hangarBalance);
		}

		return returnValue;
	}

	public HangarBalance GetHangarBalance(HangarIdentification hangar)
	{
		// The match is made on each built HangarBalance's Hangar, not on the HangarId text; null
		// if none matches.
		for (var hangarIndex = 0; hangarIndex < gameBaseValuesCSV.Length; hangarIndex++)
		{
			var hangarBalance = gameBaseValuesCSV[hangarIndex];
			var hangarValues = new HangarBalance(hangarBalance);
			if (hangarValues.Hangar == hangar)
			{
				return hangarValues;
			}
		}

		return null;
	}

	public IWorkAreaBalance GetWorkAreaBalance(HangarIdentification hangar, BaseWorkArea workArea, int workerLevel)
	{
		// Dispatches on the runtime work-area type; only engineers are split by floor, and any
		// other type gives null.
		if      (workArea is EngineerWorkArea)  return GetEngineerBalance(hangar, workArea.FloorNumber, workerLevel);
		else if (workArea is DelivererWorkArea) return GetDelivererBalance(hangar, workerLevel);
		else if (workArea is ElevatorWorkArea)  return GetElevatorBalance(hangar, workerLevel);

		return null;
	}
	
	public WorkerCSV GetWorker(string id)
	{
		return workerBoostCSV.FirstOrDefault(x => x.Id == id);
	}
	
	public WorkerInfo GenerateRandomWorker(string workstation)
	{
		// Only rows whose Workstation text matches exactly are candidates; one is picked through
		// the SRF Random extension.
		var candidates = workerBoostCSV.Where(x => x.Workstation == workstation).ToList();
		var workerCSV = candidates.Random();
		var worker   = new WorkerInfo(workerCSV);

		return worker;
	}

	public DelivererBalance GetDelivererBalance(HangarIdentification hangar, int workerLevel)
	{
		// Only the upper bound is clamped, so a request above MaxLevel is served by the level-1000
		// balance.
		workerLevel                 = Mathf.Min(workerLevel, DelivererBalance.MaxLevel);

		if (delivererBalanceCache.TryGetValue(hangar, workerLevel, out var cachedBalance))  return cachedBalance;

		var currentLevelValues      = (DelivererBalance)null;
		var hangarText              = hangar.ToString();
		var hangarBaseValues        = delivererBaseValuesCSV.FirstOrDefault(x => x.HangarId == hangarText);
		// Nothing is built or cached for an unknown hangar, so each later call searches again.
		if (hangarBaseValues == null)
			return null;
		
		// Each common row covers the levels from its own Level up to one before the next row's
		// Level. Example: rows at 0, 10 and 50 build levels 0 to 9, 10 to 49 and 50 to 1000. The
		// first row must be level 0, since only level 0 is built without a previous balance.
		for (var i = 0; i < delivererCommonCSV.Length; i++)
		{
			var csv                 = delivererCommonCSV[i];
			var maxLevelIncreaseCSV = delivererCommonCSV.ElementAtOrDefault(i + 1);
			// 1001 is the exclusive bound that lets the last row run through level 1000.
			var maxIncreaseLevel    = maxLevelIncreaseCSV?.Level ?? 1001;
			
			for (var level = csv.Level; level < maxIncreaseLevel; level++)
			{
				currentLevelValues = new DelivererBalance(level, csv, hangarBaseValues, currentLevelValues);
				delivererBalanceCache.Add(hangar, currentLevelValues.WorkerLevel, currentLevelValues);
			}
		}
		
		// Once all levels exist, each cached balance gets the highest WorkerCount and, via
		// DistinctBy, one level per distinct worker count, values that no single level can compute
		// on its own.
		var allBalances         = delivererBalanceCache.GetValues();
		var maxWorkers          = allBalances.Max(x => x.WorkerCount);
		var workerCountIncreaseLevels = allBalances
			.DistinctBy(x => x.WorkerCount)
			.Select(x => x.WorkerLevel)
			.ToArray();

		foreach (var value in allBalances)
		{
			value.Setup(maxWorkers, workerCountIncreaseLevels);
		}

		if (delivererBalanceCache.TryGetValue(hangar, workerLevel, out var balance))
			return balance;
		
		return null;
	}

	/// <summary>
	/// Same build-then-cache flow as the deliverer, without the Setup pass; elevator rows have no
	/// worker count column.
	/// </summary>
	public ElevatorBalance GetElevatorBalance(HangarIdentification hangar, int workerLevel)
	{
		workerLevel                 = Mathf.Min(workerLevel, ElevatorBalance.MaxLevel);
		
		if (elevatorBalanceCache.TryGetValue(hangar, workerLevel, out var cachedBalance))  return cachedBalance;

		var currentLevelValues      = (ElevatorBalance)null;
		var hangarText              = hangar.ToString();
		var hangarBaseValues        = elevatorBaseValuesCSV.FirstOrDefault(x => x.HangarId == hangarText);
		if (hangarBaseValues == null)
			return null;
		
		for (var i = 0; i < elevatorCommonCSV.Length; i++)
		{
			var csv                 = elevatorCommonCSV[i];
			var maxLevelIncreaseCSV = elevatorCommonCSV.ElementAtOrDefault(i + 1);
			var maxIncreaseLevel    = maxLevelIncreaseCSV?.Level ?? 1001;
			
			for (var level = csv.Level; level < maxIncreaseLevel; level++)
			{
				currentLevelValues = new ElevatorBalance(level, csv, hangarBaseValues, currentLevelValues);
				elevatorBalanceCache.Add(hangar, currentLevelValues.WorkerLevel, currentLevelValues);
			}
		}
		
		if (elevatorBalanceCache.TryGetValue(hangar, workerLevel, out var balance))
			return balance;

		return null;
	}

	public EngineerBalance GetEngineerBalance(HangarIdentification hangar, int floor, int workerLevel)
	{
		workerLevel                 = Mathf.Min(workerLevel, EngineerBalance.MaxLevel);

		// The key includes the floor, so each floor of a hangar is built and cached separately.
		if (engineerBalanceCache.TryGetValue(hangar, floor, workerLevel, out var cachedBalance))  return cachedBalance;

		var currentLevelValues      = (EngineerBalance)null;
		var hangarText              = hangar.ToString();
		var hangarBaseValues        = engineerBaseValuesCSV.FirstOrDefault(x => x.HangarId == hangarText);
		if (hangarBaseValues == null)
			return null;
		
		for (var i = 0; i < engineerCommonCSV.Length; i++)
		{
			var csv                 = engineerCommonCSV[i];
			var maxLevelIncreaseCSV = engineerCommonCSV.ElementAtOrDefault(i + 1);
			var maxIncreaseLevel    = maxLevelIncreaseCSV?.Level ?? 1001;
			
			for (var level = csv.Level; level < maxIncreaseLevel; level++)
			{
				currentLevelValues = new EngineerBalance(floor, level, csv, hangarBaseValues, currentLevelValues);
				engineerBalanceCache.Add(hangar, floor, currentLevelValues.WorkerLevel, currentLevelValues);
			}
		}
		
		var allBalances         = engineerBalanceCache.GetValues();
		var maxWorkers          = allBalances.Max(x => x.WorkerCount);
		var workerCountIncreaseLevels = allBalances
			.DistinctBy(x => x.WorkerCount)
			.Select(x => x.WorkerLevel)
			.ToArray();

		foreach (var value in allBalances)
		{
			value.Setup(maxWorkers, workerCountIncreaseLevels);
		}
		
		if (engineerBalanceCache.TryGetValue(hangar, floor, workerLevel, out var balance))
			return balance;
		
		return null;
	}

	/// <summary>
	/// Logs the full streaming-assets path of the failing file, then rethrows with throw, which
	/// keeps the original exception and stack trace.
	/// </summary>
	private static T[] LoadFromPath<T>(string path) where T : new()
	{
		try
		{
			return DatabaseParser.LoadFromPath<T>(path);
		}
		catch (Exception e)
		{
			Debug.LogError("Failed to load CSV at: " + Path.Combine(Application.streamingAssetsPath, path) + e);
			throw;
		}
	}
}
