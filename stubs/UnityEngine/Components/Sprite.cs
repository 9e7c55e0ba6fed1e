// Stand-in for Unity's UnityEngine.Sprite: a named sprite; draws nothing.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.name = texture != null ? texture.name : "";
			return sprite;
		}
	}
}
