// Stand-in for Unity's UnityEngine.SpriteRenderer: keeps its sprite, colour and flips; draws nothing.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = Color.white;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
