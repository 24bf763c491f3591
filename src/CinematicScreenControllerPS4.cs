/*
 * Drives the cinematic screen for the second platform. Awake registers the instance and hides the
 * screen and skip button. PlayCinematic stores the credits trigger and actions, narrows the main
 * camera's field of view, shows the screen, clears the black cover and starts a repeating status
 * check. The public FinishCinematic coroutine, started by other code, mirrors the PC version but
 * also restores the saved field of view and re-enables CanSetResolutions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DarkTonic.MasterAudio;



public class CinematicScreenControllerPS4 : MonoBehaviour
{
	public GameObject					VideoScreen;
	public GameObject					SkipButton;

	private bool						Playing;

	public float						SkipButtonActiveTime;//How long does it display 
	private static CinematicScreenControllerPS4 instance;
	private const string 	MOVIE_PATH = "StreamingAssets/Cinematics/ps4/";
	private const string 	FORMAT = ".mp4";
	
	private bool					HasLvlStarted;
	private TriggerCinematic 		Actions;
	private TriggerMovies 			Credits;
	[HideInInspector]
	public bool						IsCredits;
	private TriggerMovies 			credits;


	private float 					lastFOV;
	public bool 					CanSetResolutions = true;
	
	public bool IsPlaying
	{
		get{ return Playing; }
		set{ Playing = value; }
	}	
	public static CinematicScreenControllerPS4 Instance
	{
		get{ return instance; }
	}
		
#region public functions	
	private void	Awake()
	{
		instance = this;
		
		Playing = false;
		InitVideo();
		ActivateVideoScreen(false, false);
	}
	
	void Update()
	{
		if( !MainSceneController.HasFinishedStartup )
			return;

	}
	private void InitVideo()
	{
	
	}

	/// <summary>
	/// Linear formula: for m = 2, x = 3, b = 1 it returns 7.
	/// </summary>
	private float GetZDistanceFromCamera(float x, float m, float b)
	{
		return (m * x + b);
	}

	public 	void PlayCinematic(string videoName, TriggerCinematic actions, TriggerMovies playCreditsAfter, bool skipVideo)
	{
		credits = playCreditsAfter;
		Actions = actions;
		// The current field of view is saved so that FinishCinematic can put it back.
		lastFOV = Camera.main.fieldOfView;
		Camera.main.fieldOfView = 6;
		
		ActivateVideoScreen(true);
		// The clear is started on BlackScreenController and not awaited, so the status checks are
		// scheduled right away.
		BlackScreenController.Instance.StartCoroutine( BlackScreenController.Instance.cleanBlackScreen(0.1f) );
		// The first check runs after 0.5 seconds, then every 0.3 seconds.
		InvokeRepeating ("CheckVideoStatus", 0.5f, 0.3f);
	}

	public void SetPlaying()
	{
		IsPlaying = true;
	}
	private void PlayCredits()
	{

	}
	
	/// <summary>
	/// Must be started as a coroutine. For credits it goes to the main menu; otherwise it fades out
	/// and hides the screen, then either hands off to the credits trigger or restores the game.
	/// </summary>
	public System.Collections.IEnumerator FinishCinematic()
	{
		if(!IsCredits)
		{
			yield return BlackScreenController.Instance.StartCoroutine( BlackScreenController.Instance.fadeToBlackScreen(0) );
			yield return new WaitForSeconds(0.1f);
			ActivateVideoScreen(false, false);
			
			if(credits != null)
			{
				credits.processTrigger();
				yield break;				
			}
			else
			{
				// The field of view is restored only on the non-credits path; the credits hand-off
				// leaves it narrowed.
				Camera.main.fieldOfView = lastFOV;
				Playing = false;
				CanSetResolutions = true;
				
				yield return BlackScreenController.Instance.StartCoroutine( BlackScreenController.Instance.cleanBlackScreen(BlackScreenController.Instance.CleanScreenTime) );	
				RandallHUDFrame.Instance.ToggleCharacterBarMenu(true);
				if(MasterAudio.Instance != null)
				MasterAudio.UnmuteBus( "Ambient" );
				
				psai.net.PsaiCore.Instance.SetPaused(false);
				EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = true;
				// Actions fire 0.2 seconds later, and only if their object is still active.
				if(Actions != null &&  Actions.gameObject.activeInHierarchy)
				{
					yield return new WaitForSeconds(0.2f);
					Actions.ProcessTrigger();				
				}
				Actions = null;			
				
				EncounterController.Instance.ThePlayerController.CAN_PAUSE = true;
			}			
		}
		else
		{
			RandallGame.Instance.GoToMainMenu();
		}
	}
	
	void CheckVideoStatus()
	{
	}
#endregion
#region Video controls	
	public void ActivateVideoScreen(bool screen, bool skipButton = false)
	{
		VideoScreen.SetActive(screen);
		if(SkipButton != null)
			SkipButton.SetActive(skipButton);
	}
#endregion
	
	/// <summary>
	/// Hides the skip button; it needs SkipButton to be assigned.
	/// </summary>
	private void HideSkipButton()
	{
		SkipButton.SetActive(false);
	}
}
