// Stand-in for Unity's UnityEngine.Sprite: a texture region with pivot and pixels-per-unit; draws nothing.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect = new Rect(0f, 0f, 2f, 2f);
        private Vector2 m_Pivot = new Vector2(1f, 1f);
        private float m_PixelsPerUnit = 100f;

        public Sprite()
        {
        }

        // pivot is relative to the rect (0..1), as in Unity; the sprite's pivot property is in pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.m_PixelsPerUnit = pixelsPerUnit;
            sprite.name = texture != null ? texture.name : "";
            return sprite;
        }
    }
}
