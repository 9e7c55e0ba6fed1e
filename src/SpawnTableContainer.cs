/*
 * ScriptableObject asset whose only data is a list of LoadedSpawnTable entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpawnTableContainer : ScriptableObject
{
	public List<LoadedSpawnTable> mSpawnTables;
}
