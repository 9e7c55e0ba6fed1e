// Stand-in for 2D Toolkit's tk2dUIProgressBar: a progress value from 0 to 1. Draws nothing.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	[SerializeField]
	private float percent;

	/// <summary>Progress, clamped to 0..1.</summary>
	public float Value
	{
		get { return percent; }
		set { percent = Mathf.Clamp01(value); }
	}
}
