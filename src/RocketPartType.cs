/// <summary>
/// Kind of rocket part, from the bottom up.
/// </summary>
public enum RocketPartType
{
    Motor,
    Module,
    Payload
}
