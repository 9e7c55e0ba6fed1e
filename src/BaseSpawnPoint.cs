/*
 * Scene marker that holds a resource path and scale; subclasses may override ResPath.
 */
using UnityEngine;

public class BaseSpawnPoint : MonoBehaviour
{
	public string ResourcesPath;
    public Vector3 PointScale;
    public bool IgnoreScale;
    public virtual string ResPath
    {
        get
        {
            return ResourcesPath;
        }
    }
}
