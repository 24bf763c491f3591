/// <summary>
/// Three zoom modes: in, out, and normal, numbered 0 to 2.
/// </summary>
public enum ZoomTypes
{
	zoomIn,
	zoomOut,
	zoomNormal
}
