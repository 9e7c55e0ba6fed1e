/*
 * Builds an endless track from fragment prefabs through static methods, which all act on the
 * single instance stored in Awake. Each new fragment is parented to the generator, placed at the
 * end point of the previous one and tilted about X by _terrainAngle. It also has its pickups
 * randomized. The generator tracks the current and previous fragments, and each new random
 * fragment destroys the fragment before the current one. The first fragment must be generated
 * before random ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TerrainGenerator : MonoBehaviour
{
    private const string EndTerrainTag = "EndTerrainWP";

    [SerializeField] private GameObject _firstTerrainFragment;
    [SerializeField] private List<GameObject> _terrainFragmentsPrefabs;
    [SerializeField] private float _terrainAngle = 10;

    private static TerrainGenerator _self;
    private static GameObject _currentTerrain;
    private static GameObject _lastTerrain;
    private static Vector3 _newPos = Vector3.zero;

    #region lifecycle

    /// <summary>
    /// The static fields are reset so a reloaded scene starts again at the origin with no tracked
    /// fragments.
    /// </summary>
    private void Awake()
    {
        _self = this;
        _newPos = Vector3.zero;
        _lastTerrain = null;
        _currentTerrain = null;
    }  

    #endregion

    #region static methods

    public static void GenerateFirstTerrainFragment()
    {
        TerrainGenerator.GenerateTerrain(_self._firstTerrainFragment);
    }

    /// <summary>
    /// Trace: first makes current=F. N1 destroys nothing, so last=F and current=N1. N2 destroys F,
    /// so last=N1 and current=N2. After each call, two fragments remain.
    /// </summary>
    public static void GenerateNewTerrainFragment()
    {
        if (_lastTerrain != null)
        {
            TerrainGenerator.DestroyTerrainFragment(_lastTerrain);
        }

        TerrainGenerator.GenerateTerrain(_self._terrainFragmentsPrefabs[UnityEngine.Random.Range(0, _self._terrainFragmentsPrefabs.Count)]);
    }

    public static void GenerateTerrain(GameObject terrain)
    {
        var newTerrain = GameObject.Instantiate(terrain) as GameObject;
        newTerrain.transform.parent = _self.transform;
        // _newPos holds the end point of the previous fragment, or the origin for the first one.
        newTerrain.transform.position = _newPos;
        newTerrain.transform.rotation = Quaternion.Euler(new Vector3(_self._terrainAngle, 0, 0));
        _lastTerrain = _currentTerrain;
        _currentTerrain = newTerrain;
        // Every fragment prefab needs a child tagged EndTerrainWP. Without one, pointList[0]
        // throws, and if there are several, the first found is used.
        var pointList = newTerrain.transform.GetComponentsInChildren<Transform>().Where(a => a.CompareTag(EndTerrainTag)).ToList();
        _newPos = pointList[0].position;
        // Every fragment prefab must have a content generator component, or this call throws.
        newTerrain.GetComponent<TerrainFragmentСontentGenerator>().RandomizeContent();
    }

    public static void DestroyTerrainFragment(GameObject terrain)
    {
        GameObject.Destroy(terrain);
    }

    #endregion
}
