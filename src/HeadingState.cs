using UnityEngine;

/// <summary>
/// Left is -1 and right 1, so the value works as a sign; the default is HeadingZero.
/// </summary>
public enum HeadingState
{
	HeadingLeft = -1,
	HeadingZero,
	HeadingRight = 1,
	/// <summary>
	/// No preset direction (LaserDimension). Not a heading: 2, outside the -1..1 sign range.
	/// </summary>
	NoImporta
}
