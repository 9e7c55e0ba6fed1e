/*
 * Spawns a terrain block's content from fixed spawn points and from a random grid, one object per
 * frame, using coroutines. Each path goes through InstantiateObject. That method uses a GlobalPool
 * object when the pool has the path. It routes the paths listed in _pooled to GamePool. Anything
 * else is loaded from Resources, with each prefab cached by path. Pooled objects are tracked in
 * _pooledObjects and instantiated ones in _createdObjects, so that CleanObjects and
 * DisposeEContent can remove them later. Awake caches this block's grid by GUIDstring from the
 * loader's grid collections, so the loader must be set up before this runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Core.Game.ObjectSystem;
using Core.Game.PoolSystem;

public class TerrainPointBuild : AbstractTerrainElement
{
	const string _elkaPath = "Environment/Elka/Elka";
	const string _coinPath = "Coins/Coin0";

	public int BuildDifficulty = 1;

	public string GUIDstring;

	[SerializeField] List<BaseSpawnPoint> _points;

	private ProtoGameParamsLoader _loadedParams;

	private TerrainGridCollection cachedLoadedGrid;

	/// <summary>
	/// Being a struct, a missing entry from FirstOrDefault comes back with a null Path, which
	/// InstantiateObject tests for.
	/// </summary>
	private struct CachedResource{
		public string Path;
		public GameObject LoadedPrefab;

		public CachedResource(string p, GameObject prefab)
		{
			Path = p;
			LoadedPrefab = prefab;
		}
	}

	private GlobalPool _poolManager {get {return GlobalPool.instance; }} 

	private List<CachedResource> _loadedResources = new List<CachedResource>();

	private List<GameObject> _createdObjects = new List<GameObject>();

	/// <summary>
	/// Paths listed here bypass Resources loading and are sent to GamePool when GlobalPool lacks
	/// them.
	/// </summary>
	private List<string> _pooled = new List<string>();

	private Vector3 RNDScale()
	{
		// Uniform scale, so every axis gets the same factor, between 0.7 and 2.0.
		return Vector3.one * UnityEngine.Random.Range (0.7f, 2.0f);
	}

	private Vector3 RNDRotation()
	{
		return Vector3.up * UnityEngine.Random.Range (-90f, 90f);
	}

	private GameTerrainGrid cachedGameGrid = new GameTerrainGrid();

	private List<AbstractGalraliaObject> _pooledObjects = new List<AbstractGalraliaObject>();

	/// <summary>
	/// GetSpawnModifier divides a table entry's create count by the value here; with every value 1,
	/// the counts are unchanged.
	/// </summary>
	private Dictionary<string, int> _bonusNamesMap = new Dictionary<string, int>(){
		{"MiniChups", 1},
		{"Shard", 1},
		{"Gum", 1},
		{"Chocolate", 1}
	};
	//api
	public void SetGUID(string newGuid)
	{
		GUIDstring = newGuid;
	}

	/// <summary>
	/// Empty because content for this element is created through the overload that takes a
	/// TableObjectCollection.
	/// </summary>
	public override void RandomizeContent ()
	{
		
	}

	public void RandomizeContent(ref TableObjectCollection objCollection)
	{
		CreateObjects (ref objCollection);
	}

	public void CleanObjects(string tag = "Pest")
	{
		int dbg = 0;
		if (_createdObjects != null) {
			foreach (GameObject gobj in _createdObjects) {
				if (gobj != null) {
					// Only objects with the matching tag are removed: instantiated ones are
					// destroyed and pooled ones are returned through Free.
					if (gobj.tag == tag) {
						Destroy (gobj);
						dbg++;
					}
				}
			}
		}

		if (_pooledObjects != null) {
			foreach (AbstractGalraliaObject poolObj in _pooledObjects) {
				if (poolObj != null) {
					if (poolObj.tag == tag) {
						poolObj.Free ();
						dbg++;
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Destroys only the objects in _createdObjects; pooled objects in _pooledObjects are not freed
	/// here.
	/// </summary>
	public override void DisposeEContent ()
	{

		if (_createdObjects != null) {
			foreach (GameObject gobj in _createdObjects) {
				if (gobj != null) {
					Destroy (gobj);
				}
			}

		}
	}

	void Awake()
	{
		_pooled.Add (_elkaPath);
		_pooled.Add (_coinPath);

		_loadedParams = ProtoGameParamsLoader.instance;

		CacheGrid ();
	}
		
	private void CreateObjects (ref TableObjectCollection objCollection)
	{
		// The lists are reset before both coroutines start, so they track only this rebuild's
		// objects.
		_createdObjects.Clear ();
		_pooledObjects.Clear ();
		StartCoroutine (CreateObjectsFromPoints ());
		StartCoroutine (CreateObjectsFromGrids (objCollection));
	}
		
	private void CacheGrid()
	{
		// Looks for the first collection that knows this GUID, then takes that collection's grid
		// for it.
		cachedLoadedGrid = _loadedParams._gridCollections.Find (a => a.GuidExist (GUIDstring));
		if (cachedLoadedGrid != null) {
			cachedGameGrid = cachedLoadedGrid.GetGameGridByGUID (GUIDstring);
		} else {
			Debug.LogError ("something  wrong with load grid at tblock " + transform.name);
		}
	}

	IEnumerator	CreateObjectsFromPoints()
	{
		foreach (BaseSpawnPoint sp in _points) {
			StartCoroutine (InstantiateObject (sp.ResPath, sp.transform.position, sp));
			// Waits one frame between spawn points to spread the instantiation cost.
			yield return new WaitForEndOfFrame ();
		}
	}

	IEnumerator CreateObjectsFromGrids(TableObjectCollection objCollection)
	{

		if (cachedGameGrid != null) {
			
			GameTerrainGrid tempGameGrid = new GameTerrainGrid ();
			tempGameGrid = cachedGameGrid;

			for (int i = 0; i < objCollection.GetObjectsCount(); i++) {
				int createCount = objCollection.Objects [i].GetCreateCount ();
				if (createCount > 0) {

					// Integer division: names missing from _bonusNamesMap get a modifier of 1.
					for (int j = 0; j <createCount/GetSpawnModifier(objCollection.Objects[i].objName);j++) {
						string path = objCollection.Objects [i].GetPath ();
						bool scale = objCollection.Objects [i].IsRandomScale;
						// Position is the block origin plus a random grid cell plus a random
						// offset inside it.
						Vector3 newPosition = transform.position + tempGameGrid.GetRandomCell () + tempGameGrid.GetRandomPositionOffset ();
						StartCoroutine (InstantiateObject (path, newPosition, null, scale));
						yield return new WaitForEndOfFrame ();
					}
				}
			}

		} else {
			Debug.LogError ("cachedGrid is null at tblock " + transform.name);
		}
	}

	IEnumerator InstantiateObject(string path, Vector3 pos, BaseSpawnPoint spawnPoint = null, bool rndScale = false)
	{
		// Pool branch: spawn points supply world rotation and, unless IgnoreScale is set, their
		// scale; grid objects get a random Y rotation between -90 and 90 degrees.
		if (_poolManager.HasKey (path)) {
			Vector3 scale = Vector3.one;
			Vector3 rotation = Vector3.zero;
			Vector3 position = pos;
			AbstractGalraliaObject obj = _poolManager.GetObject (path);

			if (rndScale) {
				scale = RNDScale ();
			}

			if (spawnPoint != null) {
				rotation = spawnPoint.transform.rotation.eulerAngles;
				if (!spawnPoint.IgnoreScale) {
					scale = spawnPoint.PointScale;
				}
			} else {
				rotation = RNDRotation ();
			}

			obj.SetPosition (position).SetRotation (rotation).SetScale (scale).Init ();

			_pooledObjects.Add (obj);
			yield return null;
		}
		else if (!_pooled.Contains(path)) {
			// Resources branch: the first request for a path loads it asynchronously and caches
			// the prefab; later requests instantiate from the cache.
			CachedResource cachedRes = _loadedResources.FirstOrDefault (a => a.Path == path);

			GameObject createdGO;

			if (!string.IsNullOrEmpty (cachedRes.Path)) {
				createdGO = GameObject.Instantiate (cachedRes.LoadedPrefab) as GameObject;
			} else {
				ResourceRequest req = Resources.LoadAsync (path);
				yield return req;
				_loadedResources.Add (new CachedResource (path, req.asset as GameObject));
				createdGO = GameObject.Instantiate (req.asset) as GameObject;
			}
			createdGO.transform.position = pos;

			if (rndScale) {
				createdGO.transform.localScale = RNDScale ();
			}


			if (spawnPoint != null) {
				// Unlike the pooled branch, this copies the spawn point's local rotation.
				createdGO.transform.localRotation = spawnPoint.transform.localRotation;
				if (!spawnPoint.IgnoreScale) {
					createdGO.transform.localScale = spawnPoint.PointScale;
				}
			} else {
				createdGO.transform.rotation = Quaternion.Euler (RNDRotation ());
			}
			_createdObjects.Add (createdGO);
			yield return new WaitForEndOfFrame ();
		}
		else
		{

			// Paths in _pooled that GlobalPool lacks are requested from GamePool, and they are not
			// added to either tracking list.
			if (spawnPoint != null) {
				GamePool.instance.Request (spawnPoint);
			} else {
				GamePool.instance.Request (path, pos, rndScale);
			}
		}
	}



	int GetSpawnModifier(string objName)
	{
		int k;
		if(_bonusNamesMap.TryGetValue(objName, out k))
		{
			return k;
		}
		return 1;
	}

	#region Editor

	public void EditorCreateList()
	{
		_points = new List<BaseSpawnPoint> ();
	}


	public void EditorAddPoint(BaseSpawnPoint newPoint)
	{

		_points.Add (newPoint);
	}

	#endregion
}
