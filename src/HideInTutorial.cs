/*
 * Hides its object at Awake if the tutorial has not yet reached the configured step, and does not
 * show it again later.
 */
using UnityEngine;

public class HideInTutorial : MonoBehaviour
{
    [SerializeField]
    TutorialStepIdentifier _showAfter;

    void Awake()
    {
        if (ApplicationSession.Instance.Tutorial.CurrentStep < (int)_showAfter)
        {
            gameObject.SetActive(false);
        }
    }
}
