/// <summary>
/// Receives the result of a store purchase.
/// </summary>
public interface IPurchasable
{
}
