/*
 * Runs the tutorial as an ordered array of steps, spawning one at a time and moving on when it
 * raises OnEnd. The saved index is the last step finished, so play resumes at the next one, and
 * passing the end marks the tutorial completed. Each array slot is replaced by its spawned copy,
 * which is torn down through OnLeave before it is destroyed.
 */
using System.Linq;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [SerializeField] private GameObject[] tutorialSteps;
    private TutorialStepIdentifier[] identifiers;

    public int currentStep = -1;

    public bool InProgress { get; private set; }

    private void Awake()
    {
        currentStep = ApplicationSession.Instance.Tutorial.CurrentStep;
        // Identifiers are read from the array before any step is spawned; WasStepTriggered relies
        // on this list.
        identifiers = tutorialSteps.Select(x => x.GetComponent<TutorialStep>().StepIdentifier).ToArray();
        
        Advance();
    }

    public bool Advance()
    {
        if (currentStep >= tutorialSteps.Length)
        {
            InProgress = false;
            ApplicationSession.Instance.Tutorial.Completed = true;
            return false;
        }

        // Skipped when the slot is still a prefab, as on the first Advance after loading, because
        // there is no live step to tear down.
        if (currentStep > -1 && !tutorialSteps[currentStep].IsPrefab())
        {
            var oldStep = tutorialSteps[currentStep].GetComponent<TutorialStep>();
            AnalyticsManager.TutorialStep(oldStep.StepIdentifier, currentStep);
            DestroyStep(oldStep);
        }
        
        // Example: a saved 2 means step 2 is done; 2 is stored again, then step 3 is spawned and
        // started.
        ApplicationSession.Instance.Tutorial.CurrentStep = currentStep;
        
        currentStep += 1;
        
        if (currentStep >= tutorialSteps.Length)
        {
            InProgress = false;
            ApplicationSession.Instance.Tutorial.Completed = true;
            return false;
        }
        
        InProgress = true;
        
        tutorialSteps[currentStep] = Instantiate(tutorialSteps[currentStep]);
        var step = tutorialSteps[currentStep].GetComponent<TutorialStep>();
        step.OnEnd += () => { Advance(); };
        step.OnStart();
        
        return true;
    }

    public bool WasStepTriggered(TutorialStepIdentifier identifier)
    {
        for (var i = 0; i < identifiers.Length; i++)
        {
            // A step counts as triggered only if its index is at or before the current step.
            if (i > currentStep)
            {
                break;
            }

            if (identifiers[i] == identifier)
            {
                return true;
            }
        }

        return false;
    }

    public void SkipAll()
    {
        while (Advance())
        {
            
        }
    }

    private void OnDestroy()
    {
        if (currentStep >= tutorialSteps.Length)
        {
            return;
        }
        
        var step = tutorialSteps[currentStep];
        if (step == null)
        {
            return;
        }

        if (currentStep > -1 && !step.IsPrefab())
        {
            var oldStep = step.GetComponent<TutorialStep>();
            DestroyStep(oldStep);
        }
    }

    private void DestroyStep(TutorialStep step)
    {
        step.OnLeave();
        Destroy(step.gameObject);
    }
}
