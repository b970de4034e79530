/*
 * Holds a worker id, a trigger time as a long and a flag, through plain get/set properties over
 * private fields that Unity serializes.
 */
using System;
using UnityEngine;

[Serializable]
public class WorkerModel
{
    /// <summary>
    /// The flag is not derived from the other fields, so callers must set it themselves.
    /// </summary>
    [SerializeField]
    bool hasValue = false;
    [SerializeField]
    string workerId;
    [SerializeField]
    long triggeredDate = 0;

    public bool HasValue
    {
        get
        {
            return hasValue;
        }

        set
        {
            hasValue = value;
        }
    }

    public string WorkerId
    {
        get
        {
            return workerId;
        }

        set
        {
            workerId = value;
        }
    }

    public long TriggeredDate
    {
        get
        {
            return triggeredDate;
        }

        set
        {
            triggeredDate = value;
        }
    }
}
