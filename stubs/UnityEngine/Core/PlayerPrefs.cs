// Stand-in for Unity's UnityEngine.PlayerPrefs: values in memory; Save()/Load() use prefs.json in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Values exist only in s_Values until Save writes them to prefs.json. Nothing is written when
	/// the host has not set persistentDataPath. Unity keeps PlayerPrefs in platform storage
	/// instead, such as the registry on Windows.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FileName = "prefs.json";
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>(StringComparer.Ordinal);

		public static void SetInt(string key, int value)
		{
			s_Values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return key != null && s_Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			s_Values[key] = value ?? "";
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return key != null && s_Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		/// <summary>Writes prefs.json into Application.persistentDataPath if the host set that folder.</summary>
		public static void Save()
		{
			if (!Application.PersistentDataPathSet)
				return;
			var json = new JObject();
			foreach (KeyValuePair<string, object> kv in All)
				json[kv.Key] = JToken.FromObject(kv.Value);
			string dir = Application.persistentDataPath;
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, FileName), json.ToString(Formatting.Indented));
		}

		/// <summary>Stand-in extra: replaces the values with prefs.json from persistentDataPath, if there is one.</summary>
		public static void Load()
		{
			if (!Application.PersistentDataPathSet)
				return;
			string file = Path.Combine(Application.persistentDataPath, FileName);
			if (!File.Exists(file))
				return;
			JObject json = JObject.Parse(File.ReadAllText(file));
			s_Values.Clear();
			foreach (JProperty p in json.Properties())
			{
				switch (p.Value.Type)
				{
					case JTokenType.Integer:
						s_Values[p.Name] = (int)p.Value;
						break;
					case JTokenType.Float:
						s_Values[p.Name] = (float)p.Value;
						break;
					default:
						s_Values[p.Name] = (string)p.Value ?? "";
						break;
				}
			}
		}

		/// <summary>Stand-in extra: every key and value (int, float or string), sorted by key.</summary>
		public static SortedDictionary<string, object> All
		{
			get { return new SortedDictionary<string, object>(s_Values, StringComparer.Ordinal); }
		}

		internal static void ClearMemory()
		{
			s_Values.Clear();
		}
	}
}
