// Stand-in for 2D Toolkit's tk2dFontData: a font asset. Only its name matters here; Resources
// creates one for a '.fontdata' placeholder file.
public class tk2dFontData : UnityEngine.Object
{
    public tk2dFontData()
    {
    }
}
