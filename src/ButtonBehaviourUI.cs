/*
 * A Button that also drives visuals from its interactable state: setting it through this type
 * turns child outlines on or off and sets the CanvasGroup alpha to 1 or 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class ButtonBehaviourUI : Button
{
    private CanvasGroup canvasGroup;
    private Outline[] outline;

    /// <summary>
    /// This is declared new rather than override, so the visuals update only when the setter is
    /// called through a ButtonBehaviourUI reference.
    /// </summary>
    new public bool interactable
    {
        get { return base.interactable; }
        set
        {
            base.interactable = value;
            OnInteractableChange();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        outline = GetComponentsInChildren<Outline>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void OnInteractableChange()
    {
        if (outline != null)
        {
            foreach (Outline outItem in outline)
            {
                outItem.enabled = interactable;
            }
        }

        canvasGroup.alpha = interactable ? 1.0f : .5f;
    }
}
