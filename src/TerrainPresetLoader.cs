/*
 * Instantiates objects at a fixed set of spawn points, each naming a Resources path. The coroutine
 * loads each path once and caches the prefab, so later points with the same path instantiate
 * without waiting. Position, rotation and optionally scale come from the spawn point, and objects
 * are tracked for DisposeEContent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class TerrainPresetLoader : AbstractTerrainElement
{
    /// <summary>
    /// Pairs a Resources path with the prefab loaded from it. A default value has a null Path,
    /// which marks "not cached".
    /// </summary>
    private struct CachedResource
    {
        public string Path;
        public GameObject LoadedPrefab;
        public CachedResource(string p, GameObject prefab)
        {
            Path = p;
            LoadedPrefab = prefab;
        }
    }

    public BaseSpawnPoint[] _spawnPreset;
    /// <summary>
    /// The cache outlives each generation pass, so a path is loaded at most once per component.
    /// </summary>
    private List<CachedResource> _loadedResources = new List<CachedResource>();
    private List<GameObject> _createdObjects = new List<GameObject>(); 

    public override void RandomizeContent()
    {
        StartCoroutine(CreateObjects());
    }

    public override void DisposeEContent()
    {
        if(_createdObjects != null)
        foreach (var item in _createdObjects)
        {
            Destroy(item);
        }
    }

    private IEnumerator CreateObjects()
    {
        // This clears only the tracking list and does not destroy live objects from a previous
        // run, so DisposeEContent must come first.
        _createdObjects.Clear();
        BaseSpawnPoint[] array = _spawnPreset;
        for (int j = 0; j < array.Length; j++)
        {
            var spawnPoint = array[j];
            // With no match, FirstOrDefault returns a default struct whose Path is null, and the
            // check below detects that.
            CachedResource resource = _loadedResources.FirstOrDefault(a => a.Path == spawnPoint.ResPath);
            GameObject go;
           
            if (!string.IsNullOrEmpty(resource.Path))
                go = Instantiate(resource.LoadedPrefab);
            else
            {
                ResourceRequest request = Resources.LoadAsync(spawnPoint.ResPath);
                yield return request;
                // The prefab is cached before instantiating, so later points with this path skip
                // the wait.
                _loadedResources.Add(new CachedResource(spawnPoint.ResPath, request.asset as GameObject));
                go = (Instantiate(request.asset)) as GameObject;
            }

            go.transform.position = spawnPoint.transform.position;
            go.transform.localRotation = spawnPoint.transform.localRotation;
            //если нужно проигнорировать значения масштаба точки заспавна
            if(!spawnPoint.IgnoreScale)
                go.transform.localScale = spawnPoint.PointScale;//устанавливаем значения масштаба заспавненного объекта из точки заспавна
            _createdObjects.Add(go);
        }
    }
}
