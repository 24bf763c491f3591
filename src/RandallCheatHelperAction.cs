/// <summary>
/// Cheat helper commands from None (0) to UnlockAchievement (18): HP and mental power refills or
/// drains, toggles, save, and resets.
/// </summary>
public enum RandallCheatHelperAction
{
	None,
	RecoverAllHP,
	RemoveAllHP,
	RecoverAllMentalPower,
	RemoveAllMentalPower,
	ToggleWalCollision,
	ToggleMentalPunch,
	TogglePuppet,
	ToggleSpecials,
	ToggleDontUseLedge,
	GiveUnlimitedMentalPower,
	GiveUnlimitedLife,
	ToggleDontUseDash,
	SaveGame,
	ResetGame,
	ResetAchievements,
	RoomActual,
	ActualRoom,
	UnlockAchievement
}
