/*
 * Scatters animals around spawn spheres. For each sphere a coin flip decides whether to place any
 * animals. If it does, a random number of prefabs is loaded one at a time from Resources inside a
 * coroutine and placed within the sphere's radius. Every created object is tracked so that
 * DisposeEContent can destroy it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Заполняет террейн случайным содержимым 
/// </summary>
public class AnimalGenerator : AbstractTerrainElement
{
    [SerializeField]
    private SphereCollider[] _spawnPoints;
    [SerializeField]
    private TerrainElement[] _animals;
    [SerializeField]
    private int _minAnimalCount;
    [SerializeField]
    private int _maxAnimalCount;

    private List<GameObject> _createdAnimals = new List<GameObject>();

    override public void RandomizeContent()
    {
        StartCoroutine(CreateAnimals());
    }
    
    override public void DisposeEContent()
    {
        DestroyAnimals();
    }

    private IEnumerator CreateAnimals()
    {
        foreach (var s in _spawnPoints)
        {
            // The integer Range excludes its maximum, so this gives 0 or 1, an even chance of
            // placing animals.
            int placeOrNot = Random.Range(0, 2);
            if (placeOrNot == 1)
            {
                // The maximum is never chosen, so with min 2 and max 5 the count is 2, 3 or 4.
                // Equal bounds always give min.
                int randomCount = Random.Range(_minAnimalCount, _maxAnimalCount);
                for (int i = 0; i < randomCount; i++)
                {
                    ResourceRequest request = Resources.LoadAsync(_animals[Random.Range(0, _animals.Length)].RandomTerrainElement);
                    // The coroutine waits here until the load finishes, so animals appear over
                    // several frames.
                    yield return request;
                    GameObject go = Instantiate(request.asset) as GameObject;
                    // Only x and z of this offset are used, each within ±0.5, so scaled by the
                    // radius an animal lands at most half the radius from the centre on each axis.
                    // It is placed 1 unit above the sphere centre.
                    Vector3 sphereRandom = Random.insideUnitSphere * 0.5f;
                    Vector3 pos = new Vector3(s.transform.position.x + sphereRandom.x * s.radius, s.transform.position.y + 1f, s.transform.position.z + sphereRandom.z * s.radius);
                    go.transform.position = pos;
                    _createdAnimals.Add(go);
                }
            }
        }
    }

    private void DestroyAnimals()
    {
        for (int i = 0; i < _createdAnimals.Count; i++)
        {
            Destroy(_createdAnimals[i]);
        }
        // Clearing the list keeps a second dispose from destroying the same objects again.
        _createdAnimals.Clear();
    }
}
