/// <summary>
/// Same 22 easing names in the same order as EaseEquation, so an int cast between the two enums
/// keeps the matching name.
/// </summary>
public enum MovementPlatformEaseOptionsEnum
{
	linearTween,
	easeInQuad,
	easeOutQuad,
	easeInOutQuad,
	easeInCubic,
	easeOutCubic,
	easeInOutCubic,
	easeInQuart,
	easeOutQuart,
	easeInOutQuart,
	easeInQuint,
	easeOutQuint,
	easeInOutQuint,
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeInExpo,
	easeOutExpo,
	easeInOutExpo,
	easeInCirc,
	easeOutCirc,
	easeInOutCirc
}
