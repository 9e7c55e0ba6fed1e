// Stand-in for Unity's UnityEngine.ScriptableObject: a data asset loaded from a .asset file.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Makes ScriptableObjects by type and runs Awake then OnEnable, logging exceptions.
	/// </summary>
	public class ScriptableObject : Object
	{
		internal static ScriptableObject CreateRaw(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("'" + type + "' is not a ScriptableObject type");
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}

		internal static void SendCreated(ScriptableObject so)
		{
			ScriptInfo info = ScriptInfo.Get(so.GetType());
			try
			{
				if (info.Awake != null)
					info.Awake.Call(so, null);
				if (info.OnEnable != null)
					info.OnEnable.Call(so, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
