/// <summary>
/// Two kinds of shop item as enum values: Coins and MiniTorvoto.
/// </summary>
public enum ShopitemType
{
    Coins,
    MiniTorvoto
}
