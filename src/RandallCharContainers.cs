/// <summary>
/// Identifiers named by kind and place, with NONE first as default 0 and BoostFuerzaLaboratorio
/// last at 44. Entries are grouped by place, Tutorial, Ciudad, Academia, Carcel, Bosque, Fabrica,
/// Catacumbas and Planta, with a number suffix where one kind repeats within a place. Values are
/// positional, so inserting a name renumbers every later entry and any int already stored.
/// </summary>
public enum RandallCharContainers
{
	NONE,
	BoostFuerza_Tutorial,
	PiezaVida_Ciudad,
	BoostFuerza_Ciudad,
	ContenedorVida_Ciudad,
	ContenedorMental_Ciudad,
	BoostFuerza_Academia,
	ContenedorMental_Academia,
	HealthRegenBoost_Academia,
	PiezaMental_Academia,
	PiezaVida_Academia_1,
	PiezaVida_Academia_2,
	EnergyBoost_Carcel,
	MentalTimeBoost_Carcel,
	PiezaVida_Carcel,
	PiezaMental_Carcel_1,
	PiezaMental_Carcel_2,
	EnergyRegenBoost_Bosque,
	HealthRegenBoost_Bosque,
	PiezaMental_Bosque_1,
	PiezaMental_Bosque_2,
	PiezaVida_Bosque_1,
	PiezaVida_Bosque_2,
	MentalTimeBoost_Fabrica,
	BoostFuerza_Fabrica,
	ContenedorVida_Fabrica,
	PiezaVida_Fabrica,
	PiezaMental_Fabrica_1,
	PiezaMental_Fabrica_2,
	EnergyBoost_Catacumbas_1,
	EnergyBoost_Catacumbas_2,
	EnergyRegenBoost_Catacumbas_1,
	EnergyRegenBoost_Catacumbas_2,
	HealthRegenBoost_Catacumbas,
	PiezaMental_Catacumbas_1,
	PiezaMental_Catacumbas_2,
	PiezaMental_Catacumbas_3,
	PiezaVida_Catacumbas_1,
	PiezaVida_Catacumbas_2,
	PiezaVida_Catacumbas_3,
	PiezaVida_Catacumbas_4,
	BoostFuerza_Planta,
	HealthRegenBoost_Planta,
	PiezaVida_Planta,
	BoostFuerzaLaboratorio
}
