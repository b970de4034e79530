/*
 * Spinner that turns the first Image found on itself or its children about the Z axis at 120
 * degrees per second, scaled by Time.deltaTime so speed does not depend on frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingUI : MonoBehaviour
{
    private float       rotateSpeed = 120f;
    private RectTransform spinner;

    private void Awake()
    {
        spinner = GetComponentInChildren<Image>().GetComponent<RectTransform>();
    }

    private void Update()
    {
        spinner.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
