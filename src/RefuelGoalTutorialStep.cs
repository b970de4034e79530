/*
 * Shows speech bubbles one per press of the next button and ends after the last one. They open at
 * once if the objective state is fuel or later; otherwise they open when the rocket-build
 * objective completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefuelGoalTutorialStep : TutorialStep
{
    public override TutorialStepIdentifier StepIdentifier => TutorialStepIdentifier.RefuelGoal;

    /// <summary>
    /// -1 means no bubble has been shown yet; AdvanceSpeech raises this index up to
    /// speechBubbles.Length - 1.
    /// </summary>
    private int currentSpeech = -1;

    [SerializeField] private GameObject[] speechBubbles;
    [SerializeField] private Button nextDialog;

    private float showTime;

    public override void OnStart()
    {
        gameObject.SetActive(false);
        
        SetupUI();
        
        nextDialog.onClick.AddListener(OnSpeechBubblePress);

        // Enum values are compared by order, so any state at or after the fuel objective shows the
        // bubbles immediately.
        if (GameContext.Current.Mission.CurrentState.State >= ObjectiveStateEnum.FuelObjectiveState)
        {
            Show();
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
        if (objectiveStateEnum != ObjectiveStateEnum.RocketBuildObjectiveState)
        {
            return;
        }
        
        GameContext.Current.Mission.OnObjectiveCompleted -= OnObjectiveCompleted;
        Show();
    }

    private void Show()
    {
        showTime = Time.time;
        gameObject.SetActive(true);
        AdvanceSpeech();
    }

    private bool AdvanceSpeech()
    {
        // Returns false once the last bubble is up. With three bubbles, Show displays bubble 0,
        // presses show bubbles 1 and 2, and the next press gets false and ends the step.
        if (currentSpeech >= speechBubbles.Length - 1)
        {
            return false;
        }

        // The bubble shown so far is hidden before the next one shows.
        if (currentSpeech >= 0)
        {
            speechBubbles[currentSpeech].gameObject.SetActive(false);
        }

        currentSpeech += 1;
        speechBubbles[currentSpeech].gameObject.SetActive(true);

        return true;
    }

    private void OnSpeechBubblePress()
    {
        // Presses within 2 seconds of Show are ignored; this timer is not reset for each bubble.
        if (Time.time - showTime < 2f)
        {
            return;
        }
        
        if (!AdvanceSpeech())
        {
            End();
        }
    }

    public override void OnLeave()
    {
        GameContext.Current.Mission.OnObjectiveCompleted -= OnObjectiveCompleted;
    }
}
