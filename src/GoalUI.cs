/*
 * Base for goal widgets: it turns progress into a ratio and pushes it to a child segmented fill
 * bar, looking that bar up again if it is not found yet.
 */
using UnityEngine;

public class GoalUI : MonoBehaviour
{
    private SegmentedFillBarUI fillBar;

    protected virtual void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        fillBar = GetComponentInChildren<SegmentedFillBarUI>(true);
    }

    public virtual void UpdateGoal(Lormero.Number current, Lormero.Number max)
    {
        // For example, current 45 of max 60 gives 0.75.
        float ratio = (current / max).ToSingle();
        UpdateFillBar(ratio);
    }

    protected void UpdateFillBar(float ratio)
    {
        // Covers calls made before Awake has run.
        if (fillBar == null)
            Initialize();

        fillBar.UpdateFillBar(ratio);
        fillBar.UpdatePreviewFillBarToNextSegment(ratio);
    }
}
