/// <summary>
/// Ten trap kinds, from Gas (the default 0) to PlantSpikes (9).
/// </summary>
public enum TipoTrampa
{
	Gas,
	Laser,
	LaserOctagon,
	LaserDoors,
	LittleMovingSaws,
	Picos,
	Lanzallamas,
	Crushers,
	SmashingStones,
	PlantSpikes
}
