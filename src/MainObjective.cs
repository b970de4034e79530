/*
 * Main objective of a hangar: a base Objective plus a serialized state value that defaults to
 * RocketBuildObjectiveState.
 */
using System;
using Lormero;
using UnityEngine;

[Serializable]
public class MainObjective : Objective
{
    public ObjectiveStateEnum state;

    /// <summary>
    /// Shortcut that starts progress at zero by passing Number.Zero as current to the next
    /// constructor.
    /// </summary>
    public MainObjective(Number goal, bool isTimedObjective = false, ObjectiveStateEnum state = ObjectiveStateEnum.RocketBuildObjectiveState)
        : this(goal, Number.Zero, isTimedObjective,state)
    { }

    public MainObjective(Number goal, Number current, bool isTimedObjective = false, ObjectiveStateEnum state = ObjectiveStateEnum.RocketBuildObjectiveState)
        : base(goal, current, isTimedObjective)
    {
        this.state = state;
    }

    public MainObjective(HangarIdentification hangar, int level, Number current, bool isTimedObjective, ObjectiveStateEnum state)
        : base(hangar, level, current, isTimedObjective)
    {
        this.state = state;
    }
}
