/*
 * Tracks progress toward a numeric goal, which is an amount or a time requirement depending on
 * isTimedObjective. Progress accumulates only through Update, which caps it at the goal, and Reset
 * returns it to zero.
 */
using System;
using Lormero;
using UnityEngine;
using Object = System.Object;

[Serializable]
public class Objective
{
    #region Fields
    public Number goal;
    public Number current;
    public bool isTimedObjective;
    #endregion
    #region Methods
    public Objective(HangarIdentification hangar, Number goal, bool isTimedObjective = false) : this(goal, Number.Zero, isTimedObjective)
    {
    }

    public Objective(Number goal, Number current, bool isTimedObjective = false)
    {
        this.goal = goal;
        this.current = current;
        this.current = Number.Zero;
        this.isTimedObjective = isTimedObjective;
    }

    /// <summary>
    /// Takes its goal from the balance data for the hangar and level instead of from a given value.
    /// </summary>
    public Objective(HangarIdentification hangar, int level, Number current, bool isTimedObjective)
    {
        this.current = current;
        this.isTimedObjective = isTimedObjective;
        SetGoal(hangar, level);
    }
    #endregion
    #region Properties
    public float Ratio => (current / goal).ToSingle();

    /// <summary>
    /// Because Update caps current at goal, an Update that reaches or passes the goal leaves
    /// current equal to goal, and this is then true.
    /// </summary>
    public bool IsComplete => current.CompareTo(goal) >= 0;

    public float CompletionRatio => (current / goal).ToSingle();
    #endregion

    /// <summary>
    /// Virtual so subclasses can change how the goal is derived; timed objectives read the time
    /// requirement, others the science goal.
    /// </summary>
    public virtual void SetGoal(HangarIdentification hangar, int level)
    {
        var balance = BalanceDatabase.Instance.GetGameBalance(hangar, level);
        goal = isTimedObjective ? 
            new Number(balance.GetTimeRequirement()) : 
            balance.GetScienceGoal();
    }

    public void Update(Number value)
    {
        current = Mathn.Min(goal, current + value);
    }      

    public void Reset()
    {
        current = Number.Zero;
    }
}
