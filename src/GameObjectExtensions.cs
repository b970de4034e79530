using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// True for a prefab template, which belongs to no scene, and false for its instances.
    /// </summary>
    public static bool IsPrefab(this GameObject gameObject)
    {
        return !gameObject.scene.IsValid();
    }
}
