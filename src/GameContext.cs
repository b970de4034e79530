/*
 * Owns one game session's scene managers. SetAsActive publishes the instance as Current and then
 * instantiates the camera, mission, game, particle and tutorial manager prefabs under one
 * GameObject parented to the application session. SetAsInactive hides that object, clears Current
 * and destroys it. Other code reaches the managers and GameInfo through Current, so only the most
 * recently activated context is reachable that way.
 */
using UnityEngine;

public class GameContext
{
    public static GameContext Current { get; private set; }
    public CameraManager CameraManager { get; private set; }
    public MissionManager Mission { get; private set; }
    /// <summary>
    /// Resolved on each read through the mission's current hangar, so it follows whichever hangar
    /// the mission holds.
    /// </summary>
    public HangarResources HangarResources => Mission.CurrentHangar.HangarResources;
    public GameInfo GameInfo { get; private set; }
    public GameManager GameManager { get; private set; }
    public TutorialManager Tutorial { get; private set; }
    /// <summary>
    /// BuildGameScene does not create this manager; it is assigned from outside through the public
    /// setter.
    /// </summary>
    public IdleRewardManager IdleRewardManager { get; set; }
    private GameObject gameContextGO;
    public ParticlesManager ParticlesManager { get; private set; }

    public GameContext(GameInfo gameInfo){
       GameInfo = gameInfo;
    }

    public void BuildGameScene()
    {
        gameContextGO = new GameObject("GameContext");
        gameContextGO.transform.SetParent(ApplicationSession.Instance.gameObject.transform, false);

        CameraManager = Object.Instantiate(Resources.Load<GameObject>("Managers/CameraMove"),
            gameContextGO.transform).GetComponent<CameraManager>();
        // MissionManager is instantiated before GameManager because GameManager's Awake runs
        // during its Instantiate, reads Current.Mission and subscribes to it.
        Mission = Object.Instantiate(Resources.Load<GameObject>("Managers/MissionManager"),
            gameContextGO.transform).GetComponent<MissionManager>();
        GameManager = Object.Instantiate(Resources.Load<GameObject>("Managers/GameManager"),
            gameContextGO.transform).GetComponent<GameManager>();
        ParticlesManager = Object.Instantiate(Resources.Load<GameObject>("Managers/ParticlesManager"),
            gameContextGO.transform).GetComponent<ParticlesManager>();
        Tutorial = Object.Instantiate(Resources.Load<GameObject>("Managers/TutorialManager"),
            gameContextGO.transform).GetComponent<TutorialManager>();
    }

    public void DestroyGameContext()
    {
        Object.Destroy(Tutorial);
        Object.Destroy(Mission);
        Object.Destroy(CameraManager);
        Object.Destroy(GameManager);
        // Destroying the parent object also removes every manager object created in
        // BuildGameScene, since each was instantiated as its child.
        Object.Destroy(gameContextGO);
    }

    public void SetAsInactive()
    {
        // Hidden and cleared before teardown so nothing picks up this context while it is being
        // destroyed.
        gameContextGO.SetActive(false);
        Current = null;
        DestroyGameContext();
    }

    public void SetAsActive()
    {
        // Current is set before building because the managers' Awake methods run inside
        // Instantiate and read GameContext.Current.
        Current = this;
        BuildGameScene();
    }
}
