/*
 * Plays a named video through the cinematic controller when processTrigger is called, passing the
 * follow-up cinematic and credits trigger; the Cinematic_02 video also unlocks an achievement.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TriggerMovies : MonoBehaviour
{
	public string VideoName;
	public TriggerCinematic Acciones;
	public bool IsCredits = false;
	public TriggerMovies credits;
	public bool CanSkipVideo = true;
	private bool active = true;

	void Start()
	{
	}

	void OnTriggerEnter(Collider col)
	{
	}

	public void processTrigger()
	{
		if(VideoName == "Cinematic_02")
		{
			RandallGame.Instance.AchievementManager.UnlockAchievement(RandallAchievementComponent.AchievementANewWorld);
		}
		// Set before Play, so the controller has the credits flag when playback starts.
		CinematicController.Instance.IsCredits = IsCredits;
		CinematicController.Instance.Play(VideoName, Acciones, credits, false, true);
	}
}
