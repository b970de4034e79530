/*
 * Sets an Image's fillAmount to the given ratio, which Unity clamps to the range 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillBar : MonoBehaviour
{
    [SerializeField]
    private Image fillBar;

    public void UpdateFillBar(float ratio)
    {
        fillBar.fillAmount = ratio;
    }
}
