/// <summary>
/// Double precision counterparts of Mathf helpers.
/// </summary>
public static class Mathp
{
    public static double Clamp(double value, double min, double max)
    {
        return value < min ? min : value > max ? max : value;
    }
}
