using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class Mission
{

    /// <summary>
    /// Id is the key stored in the used-missions list, while missionId is the order shown to the
    /// player; the two can differ.
    /// </summary>
    [SerializeField]
    private int id;
    [SerializeField]
    private int missionId;

    [SerializeField]
    private string missionForeshadow;

    [SerializeField]
    private string missionTitle;

    [SerializeField]
    private string missionShort;

    [SerializeField]
    private string missionAccomplishedMessage;


    [SerializeField]
    private string storyPopup;

    [SerializeField]
    private string payloadId;

    /// <summary>
    /// Identifier used to store the mission in the used list, not the actual display number that user sees
    /// </summary>
    public int Id => id;

    /// <summary>
    /// Identifier used to show the mission to the user in the tutorial correct order.
    /// </summary>
    public int MissionId => missionId;

    /// <summary>
    ///A few words to be displayed before the actual launch of the mission, hinting the player about the complexity of the mission.
    /// </summary>
    public string MissionForeshadow => missionForeshadow;

    /// <summary>
    /// Capitalized name of the mission
    /// </summary>
    public string MissionTitle => missionTitle;

    public string MissionShort => missionShort;

    /// <summary>
    /// Text to be shown when the mission tutorial is done
    /// </summary>
    public string MissionAccomplishedMessage => missionAccomplishedMessage;

    public string StoryPopup => storyPopup;

    public string PayloadId => payloadId;

    /// <summary>
    /// Lists every field, for logging.
    /// </summary>
    public override string ToString()
    {
        return $"Id={Id}, MissionId={MissionId}, MissionForeshadow={MissionForeshadow}, MissionTitle={MissionTitle}, MissionShort={MissionShort}, MissionAccomplishedMessage={MissionAccomplishedMessage}, StoryPopup={StoryPopup}, PayloadID={PayloadId}";
    }
}
