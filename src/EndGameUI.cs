/*
 * Fills the end-of-run screen with the earned resources, the time spent and the mission messages.
 * Setup reads the current and next mission ids from the current GameInfo and looks both up in the
 * mission database.
 */
using Lormero;
using Lormero.Formatters;
using UnityEngine;
using UnityEngine.UI;

public class EndGameUI : MonoBehaviour
{
    [SerializeField]
    private Text earnedResourcesText;

    [SerializeField]
    private Text timeSpentText;

    [SerializeField]
    private Text pastMissionText;

    [SerializeField]
    private Text nextMissionText;

    public void Setup(Number earnedResources, double timeSpent)
    {
        earnedResourcesText.text = earnedResources.ToNiceString(true);
        timeSpentText.text = TimeFormatter.Format(timeSpent);

        GameInfo currentInfo = GameContext.Current.GameInfo;
        // CurrentMission is treated as the one just finished and shown by its accomplished
        // message, while NextMission is shown by its title.
        Mission completedMission = MissionDatabase.Instance.Missions.GetMission(currentInfo.CurrentMission);
        Mission nextMission = MissionDatabase.Instance.Missions.GetMission(currentInfo.NextMission);
        nextMissionText.text = nextMission.MissionTitle;
        pastMissionText.text = completedMission.MissionAccomplishedMessage;
    }
}
