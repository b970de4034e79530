/// <summary>
/// The base for closeable popups, whose subclasses define Confirm and Cancel; Open shows the popup
/// and plays the popup-open sound.
/// </summary>
public abstract class ConfirmationUI : CloseableUI
{
    public abstract void Confirm();
    public abstract void Cancel();

    public virtual void Open()
    {
        gameObject.SetActive(true);
        ApplicationSession.Instance.AudioManager.SoundEffectsManager.ShowPopup();
    }
}
