/// <summary>
/// Two-state switch, on (0) or off (1), so the default value is on.
/// </summary>
public enum FollowActivate
{
	on,
	off
}
