/// <summary>
/// Eight actions, from NoAction (the default 0) to Hop (7).
/// </summary>
public enum RandallAction
{
	NoAction,
	Standing,
	Walking,
	Running,
	Dashing,
	Crouching,
	Jumping,
	Hop
}
