/*
 * Backend whose unlock passes the achievement id to AchievementManager; Initialize does nothing.
 */
using UnityEngine;

public class RandallAchievementPC : RandallAchievementInterface
{
	public void Initialize()
	{
		
	}

	public void UnlockAchievement( RandallAchievement achievement )
	{
        AchievementManager.Instance.UnlockAchievement ( achievement.Id );
	}

}
