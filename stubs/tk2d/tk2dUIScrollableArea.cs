// Stand-in for 2D Toolkit's tk2dUIScrollableArea: a scrolled content of some length behind a visible area.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	[SerializeField]
	private float contentLength;

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = Mathf.Max(0f, value); }
	}
}
