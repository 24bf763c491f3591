/// <summary>
/// Eleven quest reward kinds, from LabData (default 0) to FullEnergy (10).
/// </summary>
public enum RandallQuestReward
{
	LabData,
	SpecialCollectableQuest9,
	SpecialCollectableQuest10,
	UnlockShops,
	UnlockNPC,
	StrengthBoost,
	MentalRegenBoost,
	QuarterLife,
	FullLife,
	QuarterEnergy,
	FullEnergy
}
