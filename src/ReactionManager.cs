/*
 * Takes control of the player character away and gives it back. BlockRandall clears player
 * control, can fade the ambient light to red, and starts two coroutines by name. pressJab fills a
 * UI bar with each jab press. checkReaction watches for a hit reaction on this object's
 * controller. Whichever condition is met first calls ReleaseRandall, which restores control, hides
 * the bar and the stun effect, and fades the light back only if the block changed it. The two
 * fades stop each other by name, so only one drives the light at a time.
 */
using UnityEngine;
using System.Collections;

public class ReactionManager : MonoBehaviour {
	private randallCharacterController randallcc;
	private bool barraLlena = false;
	private Color MindControlColor = Color.red;
	private Color currentColor;
	private Color[] lightcolour;
	private float colorFadeTime = 1.0f;
	private bool _ambientColorWasSet = false;
	// Use this for initialization
	void Start () {
		randallcc =  GetComponent<randallCharacterController>();
	}

	public bool isRandallFree() {
		bool free = false;
		if (randallcc.PLAYERCONTROLLED) {
			free = true;
		} else {
			free = false;
		}
		return free;
	}
	
	//--------------------
	public IEnumerator SetMindControlColor(){
		// Stopping by string only reaches coroutines started by string, as the fades are in this
		// class.
		StopCoroutine("SetNormalColor");
		currentColor = RenderSettings.ambientLight;
		float time = 0.0f;
        while (time <= colorFadeTime){
            time += Time.fixedDeltaTime/colorFadeTime;
            RenderSettings.ambientLight = Color.Lerp (currentColor, MindControlColor, time );
            yield return new WaitForFixedUpdate();
        }
	}
	
	public IEnumerator SetNormalColor(){
		StopCoroutine("SetMindControlColor");
		currentColor = RenderSettings.ambientLight;
		float time = 0.0f;
        while (time <= colorFadeTime){
            time += Time.fixedDeltaTime/colorFadeTime;
            RenderSettings.ambientLight = Color.Lerp (currentColor, EncounterController.Instance.InitialAmbientColor, time);
            yield return new WaitForFixedUpdate();
        }
        // Ends on the exact initial colour, not on the last interpolated value.
        RenderSettings.ambientLight = EncounterController.Instance.InitialAmbientColor;
	}
	
	//-------------------
	public void BlockRandall(bool setAmbientColor = false){
		// Remembered so that ReleaseRandall only undoes a colour change this block made.
		_ambientColorWasSet = setAmbientColor;
		
		if (setAmbientColor) {
			StartCoroutine("SetMindControlColor");
		}
		
		EncounterController.Instance.ThePlayerController.IObj.ResetController();
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
		StartCoroutine("pressJab");
		StartCoroutine("checkReaction");
	}
	
	/// <summary>
	/// Polled once per fixed step; a hit reaction ends the jab minigame early and frees the player.
	/// </summary>
	public IEnumerator checkReaction(){
		while(true){
			if(randallcc.reactionActive){
				StopCoroutine("pressJab");
				ReleaseRandall();
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	public IEnumerator pressJab(){
		randallcc.efectoRayosStun.SetActive(true);
		UIMindControlBar.Instance.StartBar();
		while (true){
			if (RandallInputManager.Instance.CharacterActions.Jab.WasPressed){
				UIMindControlBar.Instance.UpdateProgress();
			}
			// The 0.2 s pause keeps the full bar visible before it hides and control returns.
			if(UIMindControlBar.Instance.IsBarFull()){
				yield return new WaitForSeconds(0.2f);
				UIMindControlBar.Instance.HideBar();
				ReleaseRandall();
				break;
			}
		    yield return new WaitForFixedUpdate();
		}
	}
	
	//--------------------
	public void ResetColor(){
		// Skips the fade when the light already matches the initial colour.
		if(EncounterController.Instance.InitialAmbientColor != RenderSettings.ambientLight){
			StartCoroutine("SetNormalColor");
		}
	}
	
	public void ReleaseRandall(){
		barraLlena = true;
		randallcc.IObj.ResetController();
		randallcc.PLAYERCONTROLLED = true;
		
		UIMindControlBar.Instance.HideBar();
		
		randallcc.efectoRayosStun.SetActive(false);
		randallcc.cancelWonkie();
		
		if (_ambientColorWasSet && EncounterController.Instance.InitialAmbientColor != RenderSettings.ambientLight) {
			_ambientColorWasSet = false;
			StartCoroutine("SetNormalColor");	
		}
	}
	
}
