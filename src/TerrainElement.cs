/*
 * Describes a numbered family of prefabs in Resources and builds a random path from it.
 */
using UnityEngine;

[System.Serializable]
public struct TerrainElement
{
    [SerializeField]
    private string _pathToResources;
    [SerializeField]
    private string _elementName;
    [SerializeField]
    private int _elementsCount;

    public string RandomTerrainElement
    {
        get
        {
            // With path "Prefabs/", name "Rock" and count 3, this gives "Prefabs/Rock0" to
            // "Prefabs/Rock2", because the count is excluded.
            return _pathToResources + _elementName + Random.Range(0, _elementsCount); 
        }
    }
}
