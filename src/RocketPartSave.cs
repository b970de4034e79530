/*
 * Serializable record of one rocket part's group, step and floor indices.
 */
using System;

[Serializable]
public class RocketPartSave
{
    public int GroupIndex;
    public int StepIndex;
    public int FloorIndex;
}
