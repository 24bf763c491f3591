/// <summary>
/// PrimerNivel is the only value, so it is also the default.
/// </summary>
public enum LevelName
{
	PrimerNivel
}
