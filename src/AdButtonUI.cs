/*
 * Keeps a button's label and interactable state in step with the ad placement state from
 * AdManager, but only when a caller invokes UpdateAdStatus. There is no polling of its own. Owners
 * can replace the status texts, as the boost popups do.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdButtonUI : ButtonBehaviourUI
{
    private Text buttonText;



    public string ReadyText { get; set; } = "Ready";
    public string NotAvailableText { get; set; } = "Unavailable";
    public string DisabledText { get; set; } = "Disabled";
    public string WaitingText { get; set; } = "Waiting...";
    public string NoFillText { get; set; } = "Unavailable";
    public string NotReachableText { get; set; } = "Unavailable";

    protected override void Awake()
    {
        base.Awake();
        buttonText = GetComponentInChildren<Text>();
    }

    public void UpdateAdStatus()
    {
        // Reachability is checked first and returns early, so while offline no placement state is
        // read and no analytics are sent.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            interactable = false;
            buttonText.text = NotReachableText;
            return;
        }

        PlacementState state = AdManager.State;

        // currentState holds the last seen state, so AdNoFill is reported once on entering NoFill
        // rather than on every poll.
        if (state != currentState)
        {
            currentState = state;

            if (currentState == PlacementState.NoFill)
            {
                AnalyticsManager.AdNoFill();
            }
        }

        // A state not listed here leaves the button's label and interactable state as they were.
        switch (state)
        {
            case PlacementState.Ready:
                interactable = true;
                buttonText.text = ReadyText;
                break;

            case PlacementState.NotAvailable:
                interactable = false;
                buttonText.text = NotAvailableText;
                break;

            case PlacementState.Disabled:
                interactable = false;
                buttonText.text = DisabledText;
                break;

            case PlacementState.Waiting:
                interactable = false;
                buttonText.text = WaitingText;
                break;

            case PlacementState.NoFill:
                interactable = false;
                buttonText.text = NoFillText;
                break;
        }
    }

    /// <summary>
    /// This holds the enum's default value until the first online UpdateAdStatus call.
    /// </summary>
    private PlacementState currentState;
}
