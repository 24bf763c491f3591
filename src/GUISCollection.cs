/*
 * Shows or hides a shared display through a RealTimeEventBars effect and exposes whether it is
 * currently shown. ShowDisplay and HideDisplay start the same coroutine by name.
 */
using UnityEngine;
using System.Collections;

public class GUISCollection : MonoBehaviour {

	private easeEquations easeEqVar;
	
	public static GUISCollection Instance;
	
	private RealTimeEventBars RTEBars;
	
	public randallCharacterController playerControl;
	
	private bool ShowingDisplay;
	public bool IsShowingDisplay{
		get{
			return ShowingDisplay;
			}
		}
	
	public float TimeTransitionDisplay = 0.5f;
	
	public bool setDisplayDown = true;
	
	// Use this for initialization
	void Awake() {
		// The singleton is set in Awake so other scripts can use it from their own Start.
		Instance = this;
	}
	
	void Start () {
		RTEBars = RealTimeEventBars.RealTimeEventBarsInstance;
		
		easeEqVar = gameObject.AddComponent<easeEquations>();
		
		// If RandallCC is missing, Find returns null and playerControl stays null.
		try{
			playerControl = GameObject.Find("RandallCC").GetComponent<randallCharacterController>();	
		} catch (System.NullReferenceException){
			playerControl = null;
			} 
		
	}//fin start

	
	public void ShowDisplay(){
		StartCoroutine("ShowHideDisplayCoroutine", "muestra");
	}
	
	public void HideDisplay(){
		StartCoroutine("ShowHideDisplayCoroutine", "oculta");
	}
	
	
	public	IEnumerator ShowDisplayCoroutine() {
			StartCoroutine("ShowHideDisplayCoroutine", "muestra");
			yield return new WaitForFixedUpdate();
		} //fin ShowDisplayCoroutine
		
	public IEnumerator ShowHideDisplayCoroutine(string tipo){
			
			// Showing sets the flag and disables player and HUD before the effect. Hiding
			// re-enables them only after RTEBars stops running, so IsShowingDisplay covers the
			// whole show-to-hide span.
			if(tipo == "muestra"){
				ShowingDisplay = true;
				EncounterController.Instance.SetPlayerStatus(false);
				RandallHUDFrame.Instance.ToggleCharacterBarMenu(false);
			}
			
			RTEBars.ActivateEffect();
			
			
			while (RTEBars.IsRunning){
				yield return new WaitForFixedUpdate();
			} 
			
			if(tipo == "oculta"){
				ShowingDisplay = false;
				EncounterController.Instance.SetPlayerStatus(true);
				RandallHUDFrame.Instance.ToggleCharacterBarMenu(true);
			}
			
		} // fin ShowHideDisplayCoroutine
		

		
} // fin clase GUIS COLLECTION
