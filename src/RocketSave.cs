/*
 * Serializable record of a rocket's level and its saved part entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RocketSave
{
    public int Level;
    public List<RocketPartSave> RocketPartGroups;
}
