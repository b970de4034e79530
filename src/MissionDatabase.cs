/*
 * Reads the missions JSON from streaming assets when the lazily created singleton is first
 * accessed, then answers mission lookups against that list. Choosing a next mission skips ids in
 * the session's used list. If none fits, it falls back to a random unused mission, then to the
 * generic mission.
 */
using System;
using UnityEngine;
using System.Linq;
using SRF;

public class MissionDatabase
{
	private const string MissionPath = "Database/Missions/Missions.json";

	private static MissionDatabase instance;
	public MissionList Missions { get; private set; }


	public static MissionDatabase Instance
	{
		get
		{
			if (instance == null)
			{ instance = new MissionDatabase(); }

			return instance;
		}
	}

	private MissionDatabase()
	{
		Load();
	}

	public static string ReadFromPath(string path)
	{
		return BetterStreamingAssets.ReadAllText(path);
	}

	public void Load()
	{
		var jsonFile = ReadFromPath(MissionPath);
		Missions = JsonUtility.FromJson<MissionList>(jsonFile);
	}
}

[Serializable]
public class MissionList
{
    private const int GenericMission = -1;
    private const int RandomMissionId = -1;

    [SerializeField]
	private Mission[] missions;

	public Mission GetDefaultMission()
    {
        // First throws if no entry has Id -1, so the JSON must contain the generic mission.
        return missions.First(e => e.Id == GenericMission);
	}

	public Mission GetFirstMission()
	{
		return missions.First(e => e.MissionId == 0);
	}

	public Mission GetMission(int id)
	{
		return missions.First(e => e.Id == id);

	}

	public Mission GetNextMission(int currentMissionNumber)
	{
		var usedMissions = ApplicationSession.Instance.UsedMissions;
		int nextMissionNumber = currentMissionNumber + 1;

		// This filters MissionId against -1, while GetDefaultMission matches on Id. For example, a
		// current number of 2 picks the unused mission whose MissionId is 3.
		var mission = missions.Where(e => e.MissionId != GenericMission)
			.Where(e => !usedMissions.Contains(e.Id)) // not in the used Missions
			.FirstOrDefault(e => e.MissionId == nextMissionNumber); // the next one after the current one

		return mission ?? GetRandomMission();
	}

	public Mission GetRandomMission()
    {
		var usedMissions = ApplicationSession.Instance.UsedMissions;
		var missionsPool = missions.Where(e => !usedMissions.Contains(e.Id)).ToArray();

		// The pool may include the generic mission itself. Once every mission is used, the generic
		// one is returned anyway.
		return missionsPool.Length > 0 ? missionsPool.Random() : GetDefaultMission();
	}
}
