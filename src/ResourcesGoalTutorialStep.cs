/*
 * Waits for the first floor to finish one work cycle, then shows speech bubbles about the resource
 * goal, advanced by the next button and ending after the last. Leaving enables the command table's
 * ad boost button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ResourcesGoalTutorialStep : TutorialStep
{
    private int currentSpeech = -1;

    public override TutorialStepIdentifier StepIdentifier => TutorialStepIdentifier.ResourceGoal;
    
    [SerializeField] private GameObject[] speechBubbles;
    [SerializeField] private Button nextDialog;

    private BaseWorkArea firstFloor;

    private float showTime;

    public override void OnStart()
    {
        nextDialog.onClick.AddListener(OnSpeechBubblePress);
        gameObject.SetActive(false);
        
        SetupUI();

        firstFloor = GameContext.Current.Mission.MissionBuilder.Floors.First();
        // Only the first completed cycle matters; the handler unhooks itself.
        firstFloor.OnWorkCycleCompleted += OnWorkCycleCompleted;
    }

    private void SetupUI()
    {
        GameContext.Current.Mission.RocketUI.ShowTechGoalUI();
        GameContext.Current.Mission.RocketUI.CommandTableUI.SetActive(false);
    }

    private void OnWorkCycleCompleted()
    {
        firstFloor.OnWorkCycleCompleted -= OnWorkCycleCompleted;
        gameObject.SetActive(true);
        // Starts the 2-second window during which presses are ignored.
        showTime = Time.time;
        AdvanceSpeech();
    }

    private bool AdvanceSpeech()
    {
        // Returns false once the last bubble is shown, so the next accepted press ends the step.
        if (currentSpeech >= speechBubbles.Length - 1)
        {
            return false;
        }
        
        // The bubble shown so far is hidden before the next one shows, as in the refuel step.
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
        // The handler is unhooked again in case the step is left before any cycle completes.
        firstFloor.OnWorkCycleCompleted -= OnWorkCycleCompleted;
        GameContext.Current.Mission.RocketUI.CommandTableUI.EnableAdBoostButton(true);
    }
}
