// Stand-in helper for LeanTween and iTween: the ease curves (Penner's formulas), ratio 0..1 in, eased ratio out.
using System;

internal static class LeanTweenEase
{
	const float BackC1 = 1.70158f;
	const float BackC3 = BackC1 + 1f;

	public static float Apply(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case LeanTweenType.easeOutCubic: return 1f - Pow(1f - t, 3);
			case LeanTweenType.easeInBack: return BackC3 * t * t * t - BackC1 * t * t;
			case LeanTweenType.easeOutBack: return 1f + BackC3 * Pow(t - 1f, 3) + BackC1 * Pow(t - 1f, 2);
			default:
				// linear, and the loop types / notUsed when given as an ease.
				return t;
		}
	}

	static float Pow(float x, int n)
	{
		return (float)Math.Pow(x, n);
	}
}
