/*
 * Places every descendant RectTransform of this object in one horizontal row centered on its
 * origin, turning on the first N and turning off the rest. Awake counts descendants that are
 * active themselves and lays them out, unless UpdateLayout has already run. UpdateLayout sums the
 * widths of the visible elements plus the gaps between them. It then moves a cursor from the left
 * edge so that each element's center sits half its width past the previous edge.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class HorizontalCenteredLayoutGroup : UIBehaviour
{
    private RectTransform[] elements;

    public float paddingX;

    RectTransform rectTransform;

    RectTransform RectTransform
    {
        get
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
            return rectTransform;
        }
    }

    /// <summary>
    /// Set by UpdateLayout; once true, Awake skips its own pass so that a layout a caller already
    /// applied is not replaced by the count of active descendants.
    /// </summary>
    bool set = false;

    protected override void Awake()
    {
        base.Awake();

        if (set) return;

        var activeChildCount = GetComponentsInChildren<RectTransform>(true).Count(x => (x != RectTransform && x.gameObject.activeSelf));
        UpdateLayout(activeChildCount);
    }

    public void UpdateLayout(int enabledCount)
    {
        set = true;
        elements = GetComponentsInChildren<RectTransform>(true).Where(x => x.gameObject != this.gameObject).ToArray();

        // A count above the number of elements is cut to that number, and a negative one becomes
        // 0, e.g. 5 with 3 elements gives 3.
        enabledCount = Mathf.Clamp(enabledCount, 0, elements.Length);
        var enabled = new RectTransform[enabledCount];
        // The gap is paddingX scaled by 100 over this rect's width, e.g. paddingX 10 on a 500-wide
        // rect gives a gap of 2.
        float padding = paddingX * 100 / RectTransform.sizeDelta.x;

        for (int i = 0; i < elements.Length; i++)
        {
            var e = elements[i];

            //Decides which elements are used based on the enabledCount
            if (i < enabledCount)
            {
                enabled[i] = e;
                e.gameObject.SetActive(true);
            }
            else e.gameObject.SetActive(false);
        }

        // With nothing visible there is nothing to position, because the loop above has already
        // turned off every element.
        if (enabledCount == 0) return;

        //Calculates the total width of all visible elements
        float width = enabled.Sum(x => x.sizeDelta.x);
        // n elements have n - 1 gaps between them.
        width += padding * (enabled.Length - 1);

        //Calculates the position of the first element
        float x = -width * 0.5f;

        //Sets the position of each visible element
        for (int i = 0; i < enabled.Length; i++)
        {
            var element = enabled[i];
            // Example with widths 100 and 50 and a gap of 10: the total is 160 and x starts at
            // -80. The first center is -30, x then moves to 30, and the second center is 55.
            x += element.sizeDelta.x * 0.5f;
            element.localPosition = new Vector3(x, 0, 0);
            x += element.sizeDelta.x * 0.5f + padding;
        }
    }
}
