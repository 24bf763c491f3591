/// <summary>
/// Five attack kinds, from Proyectil (0) to UppercutRandall (4).
/// </summary>
public enum TipoAtaque
{
	Proyectil,
	AtaqueMelee,
	AtaqueDash,
	AtaqueMeleeSpecial,
	UppercutRandall
}
