/// <summary>
/// Seventeen reward kinds: pieces, credits, items, boosts, containers, and Enable unlocks, numbered
/// 0 to 16.
/// </summary>
public enum RemunerationType
{
	HeartPiece,
	MentalPiece,
	Credits,
	EnergyRestorer,
	CollectableItem,
	HealthRegenBoost,
	EnergyRegenBoost,
	ForceBoost,
	EnergyBoost,
	MentalTimeBoost,
	EnableWallCollision,
	EnableMentalPunch,
	EnablePuppet,
	EnableSpecials,
	HeartContainer,
	MentalContainer,
	EnableLedgeGrab
}
