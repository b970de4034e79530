/*
 * Serializable tutorial progress: the current step, which starts at -1, and a completion flag,
 * both exposed through plain properties.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialProgressInfo
{
    [SerializeField] int currentStep = -1;
    [SerializeField] bool completed;

    public TutorialProgressInfo()
    {
    }

    public int CurrentStep
    {
        get { return currentStep; }
        set { currentStep = value; }
    }

    public bool Completed
    {
        get { return completed; }
        set { completed = value; }
    }
}
