// Stand-in for Smart Localization's LanguageManager: texts from Resources/Localization (Languages.txt, Language.<code>.txt).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class LanguageManager : MonoBehaviour
	{
		public const string ResourceFolder = "Localization/";
		public const string LanguagesListResource = ResourceFolder + "Languages";
		public const string LanguageResourcePrefix = ResourceFolder + "Language.";
		public const string DefaultLanguageCode = "en";

		private static LanguageManager _instance;
		private static string _deviceCulture = DefaultLanguageCode;

		private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
		private List<SmartCultureInfo> _supportedLanguages;

		static LanguageManager()
		{
			Host.Resetting += OnHostResetting;
		}

		/// <summary>Stand-in extra: the device's language code, e.g. "en" or "ru-RU" (default "en").</summary>
		public static string DeviceCulture
		{
			get { return _deviceCulture; }
			set { _deviceCulture = string.IsNullOrEmpty(value) ? DefaultLanguageCode : value; }
		}

		/// <summary>The one manager; created (on its own kept object, with English loaded) when there is none.</summary>
		public static LanguageManager Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject holder = new GameObject("LanguageManager");
					DontDestroyOnLoad(holder);
					_instance = holder.AddComponent<LanguageManager>();
					_instance.Initialize();
				}
				return _instance;
			}
		}

		public static bool HasInstance
		{
			get { return _instance != null; }
		}

		public event ChangeLanguageEventHandler OnChangeLanguage;

		/// <summary>The language whose texts are loaded.</summary>
		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		void Awake()
		{
			if (_instance == null)
			{
				_instance = this;
				Initialize();
			}
			else if (_instance != this)
			{
				Destroy(this);
			}
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}

		void Initialize()
		{
			if (CurrentlyLoadedCulture == null)
			{
				ChangeLanguage(DefaultLanguageCode);
			}
		}

		/// <summary>The text of the key in the current language, or null when the key is missing.</summary>
		public string GetTextValue(string key)
		{
			string value;
			if (key != null && _texts.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}

		public bool HasKey(string key)
		{
			return key != null && _texts.ContainsKey(key);
		}

		/// <summary>Loads that language's texts and raises OnChangeLanguage; an unsupported code changes nothing.</summary>
		public void ChangeLanguage(string languageCode)
		{
			SmartCultureInfo culture = Find(languageCode);
			if (culture == null)
			{
				Debug.LogError("LanguageManager: the language '" + languageCode + "' is not supported.");
				return;
			}
			TextAsset file = Resources.Load<TextAsset>(LanguageResourcePrefix + culture.languageCode);
			if (file == null)
			{
				Debug.LogError("LanguageManager: no language file " + LanguageResourcePrefix + culture.languageCode);
				return;
			}
			_texts.Clear();
			Parse(file.text, _texts);
			CurrentlyLoadedCulture = culture;
			if (OnChangeLanguage != null)
			{
				OnChangeLanguage(this);
			}
		}

		public void ChangeLanguage(SmartCultureInfo cultureInfo)
		{
			if (cultureInfo == null)
			{
				Debug.LogError("LanguageManager: ChangeLanguage(null).");
				return;
			}
			ChangeLanguage(cultureInfo.languageCode);
		}

		/// <summary>The supported language matching DeviceCulture ("ru-RU" matches "ru"), or null.</summary>
		public SmartCultureInfo GetSupportedSystemLanguage()
		{
			// Matches against DeviceCulture, which the host sets, while Smart Localization reads
			// the device's system language.
			SmartCultureInfo culture = Find(_deviceCulture);
			if (culture == null)
			{
				int dash = _deviceCulture.IndexOfAny(new[] { '-', '_' });
				if (dash > 0)
				{
					culture = Find(_deviceCulture.Substring(0, dash));
				}
			}
			return culture;
		}

		/// <summary>The code of GetSupportedSystemLanguage(), or "" when the device's language is not supported.</summary>
		public string GetSupportedSystemLanguageCode()
		{
			SmartCultureInfo culture = GetSupportedSystemLanguage();
			return culture == null ? string.Empty : culture.languageCode;
		}

		List<SmartCultureInfo> SupportedLanguages
		{
			get
			{
				if (_supportedLanguages == null)
				{
					_supportedLanguages = LoadLanguageList();
				}
				return _supportedLanguages;
			}
		}

		SmartCultureInfo Find(string languageCode)
		{
			if (string.IsNullOrEmpty(languageCode))
			{
				return null;
			}
			foreach (SmartCultureInfo culture in SupportedLanguages)
			{
				if (string.Equals(culture.languageCode, languageCode, StringComparison.OrdinalIgnoreCase))
				{
					return culture;
				}
			}
			return null;
		}

		static List<SmartCultureInfo> LoadLanguageList()
		{
			List<SmartCultureInfo> list = new List<SmartCultureInfo>();
			TextAsset file = Resources.Load<TextAsset>(LanguagesListResource);
			if (file == null)
			{
				Debug.LogError("LanguageManager: no language list " + LanguagesListResource);
				return list;
			}
			foreach (string rawLine in SplitLines(file.text))
			{
				string line = rawLine.Trim();
				if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
				{
					continue;
				}
				// code|English name|native name: the game needs the code only.
				list.Add(new SmartCultureInfo(line.Split('|')[0].Trim()));
			}
			return list;
		}

		static void Parse(string text, Dictionary<string, string> into)
		{
			foreach (string rawLine in SplitLines(text))
			{
				string line = rawLine.TrimStart();
				if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
				{
					continue;
				}
				int eq = line.IndexOf('=');
				if (eq <= 0)
				{
					continue;
				}
				string key = line.Substring(0, eq).Trim();
				string value = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
				into[key] = value;
			}
		}

		static string[] SplitLines(string text)
		{
			return (text ?? string.Empty).TrimStart('\uFEFF').Split('\n');
		}

		static void OnHostResetting()
		{
			_instance = null;
			_deviceCulture = DefaultLanguageCode;
		}
	}
}
