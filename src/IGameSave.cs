/// <summary>
/// A hangar save, current or legacy.
/// </summary>
public interface IGameSave
{
}
