/// <summary>
/// Two orientations: Horizontal, which is the default 0, and Vertical.
/// </summary>
public enum Posision
{
	Horizontal,
	Vertical
}
