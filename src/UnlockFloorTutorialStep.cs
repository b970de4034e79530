/*
 * Guides the player to unlock the last floor. It shows every area UI, enables camera drag and
 * points at the under-construction upgrade button, then ends on that floor's first level upgrade.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UnlockFloorTutorialStep : TutorialStep
{
    public override TutorialStepIdentifier StepIdentifier => TutorialStepIdentifier.UnlockNewFloor;

    [SerializeField] private UIAnchor tutorialIndicator;
    private BaseWorkArea floor;

    public override void OnStart()
    {
        SetupUI();

        floor = GameContext.Current.Mission.MissionBuilder.Floors.Last();
        floor.OnLevelUpgrade += HandleOnLevelUpgrade;

        GameContext.Current.CameraManager.Drag.EnableDrag = true;
        // The button is found by hierarchy name, and the first match is used.
        var upgradeButton = GameObject.Find("UnderConstructionWorkAreaUI(Clone)/UpgradeFloor");
        // Affordability is read once here and not re-checked while the money changes during the
        // step.
        upgradeButton.GetComponentInChildren<Button>().interactable = GameContext.Current.GameInfo.MoneyManager.CanSpend(floor.UpgradeCost);
        tutorialIndicator.TargetTransform = upgradeButton.GetComponent<RectTransform>();
    }

    private void SetupUI()
    {
        var ui = GameContext.Current.Mission.RocketUI;
        foreach (var pair in GameContext.Current.Mission.RocketUI.AreaUiDictionary)
        {
            var workUI = pair.Value;
            workUI.SetActive(true);
        }

        ui.CommandTableUI.SetActive(false);
    }

    private void HandleOnLevelUpgrade(int levels)
    {
        // This is the only place the handler is unhooked.
        floor.OnLevelUpgrade -= HandleOnLevelUpgrade;
        End();
    }

    public override void OnLeave()
    {
    }
}
