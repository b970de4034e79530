/*
 * A panel that hides itself and plays the popup-close sound on Close. Each frame it also closes
 * when Escape is pressed.
 */
using UnityEngine;

public class CloseableUI : MonoBehaviour
{
    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
        ApplicationSession.Instance.AudioManager.SoundEffectsManager.ClosePopup();
    }
}
