/// <summary>
/// Reactions: Pushback (0), three Launch levels (1 to 3), and three KnockDown levels (4 to 6).
/// </summary>
public enum ReactionEffect
{
	Pushback,
	Launch1,
	Launch2,
	Launch3,
	KnockDown1,
	KnockDown2,
	KnockDown3
}
