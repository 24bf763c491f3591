/*
 * Keeps the game's list of achievements and passes each newly completed one to a platform backend.
 * Awake picks the PC backend when none is set, initializes it and builds the list.
 * UnlockAchievement finds an entry by id, advances or unlocks it, and calls the backend only when
 * that completes the entry. ResetAchievements rebuilds the list from scratch.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandallAchievementComponent : MonoBehaviour {

//--------------- STORY ACHIEVEMENTS IDS
	public const int AchievementANewWorld	        		= 0;
	public const int AchievementMultipass			      	= 1;
	public const int AchievementFreeAtLast			      	= 2;
	public const int AchievementIntoTheFieryPit 		 	= 3;
	public const int AchievementThereIsMoreToThis	    	= 4;
	public const int AchievementThisIsTheEnd 	 	        = 5;
	public const int AchievementAllThisPower 		 	    = 6;
	public const int AchievementAPieceOfPaper 	 	        = 7;
	public const int AchievementSilentAndCold       		= 8;
	public const int AchievementSomethingBurningInTheHeart = 9;
    public const int AchievementWhoAmI                      = 10;

//------------------ HARD MODE ACHIEVEMENTS IDS
	public const int AchievementHardModeWin = 11;
	public const int AchievementHardMode5Fight = 12;
	public const int AchievementHardMode10Fight = 13;
	public const int AchievementHardMode20Fight = 14;
	public const int AchievementHardModeNeverLostOne = 15;
	public const int AchievementHardModeNoDamage = 16;
//------------ END HARD MODE ACHIEVEMENTS IDS

	private RandallAchievementInterface RAI;

	private List<RandallAchievement> _AchievementList;
	public List<RandallAchievement> AchievementList {
		get{
			return _AchievementList;
		}
	}

	protected void Awake()
    {
        // RAI is private and not assigned before this point, so Awake always creates the PC
        // backend.
        if (RAI == null)
        {
            RAI = new RandallAchievementPC();
        }
        RAI.Initialize();

        CreateAchivementList();
	}

	public void UnlockAchievement(int achievementId)
	{
		UnlockAchievementInternal(achievementId, false, 0);
	}

	public void UnlockAchievement(int achievementId, int progress)
	{
		UnlockAchievementInternal(achievementId, true, progress);
	}

	public void ResetAchievements()
	{
		CreateAchivementList();
	}

	/// <summary>
	/// Unknown ids and entries that are already unlocked return early, so the backend is called at
	/// most once per entry until the list is rebuilt.
	/// </summary>
	private void UnlockAchievementInternal(int achievementId, bool useProgress, int progress)
	{
		RandallAchievement achievement = GetAchievement(achievementId);

		if (achievement == null)
		{
			return;
		}

		if (achievement.IsUnlocked)
		{
			return;
		}

		bool goalReached = false;

		// Every entry is built without a goal, so its goal is 0 and the first progress call, even
		// with 0, completes it.
		if (useProgress)
		{
			goalReached = achievement.IncreaseProgress(progress);
		}
		else
		{
			achievement.Unlock();
			goalReached = true;
		}

        Debug.LogError(">>> ACHIEVEMENT DESBLOQUEADO ???  >>> " + achievement.Id);
        // Only a completed entry reaches the backend; partial progress stays local.
        if (goalReached)
		{
            RAI.UnlockAchievement(achievement);
		}
	}

	/// <summary>
	/// Builds 17 fresh, locked entries. _platformId starts at 0 and is pre-incremented for each
	/// later entry, so each platform id equals its achievement id, from 0 through 16. Rebuilding
	/// drops all progress and unlock state.
	/// </summary>
	private void CreateAchivementList()
	{
		_AchievementList = new List<RandallAchievement>();

		int _platformId = 0;

		// STORY STUFF
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementANewWorld, _platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementMultipass, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementFreeAtLast, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementIntoTheFieryPit, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementThereIsMoreToThis, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementThisIsTheEnd, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementAllThisPower, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementAPieceOfPaper, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementSilentAndCold, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementSomethingBurningInTheHeart, ++_platformId));
        _AchievementList.Add (RandallAchievement.CreateAchievement(AchievementWhoAmI, ++_platformId));

		// HARD MODE
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementHardModeWin, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementHardMode5Fight, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementHardMode10Fight, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementHardMode20Fight, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementHardModeNeverLostOne, ++_platformId));
		_AchievementList.Add (RandallAchievement.CreateAchievement (AchievementHardModeNoDamage, ++_platformId));
	}

	/// <summary>
	/// Linear search that stops at the first matching id and returns null when none matches.
	/// </summary>
	public RandallAchievement GetAchievement(int achievementId)
	{
		RandallAchievement achievement = null;

		for (int i = 0; i < _AchievementList.Count && achievement == null; i++)
		{
			RandallAchievement current = _AchievementList[i];

			if (current.Id == achievementId)
			{
				achievement = current;
			}
		}

		return achievement;
	}
}
