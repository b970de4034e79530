/*
 * Base for tutorial steps: the manager calls OnStart after spawning and OnLeave before destroying,
 * and End raises OnEnd so the manager advances.
 */
using System;
using UnityEngine;

public abstract class TutorialStep : MonoBehaviour
{
    public abstract TutorialStepIdentifier StepIdentifier { get; }
    
    public event Action OnEnd;

    public abstract void OnStart();
    public abstract void OnLeave();

    protected void ManuallySetSaveAsComplete()
    {
        ApplicationSession.Instance.Tutorial.CurrentStep = GameContext.Current.Tutorial.currentStep;
    }
    
    protected void End()
    {
        OnEnd?.Invoke();
    }
}
