/// <summary>
/// Worker rarity; the workers table names it.
/// </summary>
public enum Tier
{
    Common,
    Rare,
    Epic
}
