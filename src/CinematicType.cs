/// <summary>
/// Six cinematic kinds, from Intro (0) to Credits (5), in declaration order.
/// </summary>
public enum CinematicType
{
	Intro,
	NookHistory,
	Flashback,
	CannonEnding,
	AlternateEnding,
	Credits
}
