/// <summary>
/// Sorting layers; a member's name is the sorting layer name.
/// </summary>
public class SortingLayersDictionary
{
    public enum Layer
    {
        GUI
    }
}
