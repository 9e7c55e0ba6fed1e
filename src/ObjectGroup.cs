/// <summary>
/// Group of a spawned prop. A goal with no GameID counts the props of its group; None means no
/// group.
/// </summary>
public enum ObjectGroup
{
    None,
    Bonus,
    Trees,
    Animals,
    Houses,
    Snowmen,
    Baloons,
    UFO
}
