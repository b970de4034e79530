/*
 * Drives the universe map scene. On Awake it clones its prefab references, registers itself with
 * the session, and swaps the game's rocket UI and camera for a draggable map camera. Close
 * reverses that swap and unloads the scene. ChangeHangar switches the session's game context
 * before closing.
 */
using Lormero;
using PlayFab;
using PlayFab.ClientModels;
using SRDebugger;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UniverseMap : CloseableUI
{
    [SerializeField]
    private UniverseUI universeUI;

    [SerializeField]
    private GameObject galaxyVisual;

    [SerializeField]
    private Galaxy galaxyLogic;

    [SerializeField]
    private CameraDrag cameraDrag;

    public Galaxy Galaxy => galaxyLogic;
    public GameObject GalaxyVisual => galaxyVisual;
    public Camera Camera => cameraDrag.Camera;

    private void Awake()
    {
        // The fields start as prefab references and are replaced by instances parented here, so
        // every later use touches the copies.
        this.galaxyVisual = Instantiate(this.galaxyVisual, transform);
        this.galaxyLogic = Instantiate(this.galaxyLogic, transform);
        this.cameraDrag = Instantiate(this.cameraDrag, transform);
        this.universeUI = Instantiate(this.universeUI, transform);

        ApplicationSession.Instance.UniverseMap = this;
        Setup();
    }

    private void Setup()
    {
        this.universeUI.OnClose += Close;

        // The galaxy's pivots bound how far the map camera can be dragged.
        this.cameraDrag.LowerLeftPivot = galaxyLogic.CameraLowerBoundPivot;
        this.cameraDrag.UpperRightPivot = galaxyLogic.CameraUpperBoundPivot;

        ApplicationSession.Instance.SaveHangar(GameContext.Current.GameInfo);

        universeUI.CreateUI();
        SetupCamera();
    }

    private void SetupCamera()
    {
        GameContext.Current.Mission.RocketUI.gameObject.SetActive(false);
        GameContext.Current.CameraManager.gameObject.SetActive(false);

        cameraDrag.ResetInput();
        cameraDrag.ResetPosition();

        // Start Camera at position of selected hangar
        Vector3 camPos = cameraDrag.transform.position;
        // Only the height changes, which brings the selected hangar into view while the other axes
        // keep their reset values.
        camPos.y = universeUI.GetHangarHeight(GameContext.Current.GameInfo.HangarId);
        cameraDrag.transform.position = camPos;

        cameraDrag.EnableDrag = true;
        cameraDrag.Camera.enabled = true;
    }

    public override void Close()
    {
        SceneManager.UnloadSceneAsync("UniverseMap");

        GameContext.Current.Mission.RocketUI.gameObject.SetActive(true);
        GameContext.Current.CameraManager.gameObject.SetActive(true);
        cameraDrag.Camera.enabled = false;
        GameContext.Current.CameraManager.Camera.enabled = true;
        ApplicationSession.Instance.UniverseMap = null;
    }

    public void ChangeHangar(HangarIdentification hangar)
    {
        ApplicationSession.Instance.ChangeGameContext(hangar);
        // Close runs after the context change, so the session's map reference is cleared as well.
        Close();
    }
}
