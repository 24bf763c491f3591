/// <summary>
/// Achievement contract with Initialize and UnlockAchievement, which takes a RandallAchievement.
/// </summary>
public interface RandallAchievementInterface
{
	void Initialize();
	void UnlockAchievement(RandallAchievement achievement);
}
