/// <summary>
/// Collectible and boss achievements, cast to int for RandallAchievementComponent.UnlockAchievement.
/// Each value is one of that table's ids that nothing else unlocks, matched by meaning (the
/// newspaper is "A piece of paper", the jailer boss "Free at last", the fire boss "Into the fiery pit").
/// </summary>
public enum RandallAchivements
{
	ACHIEVEMENT_HANDLING_THE_LAW = RandallAchievementComponent.AchievementAPieceOfPaper,
	ACHIEVEMENT_YELLOW_PASS = RandallAchievementComponent.AchievementSilentAndCold,
	ACHIEVEMENT_PICTURE_PERFECT = RandallAchievementComponent.AchievementSomethingBurningInTheHeart,
	ACHIEVEMENT_KING_RANDALL_EXPOSED = RandallAchievementComponent.AchievementWhoAmI,
	ACHIEVEMENT_EXCLUSIVE_VIP = RandallAchievementComponent.AchievementMultipass,
	ACHIEVEMENT_SCAR_RUNS_DEEP = RandallAchievementComponent.AchievementFreeAtLast,
	ACHIEVEMENT_BURNING_DOWN_THE_KING = RandallAchievementComponent.AchievementIntoTheFieryPit,
	ACHIEVEMENT_KNOCK_KNOCK_CHIKAPUNK = RandallAchievementComponent.AchievementThereIsMoreToThis
}
