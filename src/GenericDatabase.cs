/*
 * Looks up Unity assets by name. Each concrete database serializes its own list and exposes it
 * through Database, and GetByName searches that list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class GenericDatabase<TEntry> : ScriptableObject where TEntry : Object
{
    protected abstract IReadOnlyList<TEntry> Database { get; }

    public TEntry GetByName(string name)
    {
        // This is a linear scan that returns the first entry whose name matches exactly, so among
        // duplicate names the earliest in the list wins. When nothing matches it returns null.
        return Database.FirstOrDefault(x => x?.name == name);
    }
}

[System.Serializable]
public class TextureDatabase : GenericDatabase<Texture>
{
    [SerializeField]
    private List<Texture> database = new List<Texture>();

    protected override IReadOnlyList<Texture> Database => database;
}

[System.Serializable]
public class SpriteDatabase : GenericDatabase<Sprite>
{
    [SerializeField]
    private List<Sprite> database = new List<Sprite>();

    protected override IReadOnlyList<Sprite> Database => database;
}
