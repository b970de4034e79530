/*
 * Main mission HUD that finds its child panels in Awake, exposes them as properties and forwards
 * their clicks as its own events. Setup must run before any floor-index method, because those read
 * the mission builder's floors. Work-area panels are instantiated under the scroll content and
 * tracked per area so they can be removed later together with their level listeners. The upgrade
 * panel and the idle dialog are wired for each opening, and the top buttons stay hidden while the
 * upgrade panel is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lormero.Formatters;
using Lormero.UI;

using PaperPlaneTools;

public class RocketUI : MonoBehaviour
{
    [SerializeField]
    private AdaptableContentFitter _scrollContent;
    [SerializeField]
    private UnderConstructionWorkAreaUI underConstructionWorkAreaUIPrefab;
    [SerializeField]
    private GameObject _popupGoalComplete;
    [SerializeField]
    private GameObject[] _topButtons;

    private SettingsUI settingsUI;
    private MissionBuilder missionBuilder;
    private ReleaseNotesUI releaseNotes;
    private bool[] _buttonsVisibility;
    public RectTransform ScrollContent { get; private set; }
    public TechGoalUI TechGoalUI { get; private set; }
    public FuelGoalUI FuelGoalUI { get; private set; }
    public UpgradeUI UpgradeUI { get; private set; }
    public IdleGainUI IdleUI { get; private set; }
    public IAlertPlatformAdapter AskForReviewUI { get; private set; }
    public HardCurrencyConfirmationUI HardCurrencyConfirmationUI { get; private set; }
    public HardCurrencyUI HardCurrencyUI { get; private set; }
    public SoftCurrencyUI SoftCurrencyUI { get; private set; }
    public CanvasScaler CanvasScalerUI { get; private set; }
    public EndGameUI EndGameUI { get; private set; }

    /// <summary>
    /// Holds at most one panel per work area, normal or under construction; the read-only view lets
    /// callers look panels up without changing the map.
    /// </summary>
    private readonly Dictionary<BaseWorkArea, WorkAreaUI> areaUiDictionary = new Dictionary<BaseWorkArea, WorkAreaUI>();
    public IReadOnlyDictionary<BaseWorkArea, WorkAreaUI> AreaUiDictionary { get { return areaUiDictionary; } }

    public CommandTableUI CommandTableUI { get; private set; }

    public event Action EndGameClick;
    public event Action LaunchRocketClick;
    public event Action<BaseWorkArea, int> Upgrade;
    public event Action OnFloorUnlocked;
    public event Action OnIdleCollect;
    public event Action OnIdleCollectBoost;

    private void Awake()
    {
        ScrollContent = _scrollContent.GetComponent<RectTransform>();
        // Passing true finds panels that are currently inactive, so hidden ones are still
        // resolved.
        CommandTableUI = GetComponentInChildren<CommandTableUI>(true);
        SoftCurrencyUI = GetComponentInChildren<SoftCurrencyUI>(true);
        HardCurrencyUI = GetComponentInChildren<HardCurrencyUI>(true);
        TechGoalUI = GetComponentInChildren<TechGoalUI>(true);
        FuelGoalUI = GetComponentInChildren<FuelGoalUI>(true);
        UpgradeUI = GetComponentInChildren<UpgradeUI>(true);
        IdleUI = GetComponentInChildren<IdleGainUI>(true);
        AskForReviewUI = GetComponentInChildren<IAlertPlatformAdapter>(true);
        HardCurrencyConfirmationUI = GetComponentInChildren<HardCurrencyConfirmationUI>(true);
        EndGameUI = GetComponentInChildren<EndGameUI>(true);
        CanvasScalerUI = GetComponent<CanvasScaler>();
    }

    public void Setup(MissionBuilder missionBuilder)
    {
        this.missionBuilder = missionBuilder;
        _scrollContent.UpperRightPivot = missionBuilder.UiUpperRightPivot;
        _scrollContent.LowerLeftPivot = missionBuilder.UiLowerLeftPivot;

    }

    public void SetWorkAreaActive(bool value)
    {
        foreach (var pair in areaUiDictionary)
        {
            pair.Value.SetActive(value);
        }
    }

    public void UpdateGoal(Lormero.Number current, Lormero.Number max)
    {
        // Only visible goal panels are updated, and both are updated if both are shown.
        if (TechGoalUI.gameObject.activeSelf)
        {
            TechGoalUI.UpdateGoal(current, max);
        }
        if (FuelGoalUI.gameObject.activeSelf)
        {
            FuelGoalUI.UpdateGoal(current, max);
        }
    }

    public void ShowGoalCompleted()
    {
        _popupGoalComplete.SetActive(true);
    }

    public void ShowEndGameScreen(Lormero.Number earnedResources, double timeSpent)
    {
        EndGameUI.gameObject.SetActive(true);
        EndGameUI.Setup(earnedResources, timeSpent);
    }

    public void ShowFuelGoalUI()
    {
        FuelGoalUI.gameObject.SetActive(true);
    }

    public void ShowTechGoalUI()
    {
        TechGoalUI.gameObject.SetActive(true);
    }

    public void ShowSoftCurrency()
    {
        SoftCurrencyUI.gameObject.SetActive(true);
    }

    public void ShowHardCurrency()
    {
        HardCurrencyUI.gameObject.SetActive(true);
    }

    public void ShowUpgradeUI(BaseWorkArea workArea)
    {
        UpgradeUI.gameObject.SetActive(true);
        UpgradeUI.Setup(workArea);
        // Setup has dropped the handler of the previous opening, so only this work area upgrades.
        UpgradeUI.OnUpgradeClick += (levels) => Upgrade(workArea, levels);

        // Saves the current visibility of each top button, then hides them all while the upgrade
        // panel is open.
        _buttonsVisibility = new bool[_topButtons.Length];
        for (int i = 0; i < _topButtons.Length; i++)
        {
            _buttonsVisibility[i] = _topButtons[i].activeSelf;
            _topButtons[i].SetActive(false);
        }

        // Declared before it is assigned so the lambda can refer to itself and unsubscribe after
        // running once.
        Action onClose = null;
        onClose = () =>
        {
            for (int i = 0; i < _topButtons.Length; i++)
            {
                _topButtons[i].SetActive(_buttonsVisibility[i]);
            }
            // During the rocket launch objective, the second top button is shown whatever its
            // saved visibility was.
            if (GameContext.Current.Mission.CurrentState.State == ObjectiveStateEnum.RocketLaunchObjectiveState)
                _topButtons[1].SetActive(true);

            UpgradeUI.OnClose -= onClose;
        };

        UpgradeUI.OnClose += onClose;
    }

    public void ShowIdleRewardUI(Lormero.Number idleGain, float multiplier, double idleTime)
    {
        // A repeat request while the dialog is open is ignored, so handlers are not added twice.
        if (IdleUI.isActiveAndEnabled)
            return;
        
        IdleUI.Open();
        IdleUI.Setup(idleGain, multiplier, idleTime);
        // Adds the delegates these events hold at this moment; handlers added to this HUD later
        // are not included for this opening, and IdleUI.Close clears them.
        IdleUI.OnIdleCollect += OnIdleCollect;
        IdleUI.OnIdleCollectBoost += OnIdleCollectBoost;
    }

    public void HideIdleRewardUI()
    {
        IdleUI.Close();
    }

    public void HideGoalCompleted()
    {
        _popupGoalComplete.SetActive(false);
    }

    public void HideEndGameScreen()
    {
        EndGameUI.gameObject.SetActive(false);
    }

    public void HideFuelGoalUI()
    {
        FuelGoalUI.gameObject.SetActive(false);
    }

    public void HideTechGoalUI()
    {
        TechGoalUI.gameObject.SetActive(false);
    }

    public void HideSoftCurrency()
    {
        SoftCurrencyUI.gameObject.SetActive(false);
    }

    public void HideHardCurrency()
    {
        HardCurrencyUI.gameObject.SetActive(false);
    }

    public void HideUpgradeUI()
    {
        UpgradeUI.Close();
    }

    public void OnEndGameClick()
    {
        EndGameClick();
    }

    public void OnLaunchRocketClick()
    {
        LaunchRocketClick();
        // After a launch, the command table and soft currency are hidden.
        CommandTableUI.SetActive(false);
        HideSoftCurrency();
    }

    public void CreateAllWorkAreaUI()
    {
        // Covers floors 0 through FloorCount - 2, e.g. FloorCount 5 builds panels for floors 0 to
        // 3.
        for (int i = 0; i < GameContext.Current.GameInfo.FloorCount - 1; i++)
        {
            CreateWorkAreaUI(i);
        }
    }

    public void CreateWorkAreaUI(int floor)
    {
        var workArea = missionBuilder.Floors[floor];
        CreateWorkAreaUI(workArea);
    }

    public void CreateWorkAreaUI(BaseWorkArea workArea)
    {
        
        // An area that already has a panel is skipped.
        if (areaUiDictionary.ContainsKey(workArea))
            return;
        var workAreaUI = GameObject.Instantiate(workArea.workAreaUIPrefab, _scrollContent.transform).GetComponent<WorkAreaUI>();
        // Index 1 puts each new panel right after the first child, so later panels come before
        // earlier ones.
        workAreaUI.transform.SetSiblingIndex(1);
        workAreaUI.Setup(workArea);
        workAreaUI.SetLevel(workArea.Level);
        workAreaUI.OnUpgrade += () => ShowUpgradeUI(workArea);
        areaUiDictionary.Add(workArea, workAreaUI);
        workAreaUI.SetWorkAreaButtonsActive(true);
        // Level changes are pushed to the panel; RemoveWorkAreaUI detaches this same handler.
        workArea.OnLevelUpgrade += workAreaUI.SetLevel;
    }

    public void CreateUnderConstructionWorkAreaUI(int floor)
    {
        var workArea = missionBuilder.Floors[floor];
        CreateUnderConstructionWorkAreaUI(workArea);
    }

    public void CreateUnderConstructionWorkAreaUI(BaseWorkArea workArea)
    {
        var workAreaUI = GameObject.Instantiate(underConstructionWorkAreaUIPrefab, _scrollContent.transform);
        workAreaUI.transform.SetSiblingIndex(1);
        // Add throws if the area already has a panel, so any existing panel must be removed first.
        areaUiDictionary.Add(workArea, workAreaUI);
        workAreaUI.Setup(workArea);
        workAreaUI.OnUpgrade += () => workArea.UpgradeFloor(1);
        // The cast requires the area to be an UnderConstructionWorkArea, otherwise the click
        // throws InvalidCastException.
        workAreaUI.OnHardCurrencyUpgrade += () => ((UnderConstructionWorkArea)workArea).UpgradeFloorHardCurrency();
        // Any level change of this area raises OnFloorUnlocked when it has subscribers.
        workArea.OnLevelUpgrade += (v) =>
        {
            if (OnFloorUnlocked != null)
                OnFloorUnlocked();
        };
    }

    public void RemoveWorkAreaUI(int floor)
    {
        var workArea = missionBuilder.Floors[floor];
        // The indexer throws KeyNotFoundException if the floor has no panel.
        var workAreaUI = areaUiDictionary[workArea];
        RemoveWorkAreaUI(workArea, workAreaUI);
    }

    public void RemoveAllWorkAreaUI()
    {
        for (int i = 0; i < GameContext.Current.GameInfo.FloorCount - 1; i++)
        {
            RemoveWorkAreaUI(i);
        }
    }

    protected void RemoveWorkAreaUI(BaseWorkArea workArea, WorkAreaUI workAreaUI)
    {
        areaUiDictionary.Remove(workArea);
        workArea.OnLevelUpgrade -= workAreaUI.SetLevel;
        Destroy(workAreaUI.gameObject);
    }

    public void ShowReleaseNotes()
    {
        // Found on first use and cached for later calls.
        if (releaseNotes == null)
        {
            releaseNotes = GetComponentInChildren<ReleaseNotesUI>(true);
        }
        releaseNotes.SetActive(true);
    }
}
