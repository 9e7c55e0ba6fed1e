// Stand-in for Unity UI's UnityEngine.UI.Text: a component holding a string (and its look); draws nothing.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[SerializeField] protected string m_Text = "";
		[SerializeField] private Color m_Color = Color.white;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
