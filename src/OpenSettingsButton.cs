/*
 * Shows the referenced settings panel when the Button on this object is clicked, and plays the
 * popup sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenSettingsButton : MonoBehaviour
{
	[SerializeField]
		SettingsUI settings;

    private void Awake()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(ShowSettings);
    }

    private void ShowSettings()
    {
		settings.SetActive (true);
        ApplicationSession.Instance.AudioManager.SoundEffectsManager.ShowPopup();
    }
}
