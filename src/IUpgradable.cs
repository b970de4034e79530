/// <summary>
/// Something with a level that can be raised.
/// </summary>
public interface IUpgradable
{
}
