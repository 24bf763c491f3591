/// <summary>
/// Names of 22 easing curves: linear, plus in, out and in-out forms of quad, cubic, quart, quint,
/// sine, expo and circ.
/// </summary>
public enum EaseEquation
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
