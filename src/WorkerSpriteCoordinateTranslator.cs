using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

[Serializable]
public class WorkerSpriteCoordinateTranslator : ScriptableObject
{
    /// <summary>
    /// List for serialize manipulation in inspector.
    /// Dictionaries are not serializable at current Unity version.
    /// </summary>
    [SerializeField] 
    private List<Entry> entries;

    /// <summary>
    /// Key is the worker texture Id, Value is the texture Coordinate on the spritesheet
    /// </summary>
    private readonly Dictionary<string, Vector2Int> coordinates = new Dictionary<string, Vector2Int>();

    /// <summary>
    /// Builds the lookup from the serialized list when the asset is enabled.
    /// </summary>
    private void OnEnable()
    {
        // Add throws on a duplicate name, so every entry name must be unique.
        foreach (Entry entry in entries)
        {
            coordinates.Add(entry.name, entry.coordinate);
        }
    }

    public Vector2Int GetCoordinate(string textureId)
    {
        // An id with no entry throws KeyNotFoundException; there is no fallback coordinate.
        return coordinates[textureId];
    }

    [Serializable]
    [DebuggerDisplay("name:{name},coordinates:{coordinate}")]
    private class Entry
    {
        public string name;
        public Vector2Int coordinate;
    }
}
