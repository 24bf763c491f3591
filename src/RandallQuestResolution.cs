/// <summary>
/// Quest resolution: Instant (the default 0) or ReturnToGiver (1).
/// </summary>
public enum RandallQuestResolution
{
	Instant,
	ReturnToGiver
}
