/*
 * Spawn point whose resource path is drawn at random from the list registered for its pointID,
 * falling back to a fixed environment path when none exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticObjectsSpawnPoint : BaseSpawnPoint
{
	public int pointID;
	[SerializeField]
	private List<string> _res;

	public override string ResPath
	{
		get
		{
			string res = "Environment/Elka/Elka";
			if (_res != null && _res.Count > 0)
				res = _res[UnityEngine.Random.Range(0, _res.Count)];
			return res;
		}
	}

	void Awake()
	{
		if (PointResourceManager.instance != null)
			_res = PointResourceManager.instance.GetResource(pointID);
	}
}
