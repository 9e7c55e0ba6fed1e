/*
 * Holds two serialized inspector fields and an empty Start; performs no work.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestTerrain : MonoBehaviour
{
	[SerializeField]
	private float t;

	[SerializeField]
	private List<GameObject> _spikePoints = new List<GameObject>(0);

	void Start ()
	{
	}

}
