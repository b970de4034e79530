using PaperPlaneTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The review prompt's popup under RocketUI: confirming takes the prompt's positive answer and
/// cancelling its postpone answer.
/// </summary>
public class AskForReviewUI : ConfirmationUI, IAlertPlatformAdapter
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text message;
    [SerializeField]
    private Button confirmButton;
    [SerializeField]
    private Button cancelButton;

    private AlertButton positiveButton;
    private AlertButton neutralButton;

    private void Awake()
    {
        confirmButton.onClick.AddListener(Confirm);
        cancelButton.onClick.AddListener(Cancel);
    }

    /// <summary>
    /// The prompt's texts replace the popup's; it has no third button, so the negative one is
    /// not offered.
    /// </summary>
    public void Show(string title, string message, AlertButton positiveButton, AlertButton neutralButton, AlertButton negativeButton)
    {
        this.title.text = title;
        this.message.text = message;
        this.positiveButton = positiveButton;
        this.neutralButton = neutralButton;
        confirmButton.GetComponentInChildren<Text>(true).text = positiveButton.Text;
        cancelButton.GetComponentInChildren<Text>(true).text = neutralButton.Text;
        Open();
    }

    public override void Confirm()
    {
        positiveButton.Action();
        Close();
    }

    public override void Cancel()
    {
        neutralButton.Action();
        Close();
    }
}
