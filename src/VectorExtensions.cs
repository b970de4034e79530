using UnityEngine;

public static class VectorExtensions
{
    /// <summary>
    /// A random point in the rectangle between min and max, each axis drawn on its own.
    /// </summary>
    public static Vector2 RandomRange(Vector2 min, Vector2 max)
    {
        return new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y));
    }
}
