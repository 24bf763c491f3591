/*
 * In-game frame that owns the pause state and the menus shown while paused. One instance survives
 * scene loads and looks up each menu canvas once; later copies destroy themselves. The pause key
 * toggles SetPause, which pushes or pops this frame, freezes or restores time, switches player
 * control and swaps pause audio. After unpausing, a short lock keeps a repeated key press from
 * pausing again at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandallHUDFrame : UIFrame 
{
	public UICanvas bkgPauseMenu;
	public List<RandallMovelistData> characterMovelistData;
	
	private RandallPauseMenu _PauseMenu;
	private RandallOptions _Options;
	private RandallMovelistListMenu _MovelistListMenu;
	private RandallMovelistCharacterMenu _MovelistCharacterMenu;
	private RandallControlMenu _ControlMenu;
	private RandallCharBarMenu _CharBarMenu;
	
	private bool _IsPaused = false;
	
	private static RandallHUDFrame smInstance = null;
	
	private bool CanHandleNextSetPause = true;
	
	public static RandallHUDFrame Instance{
		get{return smInstance;}
	}
	
	public RandallPauseMenu PauseMenu{
		get{return _PauseMenu;}
	}
	
	public RandallOptions OptionsMenu{
		get{return _Options;}
	}
	
	public RandallMovelistListMenu MovelistListMenu{
		get{return _MovelistListMenu;}
	}
	
	public RandallMovelistCharacterMenu MovelistCharacterMenu{
		get{return _MovelistCharacterMenu;}
	}
	
	public RandallControlMenu ControlMenu{
		get{return _ControlMenu;}
	}
	
	public RandallCharBarMenu ObjetoBarras{
		get{return _CharBarMenu;}
	}
	
	public bool IsPaused{
		get{return _IsPaused;}
	}
	
	
	protected override void Awake() 
	{
		if (smInstance == null) 
		{
			smInstance = this;
			DontDestroyOnLoad(gameObject);
			base.Awake();
			
			_PauseMenu = FindObjectOfType(typeof(RandallPauseMenu)) as RandallPauseMenu;
			
			_Options = FindObjectOfType(typeof(RandallOptions)) as RandallOptions;
			
			_MovelistListMenu = FindObjectOfType(typeof(RandallMovelistListMenu)) as RandallMovelistListMenu;
			
			_MovelistCharacterMenu = FindObjectOfType(typeof(RandallMovelistCharacterMenu)) as RandallMovelistCharacterMenu;
			
			_ControlMenu = FindObjectOfType(typeof(RandallControlMenu)) as RandallControlMenu;
			
			_CharBarMenu = FindObjectOfType(typeof(RandallCharBarMenu)) as RandallCharBarMenu;
			
		} else 
		{
			DestroyObject(gameObject);
		}
	}
	
	protected override void Start()
	{
		base.Start();
		// Input stays off until a pause pushes this frame; SetPause turns it on and off together
		// with the pause.
		_CanHandleInputs = false;
		_IsPaused = false;
	}
	
	private bool returnControlToCharacter = false;
	
	private randallCharacterController randallCC;
	
		/// <summary>
		/// Looks up the object named RandallCC every frame until it is found, so the controller can
		/// appear after this frame starts. While it is missing, SetPause always returns control to
		/// the character on resume.
		/// </summary>
		void Update() {
			if(randallCC == null){
				GameObject auxPJ = GameObject.Find("RandallCC");
				if(auxPJ != null){
					randallCC = auxPJ.GetComponent<randallCharacterController>();
				}
			}
		}	
	
	public override void OnPauseKey()
	{
		// Ignored while the post-unpause lock is set or the player controller disallows pausing;
		// the lock starts only when unpausing.
		if(CanHandleNextSetPause && EncounterController.Instance.ThePlayerController.CAN_PAUSE){
			if(_IsPaused){
				StartCoroutine(WaitTillCanHandleNext());
			}
			SetPause(!_IsPaused);
		}
	}
	
	private IEnumerator WaitTillCanHandleNext(){
		CanHandleNextSetPause = false;
		// Waits two fixed timesteps of scaled time, for example 0.04 s with a 0.02 s step. The
		// unpause that follows restores timeScale to 1, so the wait can elapse.
		yield return new WaitForSeconds(2 * Time.fixedDeltaTime);
		CanHandleNextSetPause = true;
	}
	
	public void ToggleCharacterBarMenu(bool flag){
		if(_CharBarMenu){
			if(flag){
				_CharBarMenu.ShowCanvas();
			}
			else{
				_CharBarMenu.HideCanvas();
			}
		}
	}
	
	private void SetPause(bool pause){
		// The flag is written only when pausing or when no controller is found, so the value
		// captured at pause time is what the resume passes to SetPlayerStatus. For example,
		// pausing while PLAYERCONTROLLED is false stores false, and resuming passes false.
		if(randallCC != null){
			if(!randallCC.PLAYERCONTROLLED && pause){
				returnControlToCharacter = false;				
			}else if(pause){
				returnControlToCharacter = true;				
			}
		}else returnControlToCharacter = true;
		
			
		if(pause)
		{
			UIFrameManager.Instance.PushFrame(this);
			
			if(_PauseMenu){
				PushCanvas(_PauseMenu);
			}
			
			if(bkgPauseMenu)bkgPauseMenu.ShowCanvas();
			
			// Freezing timeScale stops scaled-time gameplay while the menu keeps taking input.
			Time.timeScale = 0.0f;
			_IsPaused = true;
			_CanHandleInputs = true;
			EncounterController.Instance.SetPlayerStatus(false);
			psai.net.PsaiCore.Instance.SetPaused(true);
			DarkTonic.MasterAudio.MasterAudio.PauseBus("Ambient");
			DarkTonic.MasterAudio.MasterAudio.StartPlaylist("Pausa");
		} 
		else 
		{
			UIFrameManager.Instance.PopFrame(this);
			Time.timeScale = 1.0f;
			_IsPaused = false;
			_CanHandleInputs = false;
			// ClearFrame also hides the pause background, and the character bar menu is shown
			// again.
			ClearFrame();
			ToggleCharacterBarMenu(true);
			EncounterController.Instance.SetPlayerStatus(true, returnControlToCharacter);
			psai.net.PsaiCore.Instance.SetPaused(false);
			DarkTonic.MasterAudio.MasterAudio.StopPlaylist();
			DarkTonic.MasterAudio.MasterAudio.UnpauseBus("Ambient");
		}
	}
	
	public override void ClearFrame ()
	{
		base.ClearFrame ();
		if(bkgPauseMenu)bkgPauseMenu.HideCanvas();
	}
}
