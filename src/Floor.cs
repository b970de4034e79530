/*
 * Serializable save data for one tower floor: its number, an upgrade level that starts at 1, its
 * workers and two workbench loads, with Upgrade adding levels through IUpgradable.
 */
using System;
using System.Collections.Generic;
using Lormero;
using UnityEngine;

[Serializable]
public class Floor : IUpgradable
{
    public int FloorNumber;
    public int Level = 1;
    public List<WorkerInfo> Workers = new List<WorkerInfo>();
    public Number SinkWorkBenchLoad;
    public Number SourceWorkBenchLoad;

    public Floor(int floorNumber)
    {
        FloorNumber = floorNumber;
    }

    public void Upgrade(int levels)
    {
        Level += levels;
    }

    public int GetCurrentLevel()
    {
        return Level;
    }
}
