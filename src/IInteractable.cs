/// <summary>
/// A control that can be switched between usable and not.
/// </summary>
public interface IInteractable
{
}
