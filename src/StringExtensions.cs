using UnityEngine;

public static class StringExtensions
{
    /// <summary>
    /// Wraps the text in a rich text colour tag, e.g. "&lt;color=#D2B48C&gt;text&lt;/color&gt;" for tan.
    /// </summary>
    public static string ToColor(this string text, Color color)
    {
        return $"<color=#{(int)(color.r * 255):X2}{(int)(color.g * 255):X2}{(int)(color.b * 255):X2}>{text}</color>";
    }
}
