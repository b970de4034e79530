/*
 * Named read-only Color values in one static class, mostly copies of Unity's built-in Color
 * constants plus one custom tan shade.
 */
using UnityEngine;

public static class ColorPresets
{
    public static readonly Color Red = Color.red;
    public static readonly Color Green = Color.green;
    public static readonly Color Blue = Color.blue;
    public static readonly Color White = Color.white;
    public static readonly Color Black = Color.black;
    public static readonly Color Yellow = Color.yellow;
    public static readonly Color Cyan = Color.cyan;
    public static readonly Color Magenta = Color.magenta;
    public static readonly Color Gray = Color.gray;
    public static readonly Color Grey = Color.grey;
    public static readonly Color Clear = Color.clear;
    /// <summary>
    /// Color32 bytes convert implicitly to Color by dividing by 255, so this is about (0.82, 0.71,
    /// 0.55, 1).
    /// </summary>
    public static readonly Color Tan = new Color32(210, 180, 140, 255);
}
