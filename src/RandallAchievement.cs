/*
 * Holds one achievement's ids, progress and unlocked state. The two factory methods build either a
 * plain achievement or one that counts progress up to a goal.
 */
using UnityEngine;
using System;

public class RandallAchievement {

	private int achievementId = 0;
	public int Id{ get{ return achievementId; } }

	private int achievementPlatformId = 0;
	public int PlatformId { get{ return achievementPlatformId; } }

	private bool useProgress = false;

	private int neededProgress = 0;

	private int actualProgress = 0;
	public int Progress{ get{ return actualProgress; } }

	private bool unlocked = false;
	public bool IsUnlocked{ get{ return unlocked; } }

	public void LoadState(int progress, bool wasUnlocked)
	{
		actualProgress = progress;
		unlocked = wasUnlocked;
	}

	public void Unlock(){
		unlocked = true;
	}

	/// <summary>
	/// Adds progress, clamps it at the goal, and unlocks and returns true once the goal is met.
	/// With a goal of 5, progress 3 plus 4 gives 7, which is clamped to 5. A plain achievement has
	/// a goal of 0, so any call meets it.
	/// </summary>
	public bool IncreaseProgress(int progress)
	{
		bool goalReached = false;

		actualProgress += progress;

		if( actualProgress >= neededProgress )
		{
			actualProgress = neededProgress;
			unlocked = true;
			goalReached = true;
		}

		return goalReached;
	}

	public static RandallAchievement CreateAchievement(int id, int platformId)
	{
		RandallAchievement achiev = new RandallAchievement();

		achiev.achievementId = id;
		achiev.achievementPlatformId = platformId;
		achiev.useProgress = false;
		achiev.unlocked = false;

		return achiev;
	}

	public static RandallAchievement CreateAchievement(int id, int platformId, int maxProgress)
	{
		RandallAchievement achiev = new RandallAchievement();

		achiev.achievementId = id;
		achiev.achievementPlatformId = platformId;
		achiev.useProgress = true;
		achiev.neededProgress = maxProgress;
		achiev.actualProgress = 0;
		achiev.unlocked = false;

		return achiev;
	}
}
