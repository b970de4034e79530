/*
 * Guides the first upgrade of the engineer floor. Start hides every area UI, locks the upgrade
 * window open and grants 1 hard currency. The first money earned reveals the engineer area's
 * buttons and this guide. Clicking its upgrade moves the pointer to the upgrade button, an upgrade
 * saves progress and points at close, and closing the window ends the step. OnLeave lifts the
 * locks and unhooks every handler, in case the step ends early.
 */
using System.Linq;
using Lormero;
using UnityEngine;

public class UpgradeTutorialStep : TutorialStep
{
    public override TutorialStepIdentifier StepIdentifier => TutorialStepIdentifier.UpgradeEngineerFloor;
    
    private WorkAreaUI firstWorkerUI;
    private RocketUI rocketUI;
    [SerializeField] private GameObject upgradeIndicatorUI;
    [SerializeField] private GameObject closeIndicatorUI;
    [SerializeField] private GameObject focus;

    public override void OnStart()
    {
        rocketUI = GameContext.Current.Mission.RocketUI;
        
        rocketUI.CommandTableUI.SetActive(false);
        rocketUI.ShowSoftCurrency();
        rocketUI.ShowHardCurrency();
        rocketUI.HideTechGoalUI();
        GameContext.Current.ParticlesManager.SetParticlesActive(true);

        foreach (var pair in rocketUI.AreaUiDictionary)
        {
            var workUI = pair.Value;

            if (workUI._upgradeFloorButton != null)
            {
                // Repeat upgrade is turned off here; the hire step's SetupUI turns it back on.
                workUI._upgradeFloorButton.RepeatUpgradeEnabled = false;    
            }
            
            workUI.SetActive(false);
        }

        GameContext.Current.CameraManager.Drag.EnableDrag = false;
        
        rocketUI.UpgradeUI.LockClose(true);
        // First throws if no area is an engineer area.
        firstWorkerUI = rocketUI.AreaUiDictionary.First(x => x.Key is EngineerWorkArea).Value;
        firstWorkerUI.SetActive(false);
        firstWorkerUI.OnUpgrade += OnWorkAreaUIClick;
        // The guide stays hidden until MoneyEarned fires.
        gameObject.SetActive(false);

        GameContext.Current.GameInfo.MoneyManager.MoneyEarned += OnMoneyEarned;
        
        ApplicationSession.Instance.User.HardCurrencyManager.Earn(1, HardCurrencyEarnSource.Tutorial);
    }

    private void OnMoneyEarned(Number val)
    {
        // Only the first earning matters; the handler unhooks itself.
        GameContext.Current.GameInfo.MoneyManager.MoneyEarned -= OnMoneyEarned;
        firstWorkerUI.SetWorkAreaButtonsActive(true);
        gameObject.SetActive(true);
    }

    private void OnWorkAreaUIClick()
    {
        focus.SetActive(false);
        firstWorkerUI.OnUpgrade -= OnWorkAreaUIClick;
        rocketUI.UpgradeUI.OnUpgradeClick += OnUpgradeUIClick;
        rocketUI.UpgradeUI.SetTogglesActive(false);
        rocketUI.UpgradeUI.SetCloseButtonActive(false);
        // The button is found by hierarchy path, so renaming the upgrade button or its parents
        // breaks this lookup.
        upgradeIndicatorUI.GetComponent<UIAnchor>().TargetTransform = GameObject.Find($"UpgradeUI/BottomArea/UpgradeButton").GetComponent<RectTransform>();
        upgradeIndicatorUI.SetActive(true);
    }

    private void OnUpgradeUIClick(int levels)
    {
        // Closing is allowed after one upgrade, and unhooking means later upgrades in the window
        // are ignored.
        rocketUI.UpgradeUI.LockClose(false);
        rocketUI.UpgradeUI.OnUpgradeClick -= OnUpgradeUIClick;
        rocketUI.UpgradeUI.OnClose += UpgradeUIOnClose;
        rocketUI.UpgradeUI.SetCloseButtonActive(true);
        upgradeIndicatorUI.SetActive(false);
        closeIndicatorUI.GetComponent<UIAnchor>().TargetTransform = GameObject.Find($"UpgradeUI/TopArea/CloseButton").GetComponent<RectTransform>();
        closeIndicatorUI.SetActive(true);
        // Progress is saved before closing, so a reload after the upgrade resumes past this step.
        ManuallySetSaveAsComplete();
    }

    private void UpgradeUIOnClose()
    {
        closeIndicatorUI.SetActive(false);
        rocketUI.UpgradeUI.OnClose -= UpgradeUIOnClose;
        End();
    }

    public override void OnLeave()
    {
        // Restores the window's close button, its toggles and the area UIs whether or not the step
        // finished.
        rocketUI.UpgradeUI.LockClose(false);
        firstWorkerUI.OnUpgrade -= OnWorkAreaUIClick;
        rocketUI.UpgradeUI.OnUpgradeClick -= OnUpgradeUIClick;
        rocketUI.UpgradeUI.OnClose -= UpgradeUIOnClose;
        GameContext.Current.GameInfo.MoneyManager.MoneyEarned -= OnMoneyEarned;
        
        rocketUI.UpgradeUI.SetCloseButtonActive(true);
        rocketUI.UpgradeUI.SetTogglesActive(true);
        rocketUI.SetWorkAreaActive(true);
    }
}
