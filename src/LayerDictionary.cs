/// <summary>
/// Layer numbers of the scenes' layers.
/// </summary>
public class LayerDictionary
{
    public enum Layer
    {
        GUI = 5
    }
}
