/*
 * Serialisable table of spawn elements, each pairing a difficulty with an object collection;
 * GetObjectCollection returns the collection whose difficulty matches exactly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpawnTable
{
	public List<SpawnElement> Spawns;

	public SpawnTable() { }

	#region Editor Functions
	/// <summary>
	/// Builds ten elements with difficulties 0 to 9, each with a filled collection.
	/// </summary>
	public void _EditorCreateTables() { _EditorCreateTables(10); }
	public void _EditorCreateTables(int count)
	{
		Spawns = new List<SpawnElement>();

		for (int i = 0; i < count; i++)
		{
			Spawns.Add(new SpawnElement(i));
		}
	}



	
	#endregion
	public TableObjectCollection GetObjectCollection(int difficulty)
	{
		// Find returns null without a match, so the difficulty must exist in Spawns.
		SpawnElement temp = Spawns.Find((SpawnElement a) =>
		{
			return a.SpawnDifficulty == difficulty;
		});
		return temp.SpawnCollection;
	}
	public int GetSpawnElementsCount() { return Spawns.Count; }
}

[Serializable]
public class SpawnElement
{
	public TableObjectCollection SpawnCollection;
	public int SpawnDifficulty;

	public SpawnElement(int newDifficulty)
	{
		SpawnDifficulty = newDifficulty;
		SpawnCollection = new TableObjectCollection();
		SpawnCollection._EditorFillCollection();
	}

	public SpawnElement() { }
}
