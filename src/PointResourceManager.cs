/*
 * Maps integer point IDs to lists of resource paths without duplicate entries; a singleton set in
 * Awake serves these lookups to spawn points.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public struct PointResource
{
    public int PointID;
    public List<string> ResPath;
    public PointResource(int id)
    {
        PointID = id;
        ResPath = new List<string>();
    }
    public PointResource(int id, List<string> lst)
    {
        PointID = id;
        ResPath = lst;
    }

    public void AddPath(string path)
    {
        // Find returns null when the path is absent, so the path is added only if no equal entry
        // exists.
        if(string.IsNullOrEmpty(ResPath.Find((string a) =>
        {
            return a == path;
        })))
        {
            ResPath.Add(path);
        }
    }
}

public class PointResourceManager : MonoBehaviour
{
    public static PointResourceManager instance;
    
    public List<PointResource> _resources;

	#region Unity Callbacks
	void Awake ()
    {
	    instance = this;
    }
	#endregion

    public void AddNewItem(int id, string item)
    {
        PointResource res = _resources.Find((PointResource a)=>
        {
            return a.PointID == id;
        });
        if (!_resources.Exists((PointResource a) =>
        {
            return a.PointID == id;
        }))
        {
            res = new PointResource(id);
            _resources.Add(res);
        }
        // res may be a copy of the stored struct, but its list is the shared one, so the new path
        // reaches _resources.
        res.AddPath(item);
    }

    public List<string> GetResource(int id)
    {
        // For an unknown ID FirstOrDefault yields a default struct, so the result is null.
        return _resources.FirstOrDefault((PointResource a) =>
        {
            return a.PointID == id;
        }).ResPath;
    }
}
