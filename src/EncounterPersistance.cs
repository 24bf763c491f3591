/// <summary>
/// Encounter persistence: once per game, once per level, or always active.
/// </summary>
public enum EncounterPersistance
{
	OnceInGame,
	OnceInLevel,
	AlwaysActive
}
