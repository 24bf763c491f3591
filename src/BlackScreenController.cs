/*
 * Fades a full-screen UI Image between clear and black with easeInSine over fixed-update steps,
 * and exposes itself through a static Instance. Start pauses music after one second; once
 * MainSceneController reports startup finished, Init fades the screen out unless a cinematic plays
 * on start. FixedUpdate retries Init until then. IsActive records whether the screen is black, and
 * each fade exits at once if already in its target state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BlackScreenController : MonoBehaviour {

	private bool _IsActive = true;

	public bool IsActive{
		get {
			return _IsActive;
		}
	}

	private Image blackScreen;
	private easeEquations easeEqVar;

	public bool ActiveOnStart = true;
	public float CleanScreenTime = 2f;
	private bool HasLevelStarted;
	public static BlackScreenController Instance;

	#region unity methods
	void Awake() {
		blackScreen = GetComponent<Image>();
		easeEqVar = gameObject.AddComponent<easeEquations>();
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		// _IsActive starts true, so this zero-length fade returns immediately.
		StartCoroutine(fadeToBlackScreen(0f));

		Invoke("pauseMusic", 1f);

		Init();
	}

	void Init() {

		if(!MainSceneController.HasFinishedStartup)
			return;

		HasLevelStarted = true;

		if(!CinematicController.Instance.PlayOnStart) {

			StartCoroutine(cleanBlackScreen(2f));
			// Invoked after the same 2 s the fade lasts.
			Invoke("ActivateLevel", 2f);
		}
	}

	void FixedUpdate() {
		if(!HasLevelStarted) {
			Init();
		}	
	}
	#endregion

	public void ActivateLevel() {
	}

	public void pauseMusic() {
		psai.net.PsaiCore.Instance.SetPaused(true);
	}


	public IEnumerator fadeToBlackScreen(float fadeTime) {
		var currentColor = blackScreen.color;

		if(IsActive) {
			yield break;
		}	
		
		var initialAlpha = 0f;
		var finalAlpha = 1f;
		var currentAlpha = 0f;
		float actualSecs = 0;


		while(actualSecs <= fadeTime) {

			currentAlpha = easeEqVar.easeInSine(actualSecs, initialAlpha, finalAlpha, fadeTime);

			currentColor.a = currentAlpha;
			blackScreen.color = currentColor;


			actualSecs += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		currentColor.a = 255f;
		blackScreen.color = currentColor;

		_IsActive = true;
	}

	public IEnumerator cleanBlackScreen(float fadeTime) {
		var currentColor = blackScreen.color;

		if(!IsActive) {
			yield break;
		}	

		var initialAlpha = 0f;
		var finalAlpha = 1f;
		var currentAlpha = 0f;
		float actualSecs = 0;


		while(actualSecs <= fadeTime) {
			// Subtracting from 1 makes alpha fall from 1 to 0 along the same curve.
			currentAlpha = 1-easeEqVar.easeInSine(actualSecs, initialAlpha, finalAlpha, fadeTime);

			currentColor.a = currentAlpha;
			blackScreen.color = currentColor;

			actualSecs += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		currentColor.a = 0f;
		blackScreen.color = currentColor;

		_IsActive = false;
	}

}
