/*
 * ScriptableObject asset whose only data is a list of TerrainGridCollection entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TerrainGridCollectionsContainer : ScriptableObject
{
	public List<TerrainGridCollection> mGridCollections;
}
