/// <summary>
/// Terrain directions Top to Bottom are 0 to 3; None is 100, outside that range.
/// </summary>
public enum Ferr2DT_TerrainDirection
{
	Top,
	Left,
	Right,
	Bottom,
	None = 100
}
