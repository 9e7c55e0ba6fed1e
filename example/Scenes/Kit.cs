using UnityEngine;

/// <summary>Small helpers the scene builders share.</summary>
public static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, Vector3 localPosition = default(Vector3))
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields by the prefab loader's rules.</summary>
    public static T Add<T>(GameObject go, string json = null) where T : Component
    {
        var component = go.AddComponent<T>();
        if (json != null)
        {
            Host.SetJson(component, json);
        }
        return component;
    }

    /// <summary>A tk2d sprite with its collection's sprite names (the first one shown).</summary>
    public static tk2dSprite Sprite(GameObject go, params string[] names)
    {
        return Add<tk2dSprite>(go, "{\"spriteNames\":[\"" + string.Join("\",\"", names) + "\"]}");
    }

    /// <summary>A new object with a tk2d text showing a localization key's text in the current language.</summary>
    public static GameObject Label(string name, Transform parent, string key, Vector3 localPosition = default(Vector3))
    {
        var go = Obj(name, parent, localPosition);
        Add<tk2dTextMesh>(go);
        Add<LocalizedTextMesh>(go, "{\"_localizationKey\":\"" + key + "\"}");
        return go;
    }

    public static GameObject Prefab(string path, Transform parent = null)
    {
        var go = (GameObject)Object.Instantiate(Resources.Load<GameObject>(path));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }
}
