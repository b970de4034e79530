/*
 * Guides the player through hiring for one work area of type T. If the area already has a worker,
 * the step ends at once; otherwise the UI is locked down and a pointer marks the area's worker
 * indicator. Clicking that indicator moves the pointer to the upgrade window's first worker slot.
 * A worker change then saves progress and points at the close button, and closing the window ends
 * the step. Each stage unhooks its own handler and hooks the next, and OnLeave unhooks all three
 * in case the step is torn down midway.
 */
using System.Linq;
using UnityEngine;

public abstract class HireWorkerBaseTutorialStep<T> : TutorialStep where T : BaseWorkArea
{
    [SerializeField] private GameObject clickWorkerGhostIndicator;
    [SerializeField] private UIAnchor buyWorkerIndicator;
    [SerializeField] private UIAnchor closeWindowIndicator;
    [SerializeField] private GameObject focus;

    /// <summary>
    /// Each subclass sets this in its OnStart before calling base.OnStart, which reads it
    /// immediately.
    /// </summary>
    protected abstract T WorkArea { get; set; }

    public override void OnStart()
    {
        // With any worker present, End lets the manager move on, and the return skips the UI
        // lockdown.
        if (WorkArea.Workers.Count > 0)
        {
            End();
            return;
        }

        SetupUI();

        // This must follow SetupUI, which has just made every area's indicator non-interactable;
        // only this area's indicator is turned back on.
        WorkArea.WorkerAvailableIndicator.Interactable = true;
        WorkArea.WorkerAvailableIndicator.OnClick += OnUpgradeUIOpen;
        clickWorkerGhostIndicator.transform.position = WorkArea.WorkerAvailableIndicator.transform.position;
        clickWorkerGhostIndicator.SetActive(true);
        buyWorkerIndicator.gameObject.SetActive(false);
        closeWindowIndicator.gameObject.SetActive(false);
    }

    private void SetupUI()
    {
        var ui = GameContext.Current.Mission.RocketUI;

        ui.CommandTableUI.SetActive(false);
        ui.HideSoftCurrency();
        ui.HideHardCurrency();
        ui.HideTechGoalUI();
        GameContext.Current.ParticlesManager.SetParticlesActive(false);

        foreach (var pair in ui.AreaUiDictionary)
        {
            var workArea = pair.Key;
            var workUI = pair.Value;
            
            // Areas whose UI is the under-construction kind get their upgrade button hidden and
            // their boost button left untouched.
            var isUnderConstruction = workUI is UnderConstructionWorkAreaUI;
            
            if (workArea.WorkerAvailableIndicator != null)
            {
                workArea.WorkerAvailableIndicator.Interactable = false;
            }

            workUI.SetUpgradeFloorButtonActive(!isUnderConstruction);
            workUI.SetWorkAreaButtonsActive(false);
            
            if (!isUnderConstruction)
            {
                workUI.BoostButtonUI.Interactable = false;  
            }

            if (workUI._upgradeFloorButton != null)
            {
                workUI._upgradeFloorButton.RepeatUpgradeEnabled = true;
            }
        }

        ui.UpgradeUI.SetTogglesActive(false);
        ui.UpgradeUI.SetCloseButtonActive(false);
        // The upgrade window cannot be closed until a worker is hired; HandleChangeWorker lifts
        // this lock.
        ui.UpgradeUI.LockClose(true);

        GameContext.Current.CameraManager.Drag.EnableDrag = false;
    }

    private void OnUpgradeUIOpen()
    {
        focus.SetActive(false);
        WorkArea.WorkerAvailableIndicator.OnClick -= OnUpgradeUIOpen;
        clickWorkerGhostIndicator.SetActive(false);
        buyWorkerIndicator.TargetTransform = GameContext.Current.Mission.RocketUI.UpgradeUI.WorkerSlots.First().GetComponent<RectTransform>();
        buyWorkerIndicator.gameObject.SetActive(true);
        WorkArea.OnChangeWorker += HandleChangeWorker;
    }

    private void HandleChangeWorker(WorkerInfo previous, WorkerInfo current)
    {
        // Progress is saved here, so a reload after hiring resumes past this step even if the
        // window was never closed.
        ManuallySetSaveAsComplete();

        WorkArea.OnChangeWorker -= HandleChangeWorker;
        buyWorkerIndicator.gameObject.SetActive(false);
        
        // The button is found by hierarchy path, so renaming the close button or any of its
        // parents breaks this lookup.
        closeWindowIndicator.TargetTransform = GameObject.Find($"UpgradeUI/TopArea/CloseButton").GetComponent<RectTransform>();
        
        GameContext.Current.Mission.RocketUI.UpgradeUI.OnClose += OnUpgradeUIClosed;
        GameContext.Current.Mission.RocketUI.UpgradeUI.LockClose(false);
        
        closeWindowIndicator.gameObject.SetActive(true);
        GameContext.Current.Mission.RocketUI.UpgradeUI.SetCloseButtonActive(true);
    }

    private void OnUpgradeUIClosed()
    {
        GameContext.Current.Mission.RocketUI.UpgradeUI.OnClose -= OnUpgradeUIClosed;
        closeWindowIndicator.gameObject.SetActive(false);
        End();
    }

    public override void OnLeave()
    {
        var ui = GameContext.Current.Mission.RocketUI; 
        ui.UpgradeUI.SetCloseButtonActive(true);
        WorkArea.WorkerAvailableIndicator.OnClick -= OnUpgradeUIOpen;
        GameContext.Current.Mission.RocketUI.UpgradeUI.OnClose -= OnUpgradeUIClosed;
        WorkArea.OnChangeWorker -= HandleChangeWorker;
    }
}
