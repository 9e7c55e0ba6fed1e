// Stand-in for Unity's Object.Instantiate: deep clones of hierarchies, components and assets; Awake/OnEnable after.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Copies a GameObject's whole hierarchy or an asset, handing Serializer a map from each
	/// original to its copy. For a component, the component's whole object is copied and the
	/// matching copy is returned. An exception while copying one component's fields is logged, and
	/// the remaining components are still copied. Awake and OnEnable of the copies run in EndDefer,
	/// before Instantiate returns, as in Unity.
	/// </summary>
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map;
			if (original is GameObject go)
				return CloneTree(go, position, rotation, out map);
			if (original is Component comp)
			{
				CloneTree(comp.m_GameObject, position, rotation, out map);
				return (Object)map[comp];
			}
			return CloneAsset(original);
		}

		static GameObject CloneTree(GameObject original, Vector3? position, Quaternion? rotation, out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.BeginDefer();
			try
			{
				var pairs = new List<KeyValuePair<Component, Component>>();
				GameObject root = CreateCopy(original, null, map, pairs);
				root.m_Name = original.m_Name + "(Clone)";
				Transform ot = original.m_Transform, rt = root.m_Transform;
				rt.m_LocalPosition = ot.position;
				rt.m_LocalRotation = ot.rotation;
				rt.m_LocalScale = ot.m_LocalScale;
				foreach (KeyValuePair<Component, Component> p in pairs)
					CopyComponent(p.Key, p.Value, map);
				if (position.HasValue)
				{
					rt.position = position.Value;
					rt.rotation = rotation ?? Quaternion.identity;
				}
				return root;
			}
			finally
			{
				Engine.EndDefer();
			}
		}

		static GameObject CreateCopy(GameObject original, Transform parentClone, Dictionary<object, object> map,
			List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(original.m_Name);
			go.m_ActiveSelf = original.m_ActiveSelf;
			go.m_Tag = original.m_Tag;
			go.m_Layer = original.m_Layer;
			Transform t = go.m_Transform, ot = original.m_Transform;
			map[original] = go;
			map[ot] = t;
			if (parentClone != null)
			{
				t.m_Parent = parentClone;
				parentClone.m_Children.Add(t);
			}
			t.m_LocalPosition = ot.m_LocalPosition;
			t.m_LocalRotation = ot.m_LocalRotation;
			t.m_LocalScale = ot.m_LocalScale;
			foreach (Component c in original.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = go.AddComponentInternal(c.GetType(), false);
				if (copy == null)
					continue;
				if (c is Behaviour b)
					((Behaviour)copy).m_Enabled = b.m_Enabled;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in ot.m_Children.ToArray())
				if (!child.m_GameObject.m_Destroyed)
					CreateCopy(child.m_GameObject, t, map, pairs);
			return go;
		}

		static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
		{
			try
			{
				Serializer.CopyFieldValues(src, dst, map);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		/// <summary>A ScriptableObject (a new instance, then Awake/OnEnable) or another asset (a shallow copy), fields deep-copied.</summary>
		static Object CloneAsset(Object original)
		{
			var so = original as ScriptableObject;
			Object copy = so != null ? ScriptableObject.CreateRaw(original.GetType()) : original.ShallowCopy();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			map[original] = copy;
			Serializer.CopyFieldValues(original, copy, map);
			copy.m_Name = original.m_Name + "(Clone)";
			if (so != null)
				ScriptableObject.SendCreated((ScriptableObject)copy);
			return copy;
		}
	}
}
