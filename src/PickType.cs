/// <summary>
/// What a ProtoPickableBase gives the player when picked.
/// </summary>
public enum PickType
{
    Coin,
    Gum,
    CHFragment,
    MiniTorvoto,
    Chocolate
}
