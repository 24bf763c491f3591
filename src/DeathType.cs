/// <summary>
/// Six death kinds, with Normal first and so the default value 0.
/// </summary>
public enum DeathType
{
	Normal,
	Laser,
	Derretido,
	Electrocutado,
	Evaporado,
	Quemandose
}
