using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads objects saved as XML from TextAssets in Resources.
/// </summary>
public static class XMLWorker
{
    /// <summary>
    /// Deserializes the TextAsset <paramref name="name"/> into target. On a missing asset or bad
    /// XML, target keeps its value and onComplete gets false (or the error is thrown when
    /// throwOnError is true). onComplete may be null.
    /// </summary>
    public static void LoadFromResources<T>(string name, ref T target, bool throwOnError, Action<bool> onComplete)
    {
        bool isSuccess = false;

        var asset = Resources.Load<TextAsset>(name);
        if (asset == null)
        {
            if (throwOnError)
                throw new FileNotFoundException("no TextAsset in Resources: " + name);
            Debug.LogWarning("XMLWorker: no TextAsset " + name);
        }
        else
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (var reader = new StringReader(asset.text))
                {
                    target = (T)serializer.Deserialize(reader);
                }
                isSuccess = true;
            }
            catch (InvalidOperationException e)
            {
                if (throwOnError)
                    throw;
                Debug.LogWarning("XMLWorker: cannot read " + name + ": " + e.Message);
            }
        }

        if (onComplete != null)
            onComplete(isSuccess);
    }
}
