/// <summary>
/// Five anchor surfaces: ground, ceiling, left wall, right wall, and NONE last at 4.
/// </summary>
public enum AnchorPosition
{
	OnTheGround,
	OnTheCeiling,
	OnTheLeftWall,
	OnTheRightWall,
	NONE
}
