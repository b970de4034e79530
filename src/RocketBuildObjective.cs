/*
 * An objective that also records which rocket build stage it is in. Each constructor stores the
 * stage next to the base goal and progress, with NewFloorObjectiveState as the default.
 */
using System;
using Lormero;
using UnityEngine;
using Object = System.Object;

[Serializable]
public class RocketBuildObjective : Objective
{
    #region Fields
    public RocketBuildObjectiveStateEnum state;
    #endregion

    #region Methods
    public RocketBuildObjective(Number goal, bool isTimedObjective = false, RocketBuildObjectiveStateEnum state = RocketBuildObjectiveStateEnum.NewFloorObjectiveState) : this(goal, Number.Zero, isTimedObjective, state)
    {
    }

    public RocketBuildObjective(Number goal, Number current, bool isTimedObjective = false, RocketBuildObjectiveStateEnum state = RocketBuildObjectiveStateEnum.NewFloorObjectiveState) : base(goal, current, isTimedObjective)
    {
         this.state = state;
    }

    /// <summary>
    /// The goal comes from the balance data through the base constructor, which calls SetGoal.
    /// </summary>
    public RocketBuildObjective(HangarIdentification hangar, int level, Number current, bool isTimedObjective, RocketBuildObjectiveStateEnum state) :  base(hangar, level, current, isTimedObjective)
    {
        this.state = state;
    }
    #endregion
}
