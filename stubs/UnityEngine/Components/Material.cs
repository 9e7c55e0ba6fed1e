// Stand-in for Unity's UnityEngine.Material: a named bag of shader properties (colours, floats, textures); renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private sealed class Properties
		{
			public readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>();
			public readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
			public readonly Dictionary<string, Texture> Textures = new Dictionary<string, Texture>();

			public void CopyFrom(Properties o)
			{
				foreach (KeyValuePair<string, Color> p in o.Colors) Colors[p.Key] = p.Value;
				foreach (KeyValuePair<string, float> p in o.Floats) Floats[p.Key] = p.Value;
				foreach (KeyValuePair<string, Texture> p in o.Textures) Textures[p.Key] = p.Value;
			}
		}

		// The property bag; a copy made by Instantiate (which shares it at first) takes its own on first use.
		[NonSerialized] private Properties m_Props = new Properties();
		[NonSerialized] private Material m_PropsOwner;

		// The renderer whose own copy this is (Renderer.material), if any.
		[NonSerialized] internal Renderer m_Owner;

		private Properties P
		{
			get
			{
				if ((object)m_PropsOwner != (object)this)
				{
					Properties own = new Properties();
					if (m_Props != null)
					{
						own.CopyFrom(m_Props);
					}
					m_Props = own;
					m_PropsOwner = this;
					m_Owner = null;
				}
				return m_Props;
			}
		}

		public Material()
		{
		}

		public Material(Material source)
		{
			if (source == null)
			{
				return;
			}
			name = source.name;
			P.CopyFrom(source.P);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		// With no shader to ask, a property exists once it is set; _Color and _MainTex always exist.
		public bool HasProperty(string propertyName)
		{
			if (propertyName == "_Color" || propertyName == "_MainTex")
			{
				return true;
			}
			return P.Colors.ContainsKey(propertyName) || P.Floats.ContainsKey(propertyName) || P.Textures.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color value) { P.Colors[propertyName] = value; }

		public Color GetColor(string propertyName)
		{
			Color c;
			if (P.Colors.TryGetValue(propertyName, out c))
			{
				return c;
			}
			return propertyName == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f);
		}

		public void SetFloat(string propertyName, float value) { P.Floats[propertyName] = value; }

		public void SetTexture(string propertyName, Texture value) { P.Textures[propertyName] = value; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return P.Textures.TryGetValue(propertyName, out t) ? t : null;
		}
	}
}
