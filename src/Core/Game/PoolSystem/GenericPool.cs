using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of instances of one prefab. GetObjectFromPool hands out an active instance, creating one
/// when the pool is empty; ReleaseObject deactivates it and keeps it for the next call.
/// </summary>
public class GenericPool<T> where T : Component
{
    private readonly GameObject _prefab;
    private readonly Stack<T> _freeObjects = new Stack<T>();

    public GenericPool(GameObject prefab)
        : this(prefab, 0)
    {
    }

    /// <summary>
    /// Creates initialCount inactive instances at once.
    /// </summary>
    public GenericPool(GameObject prefab, int initialCount)
    {
        _prefab = prefab;

        for (int i = 0; i < initialCount; i++)
        {
            var created = CreateObject();
            created.gameObject.SetActive(false);
            _freeObjects.Push(created);
        }
    }

    public T GetObjectFromPool()
    {
        T pooled = null;

        // An instance destroyed while it sat in the pool (e.g. by a scene load) is skipped.
        while (pooled == null && _freeObjects.Count > 0)
        {
            pooled = _freeObjects.Pop();
        }

        if (pooled == null)
        {
            pooled = CreateObject();
        }

        pooled.gameObject.SetActive(true);
        return pooled;
    }

    public void ReleaseObject(T pooledObject)
    {
        if (pooledObject == null)
            return;

        pooledObject.gameObject.SetActive(false);
        _freeObjects.Push(pooledObject);
    }

    private T CreateObject()
    {
        var instance = (GameObject)Object.Instantiate(_prefab);
        return instance.GetComponent<T>();
    }
}
