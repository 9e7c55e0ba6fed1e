/*
 * Places a random number of copies of one prefab at random x and z inside a box collider's world
 * bounds, at this object's height, and destroys them on dispose.
 */
using UnityEngine;

/// <summary>
/// Заполняет террейн случайным содержимым 
/// </summary>
public class ElkaGenerator : AbstractTerrainElement
{
    [SerializeField]
    private GameObject _elkaPrefab;
    [SerializeField]
    private BoxCollider _createBounds;
    [SerializeField]
    private int _minCount;
    [SerializeField]
    private int _maxCount;

    private GameObject[] _created;

    override public void RandomizeContent()
    {
        // The maximum is excluded, so min 1 and max 4 gives 1 to 3 copies.
        int count = Random.Range(_minCount, _maxCount);
        // Each call replaces the array, so DisposeEContent destroys only the objects from the
        // latest call.
        _created = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            Vector3 pos = new Vector3(Random.Range(_createBounds.bounds.min.x, _createBounds.bounds.max.x), transform.position.y,
                Random.Range(_createBounds.bounds.min.z, _createBounds.bounds.max.z));
            GameObject go = Instantiate(_elkaPrefab, pos, Quaternion.identity) as GameObject;
            _created[i] = go;
        }
    }

    override public void DisposeEContent()
    {
        // The array is null until the first RandomizeContent.
        if (_created == null)
            return;
        foreach (GameObject item in _created)
        {
            Destroy(item);
        }
    }
}
