/// <summary>
/// Subida is 0 and the default release type.
/// </summary>
public enum TiposDeSwitchRelease
{
	Subida,
	Bajada
}
