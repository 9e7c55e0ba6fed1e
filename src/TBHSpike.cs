/*
 * Holds two inspector-set path strings; the class has no behaviour of its own.
 */
using UnityEngine;

public class TBHSpike : MonoBehaviour
{
	public string ResPath;
	public string PointPath;
}
