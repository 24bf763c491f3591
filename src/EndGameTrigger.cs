/*
 * When this object is enabled, waits two seconds, marks the normal game as finished in the save
 * data, then picks an ending. Holding all four checked items plays the bad ending and unlocks its
 * achievement; otherwise the good ending plays. In hard mode, extra achievements are unlocked for
 * the win, for never being damaged or instantly killed, and for never losing a fight.
 */
using UnityEngine;
using Random=UnityEngine.Random;

public class EndGameTrigger : MonoBehaviour {
	

	public TriggerMovies goodEnding;
	public TriggerMovies badEnding;

	
	void OnEnable(){
		// Invoke looks the method up by its name string, so renaming EndGame would silently stop
		// the ending from firing.
		Invoke("EndGame", 2.0f);
	}
	
	void EndGame()
	{
		RandallGame.Instance.Save.normalGameFinished = true;
		bool hasBadEnd = false;
		// A true result selects the bad ending.
		hasBadEnd = GetRealEnding();
		if(hasBadEnd)
		{
			RandallGame.Instance.AchievementManager.UnlockAchievement(RandallAchievementComponent.AchievementThisIsTheEnd); //Achievement Bad End Desbloqueado
			badEnding.processTrigger();
		}
		else
		{
			RandallGame.Instance.AchievementManager.UnlockAchievement(RandallAchievementComponent.AchievementAllThisPower); //Achievement Good End Desbloqueado
			goodEnding.processTrigger();
		}
		
		if (RandallGame.Instance.CharData.IsHardMode)
		{
			RandallGame.Instance.AchievementManager.UnlockAchievement(RandallAchievementComponent.AchievementHardModeWin);
		}
		if (RandallGame.Instance.CharData.IsHardMode)
		{
			if(!RandallGame.Instance.CharData.DamagedOrInstantDeath)
			{
				RandallGame.Instance.AchievementManager.UnlockAchievement(RandallAchievementComponent.AchievementHardModeNoDamage);
			}
			
			if(!RandallGame.Instance.CharData.HasLostFight)
			{
				RandallGame.Instance.AchievementManager.UnlockAchievement(RandallAchievementComponent.AchievementHardModeNeverLostOne);
			}
			
		}
	}
	
	bool GetRealEnding()
	{
		// The initial true is overwritten by the first HasItem. The &= chain is true only if every
		// one of the four items is held; a single missing item gives false and the good ending.
		bool breakEnding = true;
		breakEnding = RandallGame.Instance.CharData.HasItem(RandallCharItems.Periodico);
		breakEnding &= RandallGame.Instance.CharData.HasItem(RandallCharItems.FotoPrensa);
		breakEnding &= RandallGame.Instance.CharData.HasItem(RandallCharItems.FotoLavaman);
		breakEnding &= RandallGame.Instance.CharData.HasItem(RandallCharItems.FotoRandall);
		
		return breakEnding;
	}
	

}
