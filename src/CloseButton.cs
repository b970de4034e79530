/*
 * Links this button's click to Close on the nearest CloseableUI on this object or its parents,
 * found once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CloseButton : MonoBehaviour
{
    private CloseableUI closeable;

    private void Awake()
    {
        closeable = GetComponentInParent<CloseableUI>();
        GetComponent<Button>().onClick.AddListener(closeable.Close);
    }
}
