/// <summary>
/// A hangar save, current or legacy, told apart by its id.
/// </summary>
public interface IGameSave
{
    string SaveId { get; }
}
