/// <summary>
/// Integer width and height pair; both fields default to 0.
/// </summary>
public struct ResolutionStruct
{
	public int width;

	public int height;
}
