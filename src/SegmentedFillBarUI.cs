/*
 * Bar of image segments colored to show a filled part, an optional preview part beyond it, and the
 * empty rest. A ratio is clamped to 0..1, multiplied by the segment count and rounded according to
 * FillRoundingBehaviour to get the number of filled segments. UpdateFillBar records CurrentFill,
 * and the preview methods recolor only from CurrentFill onward, so the fill must be set before the
 * preview.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class SegmentedFillBarUI : MonoBehaviour
{
    public enum RoundingBehaviour
    {
        Floor,
        Round,
        Ceil
    }

    public Color FillCollor = Color.green;
    public Color FillPreviewColor = Color.yellow;
    public Color EmptyColor = Color.black;
    public RoundingBehaviour FillRoundingBehaviour;

    [SerializeField]
    private Image[] steps;

    public int StepCount
    {
        get { return steps.Length; }
    }

    public int CurrentFill { get; private set; }
    public int PreviewFill { get; private set; }

    /// <summary>
    /// Chosen in Awake; GetFill rebuilds it if it is null, so fills can be computed before Awake.
    /// </summary>
    private Func<float, int> roundingHandler;
    void Awake()
    {
        roundingHandler = GetRoundingHandler();
    }

    public void UpdateFillBar(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);
        // Example with 10 segments and ratio 0.35: 3.5 gives 3 with Floor, 4 with Round and 4 with
        // Ceil.
        int value = GetFill(ratio);

        for (int i = 0; i < steps.Length; i++)
        {
            if(i < value)
                steps[i].color = FillCollor;
            else
                steps[i].color = EmptyColor;
        }

        CurrentFill = value;
    }

    public void UpdatePreviewFillBarToNextSegment(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);
        float stepInTotal = ratio * StepCount;
        // Example with 10 segments and ratio 0.35: the fraction 0.5 is above 0.1, so the preview
        // uses 0.45, and 4.5 floors to 4. A fraction of 0.1 or less leaves the preview unchanged.
        var decimalPart =  stepInTotal - Mathf.Floor(stepInTotal);
        if (decimalPart > 0.1f)
        {
            var stepRatio = 1f / StepCount;
            UpdatePreviewFillBar(ratio + stepRatio); 
        }
    }

    public void UpdatePreviewFillBar(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);
        int value = GetFill(ratio);

        // Segments below CurrentFill keep the fill color; if value is at most CurrentFill, all the
        // rest turn empty.
        for (int i = CurrentFill; i < steps.Length; i++)
        {
            if (i < value)
                steps[i].color = FillPreviewColor;
            else
                steps[i].color = EmptyColor;
        }

        PreviewFill = value;
    }

    public int GetFill(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);
        if (roundingHandler == null)
            roundingHandler = GetRoundingHandler(); 

        return roundingHandler(ratio * steps.Length);
    }

    private Func<float, int> GetRoundingHandler()
    {
        switch (FillRoundingBehaviour)
        {
            case RoundingBehaviour.Floor:
                return Mathf.FloorToInt;
            case RoundingBehaviour.Round:
                return Mathf.RoundToInt;
            case RoundingBehaviour.Ceil:
                return Mathf.CeilToInt;
        }
        return null;
    }
}
