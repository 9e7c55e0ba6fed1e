// Stand-in for 2D Toolkit's tk2dBaseSprite: sprite id/name, colour and scale of a sprite. Draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>Stand-in extra: the collection's sprite names by id; SetSprite(name) adds an unknown name.</summary>
	public List<string> spriteNames = new List<string>();

	[SerializeField]
	private int _spriteId;
	[SerializeField]
	private Color _color = Color.white;
	[SerializeField]
	private Vector3 _scale = Vector3.one;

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

	/// <summary>Stand-in extra: the shown sprite's name, or "#id" when names are not known.</summary>
	public string CurrentSprite
	{
		get
		{
			if (spriteNames != null && _spriteId >= 0 && _spriteId < spriteNames.Count && !string.IsNullOrEmpty(spriteNames[_spriteId]))
			{
				return spriteNames[_spriteId];
			}
			return "#" + _spriteId;
		}
	}

	public void SetSprite(int newSpriteId)
	{
		_spriteId = newSpriteId;
	}

	public void SetSprite(string spriteName)
	{
		if (spriteNames == null)
		{
			spriteNames = new List<string>();
		}
		int id = spriteNames.IndexOf(spriteName);
		if (id < 0)
		{
			spriteNames.Add(spriteName);
			id = spriteNames.Count - 1;
		}
		_spriteId = id;
	}
}
