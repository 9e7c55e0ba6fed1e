/// <summary>
/// Immutable pair of a shop item type and a count, set once by the constructor.
/// </summary>
public sealed class ShopItem
{
    public ShopItem(ShopitemType reqItem, int reqCount)
    {
        Item = reqItem;
        Count = reqCount;
    }

    public ShopitemType Item { get; private set; }
    public int Count { get; private set; }
}
