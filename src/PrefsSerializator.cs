/*
 * Thin wrappers over PlayerPrefs for int and string values. Load and LoadString return the given
 * default when the key is absent. Nothing here calls PlayerPrefs.Save.
 */
using UnityEngine;

public class PrefsSerializator
{
    public static void Save(string prefsName, int value)
    {
        PlayerPrefs.SetInt(prefsName, value);
    }
    public static int Load(string prefsName, int defaultValue)
    {
        return PlayerPrefs.GetInt(prefsName, defaultValue);
    }
    public static void SaveString(string prefsName, string value)
    {
        PlayerPrefs.SetString(prefsName, value);
    }
    public static string LoadString(string prefsName, string defaultValue)
    {
        return PlayerPrefs.GetString(prefsName, defaultValue);
    }
}
