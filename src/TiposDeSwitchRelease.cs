/// <summary>
/// Subida is 0 and the default release type.
/// </summary>
public enum TiposDeSwitchRelease
{
	Subida,
	Bajada,
	/// <summary>
	/// Neither: the platform keeps its own points.
	/// </summary>
	Ida_Y_Vuelta
}
