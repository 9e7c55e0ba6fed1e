// Stand-in for Unity's UnityEngine.Resources: JSON prefabs and assets, TextAssets and art placeholders from Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Resources are read at run time from files in the output's Resources folder. Prefabs and
	/// .asset files are JSON documents naming types and fields, not Unity's serialized assets, and
	/// each file is built once and cached. The index of paths without extensions is built on first
	/// use and kept until ClearCache.
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, List<string>> s_Index;
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.Ordinal);
		static readonly HashSet<string> s_TextExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt"
		};

		enum Kind { Prefab, Asset, Text, Art }

		/// <summary>The folder resources are read from (the output's Resources/).</summary>
		public static string RootFolder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			Type type = systemTypeInstance ?? typeof(Object);
			List<string> files;
			if (!Index().TryGetValue(Normalize(path), out files))
				return null;
			string file = Pick(files, type);
			if (file == null)
				return null;
			try
			{
				return LoadFile(file, type);
			}
			catch (Exception e)
			{
				Debug.LogError("Resources.Load(\"" + path + "\"): " + e.Message);
				return null;
			}
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var request = new ResourceRequest(path, type ?? typeof(Object));
			Engine.AddAsync(request);
			return request;
		}

		internal static void ClearCache()
		{
			s_Cache.Clear();
			s_Index = null;
		}

		// ------------------------------------------------------------ files

		static string Normalize(string path)
		{
			return path.Replace('\\', '/').Trim().Trim('/');
		}

		/// <summary>The file's path under RootFolder, with forward slashes.</summary>
		static string Relative(string file)
		{
			return Path.GetRelativePath(RootFolder, file).Replace('\\', '/');
		}

		static Dictionary<string, List<string>> Index()
		{
			if (s_Index != null)
				return s_Index;
			var index = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
			string root = RootFolder;
			if (Directory.Exists(root))
			{
				var files = new List<string>(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
				files.Sort(StringComparer.Ordinal);
				foreach (string file in files)
				{
					if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
						continue;
					string rel = Relative(file);
					string dir = Path.GetDirectoryName(rel);
					string key = Path.GetFileNameWithoutExtension(rel);
					if (!string.IsNullOrEmpty(dir))
						key = dir.Replace('\\', '/') + "/" + key;
					List<string> list;
					if (!index.TryGetValue(key, out list))
						index[key] = list = new List<string>();
					list.Add(file);
				}
			}
			s_Index = index;
			return index;
		}

		static Kind KindOf(string file)
		{
			string ext = Path.GetExtension(file);
			if (ext.Equals(".prefab", StringComparison.OrdinalIgnoreCase))
				return Kind.Prefab;
			if (ext.Equals(".asset", StringComparison.OrdinalIgnoreCase))
				return Kind.Asset;
			if (s_TextExtensions.Contains(ext))
				return Kind.Text;
			return Kind.Art;
		}

		static string Pick(List<string> files, Type type)
		{
			Kind[] order;
			if (type == typeof(Object))
				order = new[] { Kind.Prefab, Kind.Asset, Kind.Text, Kind.Art };
			else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				order = new[] { Kind.Prefab };
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
				order = new[] { Kind.Asset };
			else if (type == typeof(TextAsset))
				order = new[] { Kind.Text };
			else
				order = new[] { Kind.Art, Kind.Asset };
			foreach (Kind k in order)
				foreach (string f in files)
					if (KindOf(f) == k && (type == typeof(Object) || k != Kind.Art || ArtType(f, type) != null))
						return f;
			return null;
		}

		static Object LoadFile(string file, Type type)
		{
			switch (KindOf(file))
			{
				case Kind.Prefab:
					GameObject go = LoadPrefab(file);
					if (go != null && typeof(Component).IsAssignableFrom(type))
						return go.GetComponent(type);
					return go;
				case Kind.Asset:
					Object asset = LoadAsset(file);
					return asset != null && type.IsInstanceOfType(asset) ? asset : null;
				case Kind.Text:
					return Cached(file, () => new TextAsset(File.ReadAllBytes(file)) { m_Name = Path.GetFileNameWithoutExtension(file) });
				default:
					// Art files are never read. Each gives a placeholder made with the type's
					// parameterless constructor and named after the file; for example, a .png
					// asked for as Object becomes an empty Texture2D. Unity instead returns the
					// imported asset with its real content.
					Type t = ArtType(file, type);
					if (t == null)
						return null;
					return Cached(file + "|" + t.FullName, () =>
					{
						var o = (Object)Activator.CreateInstance(t);
						o.name = Path.GetFileNameWithoutExtension(file);
						return o;
					});
			}
		}

		static Object Cached(string key, Func<Object> make)
		{
			Object o;
			if (s_Cache.TryGetValue(key, out o))
				return o;
			o = make();
			s_Cache[key] = o;
			return o;
		}

		/// <summary>The type a placeholder file is made as: the requested one if possible, else the extension's default.</summary>
		static Type ArtType(string file, Type requested)
		{
			if (requested != null && requested != typeof(Object) && !requested.IsAbstract
				&& requested.GetConstructor(Type.EmptyTypes) != null && !typeof(Component).IsAssignableFrom(requested)
				&& requested != typeof(GameObject))
				return requested;
			string name;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
				case ".jpeg":
				case ".tga":
				case ".psd":
					name = "UnityEngine.Texture2D";
					break;
				case ".mat":
					name = "UnityEngine.Material";
					break;
				case ".wav":
				case ".mp3":
				case ".ogg":
					name = "UnityEngine.AudioClip";
					break;
				case ".fontdata":
					name = "tk2dFontData";
					break;
				case ".ttf":
				case ".otf":
					name = "UnityEngine.Font";
					break;
				default:
					return null;
			}
			Type t = Serializer.FindType(name);
			if (t == null || (requested != null && !requested.IsAssignableFrom(t)))
				return null;
			return t;
		}

		// ------------------------------------------------------------ prefabs and assets

		static GameObject LoadPrefab(string file)
		{
			Object cached;
			if (s_Cache.TryGetValue(file, out cached))
				return (GameObject)cached;
			string source = Relative(file);
			JObject json = JObject.Parse(File.ReadAllText(file));
			Engine.AssetDepth++;
			try
			{
				var pending = new List<KeyValuePair<Component, JObject>>();
				GameObject root = BuildObject(json, null, pending, source, Path.GetFileNameWithoutExtension(file));
				s_Cache[file] = root;
				var ctx = new LoadContext { Root = root, Source = source };
				foreach (KeyValuePair<Component, JObject> p in pending)
					Serializer.ApplyFields(p.Key, p.Value, ctx, false);
				foreach (Component c in root.GetComponentsInChildren<Component>(true))
					Serializer.Normalize(c);
				return root;
			}
			finally
			{
				Engine.AssetDepth--;
			}
		}

		static GameObject BuildObject(JObject j, Transform parent, List<KeyValuePair<Component, JObject>> pending, string source, string defaultName)
		{
			var go = new GameObject((string)j["name"] ?? defaultName);
			if (j["active"] != null)
				go.m_ActiveSelf = (bool)j["active"];
			if (j["tag"] != null)
				go.tag = (string)j["tag"];
			if (j["layer"] != null)
				go.m_Layer = (int)j["layer"];
			Transform t = go.m_Transform;
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			var ctx = new LoadContext { Source = source };
			if (j["position"] != null)
				t.m_LocalPosition = (Vector3)Serializer.ReadValue(j["position"], typeof(Vector3), ctx, 0);
			if (j["rotation"] != null)
				t.m_LocalRotation = (Quaternion)Serializer.ReadValue(j["rotation"], typeof(Quaternion), ctx, 0);
			if (j["scale"] != null)
				t.m_LocalScale = (Vector3)Serializer.ReadValue(j["scale"], typeof(Vector3), ctx, 0);
			if (j["components"] is JArray comps)
			{
				foreach (JToken ct in comps)
				{
					var cj = ct as JObject;
					if (cj == null)
						continue;
					string typeName = (string)cj["type"];
					Type type = Serializer.FindType(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type))
					{
						Debug.LogError(source + ": unknown component type '" + typeName + "' on '" + go.name + "'");
						continue;
					}
					Component c = type == typeof(Transform) ? t : go.AddComponentInternal(type, false);
					if (c == null)
						continue;
					if (c is Behaviour b && cj["enabled"] != null)
						b.m_Enabled = (bool)cj["enabled"];
					if (cj["fields"] is JObject fields)
						pending.Add(new KeyValuePair<Component, JObject>(c, fields));
				}
				foreach (Component c in go.m_Components.ToArray())
					go.AddRequired(c.GetType());
			}
			if (j["children"] is JArray children)
				foreach (JToken child in children)
					if (child is JObject cj)
						BuildObject(cj, t, pending, source, "GameObject");
			return go;
		}

		static Object LoadAsset(string file)
		{
			Object cached;
			if (s_Cache.TryGetValue(file, out cached))
				return cached;
			string source = Relative(file);
			JObject json = JObject.Parse(File.ReadAllText(file));
			string typeName = (string)json["type"];
			Type type = Serializer.FindType(typeName);
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Debug.LogError(source + ": unknown ScriptableObject type '" + typeName + "'");
				return null;
			}
			ScriptableObject so = ScriptableObject.CreateRaw(type);
			so.m_Name = Path.GetFileNameWithoutExtension(file);
			s_Cache[file] = so;
			// Fields are applied from JSON here, whereas Unity deserializes its own .asset format.
			Serializer.ApplyFields(so, json["fields"] as JObject, new LoadContext { Source = source }, false);
			Serializer.Normalize(so);
			ScriptableObject.SendCreated(so);
			return so;
		}
	}
}
