/*
 * Thins out a terrain fragment's pickups by deactivating randomly chosen coin groups and spice
 * groups. Each chosen group is removed from its list, so no group is picked twice. For example,
 * five coin groups with a count of 2 leave three active. Each list needs at least as many entries
 * as its count, or the indexing throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TerrainFragmentСontentGenerator : MonoBehaviour
{
    [SerializeField] private List<GameObject> _coinsGroup;
    [SerializeField] private List<GameObject> _spicesGroup;

    [SerializeField] private int _coinsGroupCount = 2;
    [SerializeField] private int _spicesGroupCount = 3;

    /// <summary>
    /// Called once by TerrainGenerator right after the fragment is instantiated. A second call
    /// would remove further groups.
    /// </summary>
    public void RandomizeContent()
    {
        for (int i = 1; i <= _coinsGroupCount; i++)
        {
            // Random.Range with integer bounds excludes the upper bound, so the index is always
            // valid while the list is not empty.
            int groupId = UnityEngine.Random.Range(0, _coinsGroup.Count);
            _coinsGroup[groupId].SetActive(false);
            _coinsGroup.RemoveAt(groupId);
        }

        for (int i = 1; i <= _spicesGroupCount; i++)
        {
            int groupId = UnityEngine.Random.Range(0, _spicesGroup.Count);
            _spicesGroup[groupId].SetActive(false);
            _spicesGroup.RemoveAt(groupId);
        }
    }
}
