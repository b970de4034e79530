using System;
using UnityEngine;
using Xunit;

public class MissionDatabaseTests : IDisposable
{
    private readonly ApplicationSession session;
    private readonly MissionList missions;

    public MissionDatabaseTests()
    {
        session = Session.Restart(PlayerPrefs.DeleteAll);
        missions = MissionDatabase.Instance.Missions;
    }

    public void Dispose() => Session.Restart(PlayerPrefs.DeleteAll);

    [Fact]
    public void MissionsFollowTheirNumbersFromTheFirst()
    {
        Assert.Equal(0, missions.GetFirstMission().Id);
        Assert.Equal(1, missions.GetNextMission(0).Id);
    }

    [Fact]
    public void UsedMissionsAreNotChosenAgain()
    {
        // Every mission of the file (ids -1 to 19) but 12 has been chosen.
        for (int id = -1; id <= 19; id++) if (id != 12) session.SelectMission(id);

        // Mission 1 is used, so a random unused one comes next.
        Assert.Equal(12, missions.GetNextMission(0).Id);
        session.SelectMission(12);
        // With every mission used, the generic one.
        Assert.Equal(-1, missions.GetRandomMission().Id);
    }
}
