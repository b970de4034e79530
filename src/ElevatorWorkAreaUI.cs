/// <summary>
/// Inherits all WorkAreaUI behaviour unchanged and adds no members.
/// </summary>
public class ElevatorWorkAreaUI : WorkAreaUI
{
}
