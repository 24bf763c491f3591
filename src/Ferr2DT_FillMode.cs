/// <summary>
/// Six fill modes, Closed first (default 0), including inverted and fill-only variants.
/// </summary>
public enum Ferr2DT_FillMode
{
	Closed,
	Skirt,
	None,
	InvertedClosed,
	FillOnlyClosed,
	FillOnlySkirt
}
