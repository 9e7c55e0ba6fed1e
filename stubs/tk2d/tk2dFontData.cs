// Stand-in for 2D Toolkit's tk2dFontData: a font asset (only its name matters).
public class tk2dFontData : UnityEngine.Object
{
	public tk2dFontData()
	{
	}
}
