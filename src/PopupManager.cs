/*
 * Loads the SimplePopup prefab from Resources under "Popups/" on every call and instantiates a new
 * copy, passing it the title, the body and an optional close callback.
 */
using System;
using UnityEngine;

public static class PopupManager
{
    private const string ResourcesDefaultPath = "Popups/";
    public static void DisplayDialog(string title, string body, Action onClose = null)
    {
        var popupPrefab = Resources.Load<SimplePopup>(ResourcesDefaultPath+"SimplePopup");
        var popup = GameObject.Instantiate(popupPrefab);
        popup.Setup(title, body, onClose);
    }
}
