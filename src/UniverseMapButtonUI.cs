/*
 * Opens the universe map scene additively, keeping the current scene loaded. Interactable also
 * dims the button image to 66% alpha while disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UniverseMapButtonUI : MonoBehaviour, IInteractable
{
    private Button button;

    public bool Interactable
    {
        get => button.interactable;

        set
        {
            button.interactable = value;
            button.image.color = value ? Color.white : new Color(1f, 1f, 1f, 0.66f);
        }
    }

    private void Awake()
    {
        // The button may sit on a child object.
        button = GetComponentInChildren<Button>();
        button.onClick.AddListener(OpenUniverseMap);
    }

    public void OpenUniverseMap()
    {
        SceneManager.LoadScene("UniverseMap", LoadSceneMode.Additive);
    }
}
