/// <summary>
/// Five projectile responses: bounce, explode, damage, ignore, or remove.
/// </summary>
public enum ProjectileAction
{
	Bounce,
	Explode,
	Damage,
	Ignore,
	Remove
}
