/// <summary>
/// Four cinematic identifiers, Cinematic_Intro through Cinematic_Credits, numbered 0 to 3.
/// </summary>
public enum CinematicList
{
	Cinematic_Intro,
	Cinematic_GoodEnding,
	Cinematic_RealEnding,
	Cinematic_Credits
}
