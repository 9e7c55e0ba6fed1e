// Stand-in for LeanTween's LeanTweenType: the ease curves and loop types the game names.
public enum LeanTweenType
{
	notUsed,
	linear,
	easeOutQuad,
	easeInQuad,
	easeOutCubic,
	easeInBack,
	easeOutBack,
	once,
	clamp,
	pingPong,
}
