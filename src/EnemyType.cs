/// <summary>
/// Five enemy categories, EnemigoMelee to EnemigoConEscudo, numbered 0 to 4.
/// </summary>
public enum EnemyType
{
	EnemigoMelee,
	EnemigoVolador,
	EnemigoProyectil,
	EnemigoSubterraneo,
	EnemigoConEscudo
}
