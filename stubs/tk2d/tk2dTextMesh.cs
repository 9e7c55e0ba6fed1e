// Stand-in for 2D Toolkit's tk2dTextMesh: text, colour, scale, line spacing and font of a text. Draws nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField]
	private string _text = "";
	[SerializeField]
	private Color _color = Color.white;
	[SerializeField]
	private Vector3 _scale = Vector3.one;
	[SerializeField]
	private float _lineSpacing;
	[SerializeField]
	private tk2dFontData _font;

	public string text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public float LineSpacing
	{
		get { return _lineSpacing; }
		set { _lineSpacing = value; }
	}

	public tk2dFontData font
	{
		get { return _font; }
		set { _font = value; }
	}

	/// <summary>tk2d rebuilds the mesh here; the stand-in keeps its values as they are.</summary>
	public void Commit()
	{
	}
}
