/// <summary>
/// Four shake strengths, from Soft (0) to Insane (3).
/// </summary>
public enum ShakeIntensity
{
	Soft,
	Medium,
	Hard,
	Insane
}
