// Stand-in for Unity's UnityEngine.Renderer and MeshRenderer: draws nothing, keeps its materials, sorting and enabled state.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material[] m_Materials = new Material[0];
		[SerializeField] private string m_SortingLayerName = "Default";
		[SerializeField] private int m_SortingOrder;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		internal override bool EnabledFlag
		{
			get { return m_Enabled; }
		}

		public string sortingLayerName
		{
			get { return m_SortingLayerName; }
			set { m_SortingLayerName = value; }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetSlot(0, value); }
		}

		// Like Unity: the first access gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (m_Materials == null || m_Materials.Length == 0)
				{
					SetSlot(0, null);
				}
				return Instance(0);
			}
			set
			{
				SetSlot(0, value);
			}
		}

		public Material[] materials
		{
			get
			{
				int count = m_Materials == null ? 0 : m_Materials.Length;
				Material[] result = new Material[count];
				for (int i = 0; i < count; i++)
				{
					result[i] = Instance(i);
				}
				return result;
			}
		}

		// The array is replaced, never written in place: a clone may share it.
		private void SetSlot(int index, Material value)
		{
			Material[] copy = m_Materials == null ? new Material[0] : (Material[])m_Materials.Clone();
			if (copy.Length <= index)
			{
				Array.Resize(ref copy, index + 1);
			}
			copy[index] = value;
			m_Materials = copy;
		}

		private Material Instance(int index)
		{
			Material shared = m_Materials[index];
			if (shared != null && (object)shared.m_Owner == (object)this)
			{
				return shared;
			}
			Material own = shared == null ? new Material() : new Material(shared);
			own.name = (shared == null ? "Default-Material" : shared.name) + " (Instance)";
			own.m_Owner = this;
			SetSlot(index, own);
			return own;
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
