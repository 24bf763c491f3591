/// <summary>
/// Fifteen shop item kinds, from EnduranceVial (default 0) to GodMode (14), with DemiGodMode at 13.
/// </summary>
public enum ShopItemType
{
	EnduranceVial,
	AdderallCapsule,
	GrabRange,
	PowerRegenerationBoost,
	NoPowerDelay,
	HealRegenerationBoost,
	EnduranceBoost,
	SuperPound,
	MentalStuntBoost,
	PossesionTimeBoost,
	PhysicalStrengthBoost,
	MentalStrengthBoost,
	AllyStrengthBoost,
	DemiGodMode,
	GodMode
}
