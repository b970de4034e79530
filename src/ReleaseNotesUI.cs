/*
 * Closeable release notes panel, shown or hidden by toggling its game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReleaseNotesUI : CloseableUI
{
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
