/// <summary>
/// Three loop modes: Stop (default 0), Loop, and Next.
/// </summary>
public enum Ferr2D_LoopMode
{
	Stop,
	Loop,
	Next
}
