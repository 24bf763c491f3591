/// <summary>
/// Animator TypeJump values of the interaction jumps. 0 to 9 are taken by the other jumps, so these
/// come after them; the Animator asset is not in the project to confirm them.
/// </summary>
public enum Jump_type
{
	ZACK = 10,
	SPIDER = 11,
	CHANGO = 12
}
