// Stand-in for 2D Toolkit's tk2dUIScrollableArea: a scrolled content of some length behind a visible area.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    [SerializeField]
    private float contentLength;
    [SerializeField]
    private float visibleAreaLength = 1f;
    [SerializeField]
    private float percent;

    public float ContentLength
    {
        get { return contentLength; }
        set { contentLength = Mathf.Max(0f, value); }
    }

    public float VisibleAreaLength
    {
        get { return visibleAreaLength; }
        set { visibleAreaLength = Mathf.Max(0f, value); }
    }

    /// <summary>Scroll position, 0 (start) to 1 (end), clamped.</summary>
    public float Value
    {
        get { return percent; }
        set { percent = Mathf.Clamp01(value); }
    }
}
