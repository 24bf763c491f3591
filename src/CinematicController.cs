/*
 * Starts cinematics by locking the player and pause and muting the Ambient bus. A coroutine then
 * hides the HUD bar, fades to black, pauses psai music, shows the video screen and hands the video
 * to CinematicScreenControllerPC, which plays it and later restores the game. Update polls each
 * frame until MainSceneController reports startup finished, then runs the on-start check once.
 * Awake publishes the single instance. IsCredits and IsPlaying read and write the PC screen
 * controller's state, so that controller must exist when they are used.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class CinematicController : MonoBehaviour
{
	private static CinematicController instance;
	public bool 					PlayOnStart;
	public string 					VideoFileName;
	private bool					HasLvlStarted;
	public TriggerCinematic 		InitialActions;
	private TriggerCinematic 		Actions;
	private TriggerMovies 			Credits;

	public static CinematicController Instance
	{
		get{return instance;}
	}
	
	public bool IsCredits
	{
		get{return CinematicScreenControllerPC.Instance.IsCredits;}
		set{CinematicScreenControllerPC.Instance.IsCredits = value;}
	}		
	public bool IsPlaying
	{
		get{return CinematicScreenControllerPC.Instance.IsPlaying;}
	}	
	
#region public functions	
	private void Awake()
	{
		instance = this;
	}
	
	private void PlayVideoOnStart()
	{
		// Returning before HasLvlStarted is set makes Update retry every frame until startup
		// finishes; after that this runs only once.
		if(!MainSceneController.HasFinishedStartup)
			return;
		
		HasLvlStarted = true;
		if(PlayOnStart)
		{
			Play(VideoFileName, InitialActions);
		}
	}
	
	void Update()
	{
		if(!HasLvlStarted)
		{
			PlayVideoOnStart();
			return;
		}
	}
	
	public void Play(string videoName, TriggerCinematic actions = null, TriggerMovies playCreditsAfter = null, bool showDisplay = true, bool skipVideo = true)
	{	
		// Pause and player status stay off until the screen controller's finish coroutine turns
		// them back on.
		EncounterController.Instance.ThePlayerController.CAN_PAUSE = false;
		EncounterController.Instance.SetPlayerStatus(false);		
		
		if(MasterAudio.Instance != null)
			MasterAudio.MuteBus( "Ambient" );
		
		StartCoroutine( PlayCinematic(videoName, actions, playCreditsAfter, skipVideo) );
	}
	
	private IEnumerator PlayCinematic(string videoName, TriggerCinematic actions, TriggerMovies playCreditsAfter, bool skipVideo)
	{
		RandallHUDFrame.Instance.ToggleCharacterBarMenu(false);
    	
		// The fade is skipped when the black screen is already active; otherwise the coroutine
		// waits for the fade to end.
		if(!BlackScreenController.Instance.IsActive)
            yield return BlackScreenController.Instance.StartCoroutine( BlackScreenController.Instance.fadeToBlackScreen(BlackScreenController.Instance.CleanScreenTime) );			    	
			
		// psai is paused only if it is not already paused; the finish path unpauses it.
		if( !psai.net.PsaiCore.Instance.GetPsaiInfo().paused )			
		psai.net.PsaiCore.Instance.SetPaused(true);
		
		ActivateVideoScreen(true);		
		// The video screen is switched on under the black cover, and the cover is cleared over 0.1
		// seconds before playback begins.
		yield return BlackScreenController.Instance.StartCoroutine( BlackScreenController.Instance.cleanBlackScreen(0.1f) );		
		CinematicScreenControllerPC.Instance.PlayVideo(videoName, actions, playCreditsAfter, skipVideo);
	}
	
	private	void ActivateVideoScreen(bool screen, bool skipButton = false)
	{
				CinematicScreenControllerPC.Instance.ActivateVideoScreen(screen, skipButton);
	}
#endregion
}
