/*
 * Shifts a UI element away from a screen edge on tall screens, once in Awake. When the
 * height-to-width ratio is above 1.9, it moves down by topOffset for the top setting or up by
 * bottomOffset for the bottom setting. For example, 1080x2280 gives 2.11 and shifts, while
 * 1080x1920 gives 1.78 and does not.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixScreenNotch : MonoBehaviour
{
    [SerializeField] private bool trueTopFalseBottom = true;
    [SerializeField] private float topOffset = 70f;
    [SerializeField] private float bottomOffset = 10f;

    void Awake()
    {
        if (trueTopFalseBottom)
        {
            if ((float)Screen.height / (float)Screen.width > 1.9f)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - topOffset, transform.localPosition.z);
            }
        }
        else
        {
            if ((float)Screen.height / (float)Screen.width > 1.9f)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + bottomOffset, transform.localPosition.z);
            }
        }
    }
}
