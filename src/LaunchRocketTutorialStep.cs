/*
 * Points at the rocket launch button and ends when it is clicked. It starts at once if the mission
 * is already in the launch state; otherwise it waits for the fuel objective to complete. The
 * button is found by polling every frame, since it may not exist yet.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LaunchRocketTutorialStep : TutorialStep
{
    public override TutorialStepIdentifier StepIdentifier => TutorialStepIdentifier.LaunchRocket;
    
    private Button launchButton;
    [SerializeField] private UIAnchor tutorialIndicator;

    public override void OnStart()
    {
        // The step stays hidden until launch is possible.
        gameObject.SetActive(false);
        
        SetupUI();

        if (GameContext.Current.Mission.CurrentState.State == ObjectiveStateEnum.RocketLaunchObjectiveState)
        {
            HandleLaunchRocket();
        }
        else
        {
            GameContext.Current.Mission.OnObjectiveCompleted += OnObjectiveCompleted;
        }
    }

    private void SetupUI()
    {
        GameContext.Current.Mission.RocketUI.CommandTableUI.SetActive(false);
    }

    private void OnObjectiveCompleted(ObjectiveStateEnum objectiveStateEnum)
    {
        // Unhooked on the fuel completion only, so the step waits through any other.
        if (objectiveStateEnum == ObjectiveStateEnum.FuelObjectiveState)
        {
            GameContext.Current.Mission.OnObjectiveCompleted -= OnObjectiveCompleted;
            HandleLaunchRocket();
        }
    }

    private void HandleLaunchRocket()
    {
        // The object is activated first because Unity does not run coroutines on an inactive
        // GameObject.
        gameObject.SetActive(true);
        StartCoroutine(GetLaunchRocketButton());
    }

    private IEnumerator GetLaunchRocketButton()
    {
        do
        {
            launchButton = GameObject.Find("LaunchRocket")?.GetComponentInChildren<Button>();
            yield return null;
        } while (launchButton == null);

        tutorialIndicator.TargetTransform = launchButton.GetComponent<RectTransform>();
        launchButton.onClick.AddListener(OnLaunchClicked);
    }

    private void OnLaunchClicked()
    {
        launchButton.onClick.RemoveListener(OnLaunchClicked);
        End();
    }

    public override void OnLeave()
    {
        GameContext.Current.Mission.OnObjectiveCompleted -= OnObjectiveCompleted;
        // The manager calls OnLeave whenever it destroys this step, so this grant of 19 hard
        // currency also happens when the step is skipped.
        ApplicationSession.Instance.User.HardCurrencyManager.Earn(19, HardCurrencyEarnSource.Tutorial);
    }
}
