/*
 * Drives a hangar's objective widgets: a rocket-build bar, a fuel bar and a launch image. Setup
 * stores the main objective and its rocket-build sub-objective, and must run before ShowProgress,
 * which reads both. ShowProgress picks one widget by the main objective's state and turns the
 * other two off. The bars are shown and hidden through their parent objects, and the launch image
 * directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lormero.UI;

[Serializable]
public class HangarObjectiveUI
{
    [SerializeField] private SegmentedFillBarUI rocketBuildUI;
    [SerializeField] private SegmentedFillBarUI fuelUI;
    [SerializeField] private Image launchUI;

    private MainObjective currentObjective;
    private RocketBuildObjective subObjective;

    public void Setup(MainObjective currentObjective, RocketBuildObjective subObjective)
    {
        this.currentObjective = currentObjective;
        this.subObjective = subObjective;
    }

    public void ShowProgress()
    {
        // States other than the three below leave every widget as it is.
        switch (currentObjective.state)
        {
            case ObjectiveStateEnum.RocketBuildObjectiveState: 
                ShowRocketBuildProgress();
                break;
            case ObjectiveStateEnum.FuelObjectiveState:
                ShowFuelProgress();
                break;
            case ObjectiveStateEnum.RocketLaunchObjectiveState:
                ShowLaunch();
                break;
        }
    }

    public void HideProgress()
    {
        rocketBuildUI.transform.parent.gameObject.SetActive(false);
        fuelUI.transform.parent.gameObject.SetActive(false);
        launchUI.gameObject.SetActive(false);
    }

    private void ShowRocketBuildProgress()
    {
        // The build bar follows the sub-objective's ratio; the fuel bar below uses the main
        // objective's ratio instead.
        float percentage = subObjective.Ratio;
        rocketBuildUI.UpdateFillBar(percentage);
        rocketBuildUI.UpdatePreviewFillBarToNextSegment(percentage);

        fuelUI.transform.parent.gameObject.SetActive(false);
        launchUI.gameObject.SetActive(false);
    }

    private void ShowFuelProgress()
    {
        float percentage = currentObjective.Ratio;
        rocketBuildUI.transform.parent.gameObject.SetActive(false);
        // Only the fuel step re-enables its bar's parent, so the bar reappears after HideProgress
        // or a launch step has hidden it.
        fuelUI.transform.parent.gameObject.SetActive(true);
        fuelUI.UpdateFillBar(percentage);
        fuelUI.UpdatePreviewFillBarToNextSegment(percentage);

        launchUI.gameObject.SetActive(false);
    }

    private void ShowLaunch()
    {
        rocketBuildUI.transform.parent.gameObject.SetActive(false);
        fuelUI.transform.parent.gameObject.SetActive(false);
        launchUI.gameObject.SetActive(true);
    }
}
