/// <summary>
/// What a pooled object is when the player picks it up.
/// </summary>
public enum GalraliaObjectType
{
    Chocolate,
    Coin,
    Gum,
    Shard,
    MiniChups
}
