/// <summary>
/// Eight lowercase attack effect names, numbered from 0 (stun) to 7 (critical).
/// </summary>
public enum CommonAttackEffect
{
	stun,
	energydrain,
	slow,
	pushback,
	pull,
	damage,
	paralisis,
	critical
}
