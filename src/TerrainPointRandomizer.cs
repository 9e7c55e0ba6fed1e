/*
 * Fills a percentage of the given points with random prefabs. It computes the spawn count from
 * _fillPercent, picks that many distinct points, then loads each prefab in a coroutine and parents
 * it under its point. Created objects are tracked for DisposeEContent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Заполняет террейн случайным содержимым 
/// </summary>
[Serializable]
public class TerrainPointRandomizer : AbstractTerrainElement
{
    [SerializeField]
    private TerrainElement[] _terrainElementsArray;
    [SerializeField]
    private Transform[] _terrainPointsArray;
    [SerializeField]
    private float _fillPercent;
    [SerializeField]
    private bool _resetRotation;

    private int _spawnCount;
    private Transform[] _selectedPoints;
    private GameObject[] _createdElements;

    override public void RandomizeContent()
    {
        CalculateSpawnCount();
        PickPoints();
        StartCoroutine(LoadObjects());
    }

    override public void DisposeEContent()
    {
        if (_createdElements != null)
        {
            foreach (GameObject item in _createdElements)
            {
                Destroy(item);
            }
        }
    }

    private void PickPoints()
    {
        _selectedPoints = new Transform[_spawnCount];
        // Picking from a copy leaves the serialized array intact, and removing each pick keeps the
        // chosen points distinct.
        List<Transform> terrainPointsCopyList = _terrainPointsArray.ToList();
        for (int i = 0; i < _spawnCount; i++)
        {
            int rnd = UnityEngine.Random.Range(0, terrainPointsCopyList.Count);
            _selectedPoints[i] = terrainPointsCopyList[rnd];
            terrainPointsCopyList.Remove(terrainPointsCopyList[rnd]);
        }
    }

    private IEnumerator LoadObjects()
    {
        // The array is sized up front and fills in as loads complete, so entries stay null until
        // their prefab arrives.
        _createdElements = new GameObject[_spawnCount];
        int i = 0;
        foreach (Transform t in _selectedPoints)
        {
            ResourceRequest request = Resources.LoadAsync(_terrainElementsArray[UnityEngine.Random.Range(0, _terrainElementsArray.Length)].RandomTerrainElement);
            // At least one frame passes per object while its prefab loads.
            yield return request;
            GameObject go = Instantiate(request.asset) as GameObject;
            go.transform.position = t.position;
            // Position is set in world space before parenting, and parenting lets the object move
            // with its point.
            go.transform.parent = t;
            if (_resetRotation)
            {
                // A zero local rotation makes the object take its point's rotation.
                go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            _createdElements[i] = go;
            i++;
        }
    }

    private void CalculateSpawnCount()
    {
        // _fillPercent is read as 0 to 100. Math.Round rounds halves to even, so 10 points at 25%
        // gives 2.5 and then 2, while 35% gives 3.5 and then 4.
        _spawnCount = (int)Math.Round(_terrainPointsArray.Length * _fillPercent / 100f);
    }
}
