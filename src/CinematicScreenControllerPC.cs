/*
 * Plays a MovieTexture cinematic loaded from Resources, with its audio track, on a RawImage
 * screen. Polling marks it as playing once the movie really starts. Update then handles skipping
 * with Jab and notices when the movie ends. FinishCinematic either chains into a credits trigger,
 * returns to the main menu for credits, or restores the HUD, audio, music, player control and
 * pause, then fires the stored follow-up actions. Playing is the flag that gates Update, and movie
 * set to null ends that gating.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

using DarkTonic.MasterAudio;

public class CinematicScreenControllerPC : MonoBehaviour
{
	public float 					SkipButtonTime = 2.0f;
	public GameObject				Screen;
	public GameObject				SkipButton;
	public AudioSource				audio;

	private MovieTexture 			movie;
	private TriggerMovies 			credits;
	private TriggerCinematic 		actions;
	private bool					Playing;
	private bool					isCredits;
	
	private static CinematicScreenControllerPC instance;
	public static CinematicScreenControllerPC Instance
	{
		get{ return instance; }
	}	
	
	public bool IsPlaying
	{
		get{ return Playing; }
		set{ Playing = value; }
	}
	
	public bool IsCredits
	{
		get{ return isCredits; }
		set{ isCredits = value; }
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	private void SetVideo(string video)
	{
        // Loads Resources/Cinematics/<video>. If the asset is missing or is not a MovieTexture,
        // the result is null and PlayVideo goes straight to finishing.
        movie = Resources.Load("Cinematics/" + video, typeof(MovieTexture)) as MovieTexture;
		this.Screen.GetComponent<RawImage>().texture = movie;
	}
	
	public void ActivateVideoScreen(bool screen, bool skip = false)
	{
		this.Screen.SetActive(screen);
		if(SkipButton != null)
			SkipButton.SetActive(skip);	
	}
		
	#region cinematics;
	public 	void PlayVideo(string videoName, TriggerCinematic actions, TriggerMovies playCreditsAfter, bool skipVideo)
	{		

		SetVideo(videoName);
		if(movie != null)
		{
			audio.clip = movie.audioClip;
			credits = playCreditsAfter;
			this.actions = actions;
			Play();
		}
		else
		{
			// With no movie, the finish steps still run, so the player is unlocked even if the
			// video cannot load.
			StartCoroutine( FinishCinematic() );
		}
	}

	private void Play()
	{
		movie.Play();
		audio.Play();
		// Polls every 0.1 seconds until the movie reports playing. Until then Update ignores input
		// and the end-of-movie check.
		InvokeRepeating ("HasStartedToPlay", 0.1F, 0.1F);
	}
	
	public void HasStartedToPlay()
	{
		if(movie.isPlaying)
		{
			Playing = true;
			// CancelInvoke with no arguments cancels every pending Invoke on this behaviour,
			// including a pending HideSkipButton.
			CancelInvoke();		
		}
	}
	
	private void Stop()
	{
		movie.Stop();
		audio.Stop();
	}
	
	void Update()
	{
		if( !MainSceneController.HasFinishedStartup )
			return;
		if(movie != null && Playing)
		{
#region controles
			if(RandallInputManager.Instance.CharacterActions.Jab.WasPressed)
			{        
				// The first Jab press only shows the skip button for SkipButtonTime seconds. A
				// second press while it is visible stops the movie, and the isPlaying check below
				// then finishes the cinematic.
				if(SkipButton.activeInHierarchy)	
					Stop();
				else
				{
					
					SkipButton.SetActive(true);
					Invoke("HideSkipButton", SkipButtonTime);
				}
                
			}
#endregion
			if(!movie.isPlaying)
			{
				// Clearing Playing first keeps FinishCinematic from being started again on later
				// frames.
				Playing = false;
				StartCoroutine( FinishCinematic() );
			}		
		}
		
	}
	
	private void HideSkipButton()
	{
		SkipButton.SetActive(false);
	}
	
	private IEnumerator FinishCinematic()
	{
		// Dropping the movie also stops Update from running its playing branch.
		movie = null;
		
		
		if(!isCredits)
		{
			// Fades to black at once and waits 0.1 seconds before hiding the video screen.
			yield return BlackScreenController.Instance.StartCoroutine( BlackScreenController.Instance.fadeToBlackScreen(0) );							yield return new WaitForSeconds(0.1f);
			
			ActivateVideoScreen(false);
			
			if(credits != null)
			{
				// With a credits trigger, control passes to that trigger, and the HUD, audio and
				// player are left locked here.
				credits.processTrigger();
				yield break;				
			}
			else
			{
				Playing = false;
				yield return BlackScreenController.Instance.StartCoroutine( BlackScreenController.Instance.cleanBlackScreen(BlackScreenController.Instance.CleanScreenTime) );			
				RandallHUDFrame.Instance.ToggleCharacterBarMenu(true);
				if(MasterAudio.Instance != null)
				MasterAudio.UnmuteBus( "Ambient" );
				
				psai.net.PsaiCore.Instance.SetPaused(false);
								
				EncounterController.Instance.SetPlayerStatus(true);
				EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = true;
				// Follow-up actions fire only if their object is still active, 0.2 seconds after
				// control returns, and are then cleared.
				if(actions != null &&  actions.gameObject.activeInHierarchy)
				{
					yield return new WaitForSeconds(0.2f);
					actions.ProcessTrigger();				
				}
				actions = null;			
				
				// Pause is allowed again only after every other restore step.
				EncounterController.Instance.ThePlayerController.CAN_PAUSE = true;
				
			}			
		}
		else
		{
			// When the cinematic is the credits, the game goes to the main menu instead of being
			// restored.
			RandallGame.Instance.GoToMainMenu();
		}
	}
	#endregion
}
