/*
 * Backend whose Initialize and UnlockAchievement both have empty bodies.
 */
using UnityEngine;

public class RandallAchievementPS4 : RandallAchievementInterface
{
	public void Initialize()
	{	

	}
	
	public void UnlockAchievement( RandallAchievement achievement )
	{
	}
}
