/*
 * Pools instances of prefabs loaded from Resources, keyed by resource path. A request reuses an
 * available instance or instantiates a new one, then places it and sends it EnableCode. Unknown
 * paths are loaded first: asynchronously for a single spawn point, synchronously for a preset. On
 * each end-of-terrain event, pooled objects behind the player are deactivated and made available
 * again. Entries are structs, so lookups return copies, but the copies share the same lists, so
 * changes made through them reach the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePool : MonoBehaviour
{
    #region Singleton
    public static GamePool instance;
    #endregion

    #region Pool Structure
    [Serializable]
    private struct PooledCachedResource
    {
        public string Path;
        /// <summary>
        /// Taken from the prefab's AbstractCreatableObject, or empty when it has none; Free and
        /// RequestCoinAt look entries up by it.
        /// </summary>
        public string GameID;
        public GameObject LoadedPrefab;
        public List<GameObject> Avaliable;
        public List<GameObject> InUse;

        public PooledCachedResource(string pth, GameObject loaded)
        {
            Path = pth;
            LoadedPrefab = loaded;
            if (LoadedPrefab.GetComponent<AbstractCreatableObject>() != null)
                GameID = LoadedPrefab.GetComponent<AbstractCreatableObject>().GameID;
            else
                GameID = string.Empty;
            Avaliable = new List<GameObject>();
            InUse = new List<GameObject>();
        }

        private Vector3 RNDScale() { return Vector3.one * UnityEngine.Random.Range(0.5f, 2f); }
        private Vector3 RNDRotation() { return Vector3.up * UnityEngine.Random.Range(-180f, 180f); }

        public void GetObjects(BaseSpawnPoint sp)
        {
            GameObject tempObj = null;
            PrepareObjects(ref tempObj);
            // The spawn point's scale is applied unless it opts out; otherwise the instance keeps
            // whatever scale it already had.
            if (!sp.IgnoreScale)
                tempObj.transform.localScale = sp.PointScale;
            tempObj.SetActive(true);
            tempObj.transform.position = sp.transform.position;
            tempObj.transform.localRotation = sp.transform.localRotation;
            // SendMessage with default options logs an error if no component on the object has an
            // EnableCode method.
            tempObj.SendMessage("EnableCode");
        }

        public void GetObjects(Vector3 newPos, bool rndScale = false)
        {
            GameObject tempObj = null;
            PrepareObjects(ref tempObj);
            tempObj.SetActive(true);
            tempObj.transform.position = newPos;
            // Uniform random scale between 0.5 and 2; without it a reused instance keeps its
            // previous scale, while rotation is always a random yaw.
            if(rndScale)
                tempObj.transform.localScale = RNDScale();
            tempObj.transform.rotation = Quaternion.Euler(RNDRotation());
            tempObj.SendMessage("EnableCode");
        }

        /// <summary>
        /// Takes the first available instance or, when none is left, instantiates a new one; either
        /// way it is recorded as in use.
        /// </summary>
        private void PrepareObjects(ref GameObject tempObj)
        {
            if (Avaliable.Count == 0)
            {
                tempObj = CreatedGameObject();
                InUse.Add(tempObj);
            }
            else
            {
                tempObj = Avaliable[0];
                Avaliable.Remove(tempObj);
                InUse.Add(tempObj);
            }
        }
        /// <summary>
        /// Removes the matching instance from the in-use list only; it is neither deactivated nor
        /// put back as available.
        /// </summary>
        public void FreeObject(GameObject g)
        {
            GameObject temp = InUse.Find((GameObject a) =>
            {
                return a.GetInstanceID() == g.GetInstanceID();
            });
            InUse.Remove(temp);
        }
        public void ReuseObject(GameObject g)
        {
            g.SetActive(false);
            InUse.Remove(g);
            Avaliable.Add(g);
        }

        public void ReuseObject()
        {
            // Objects whose z lies behind the player's z are collected first and then reused, so
            // InUse is not changed while FindAll is scanning it.
            List<GameObject> forReusing = InUse.FindAll((GameObject a) =>
            {
                return a.transform.position.z < ProtoPlayer.instance.PlayerPosZ;
            });
            foreach (GameObject item in forReusing)
            {
                ReuseObject(item);
            }
        }
        private GameObject CreatedGameObject()
        {
            return GameObject.Instantiate(LoadedPrefab);
        }
    }
    #endregion

    #region Exposed Pool Fields
    [SerializeField]
    private List<PooledCachedResource> _resources = new List<PooledCachedResource>();
    #endregion

    #region Unity Inspector Callbacks
    private void Start()
    {
        instance = this;
    }
    private void OnEnable()
    {
        ProtoPlayer.instance.OnEndOfTerrain += OnEndOfTerrainCallback;
    }
    private void OnDisable()
    {
        ProtoPlayer.instance.OnEndOfTerrain -= OnEndOfTerrainCallback;
    }
    #endregion

    #region Public Pool Commands
    public void Request(BaseSpawnPoint sp)
    {
        PooledCachedResource res = _resources.Find((PooledCachedResource a) =>
        {
            return a.Path == sp.ResPath;
        });
        // A failed Find yields a default entry whose Path is null, which is how a missing entry is
        // detected.
        if (!string.IsNullOrEmpty(res.Path))
        {
            res.GetObjects(sp);
        }
        else
        {
            StartCoroutine(LoadResource(sp));
        }
    }
    public void Request(BaseSpawnPoint[] preset)
    {
        LoadResource(preset);
    }
    public void Request(string path, Vector3 newPosition, bool rndScale = false)
    {
        PooledCachedResource res = _resources.Find((PooledCachedResource a) =>
        {
            return a.Path == path;
        });
        // Unlike the spawn-point overload, this does nothing when the path has not been loaded
        // yet.
        if(!string.IsNullOrEmpty(res.Path))
            res.GetObjects(newPosition,rndScale);
    }
    public void RequestCoinAt(Vector3 newPos)
    {
        PooledCachedResource res = _resources.Find((PooledCachedResource a) =>
        {
            return a.GameID == "Coin0";
        });
        if (!string.IsNullOrEmpty(res.Path))
            res.GetObjects(newPos);
    }
    public void Free(GameObject go, string gameID)
    {
        PooledCachedResource res = _resources.Find((PooledCachedResource a) =>
        {
            return a.GameID == gameID;
        });
        res.FreeObject(go);

    }
    #endregion

    #region Callbacks
    private void OnEndOfTerrainCallback()
    {
        foreach (PooledCachedResource item in _resources)
        {
            item.ReuseObject();
        }
    }
    #endregion
    #region Commands
    private IEnumerator LoadResource(BaseSpawnPoint sp)
    {
        ResourceRequest req = Resources.LoadAsync(sp.ResPath);
        yield return req;
        // Runs after the asynchronous load completes; the asset is cast to GameObject and the new
        // entry then serves the requesting spawn point.
        PooledCachedResource newRes = new PooledCachedResource(sp.ResPath, (GameObject)req.asset);
        _resources.Add(newRes);
        newRes.GetObjects(sp);
    }
    private void LoadResource(BaseSpawnPoint []preset)
    {
        
        foreach (BaseSpawnPoint item in preset)
        {
            string cachedResPath = item.ResPath;
            PooledCachedResource res = _resources.Find((PooledCachedResource a) =>
            {
                return a.Path == cachedResPath;
            });
            if (!string.IsNullOrEmpty(res.Path))
            {
                res.GetObjects(item);
            }
            else
            {
                // Loads synchronously, so later points in the same preset find the entry already
                // cached.
                UnityEngine.Object request = Resources.Load(cachedResPath);
                PooledCachedResource newRes = new PooledCachedResource(cachedResPath, (GameObject)request);
                _resources.Add(newRes);
                newRes.GetObjects(item);
            }
        }
        
    }
    #endregion
}
