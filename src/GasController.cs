/*
 * Cycles a gas vent on and off. The tapas animators open or close first, and after a short delay
 * the particle emission, the danio damage object and the hazard sound follow. On enable, launch
 * waits delayStart and then does one of three things: starts the self-repeating fadeIn/fadeOut
 * loop (open for timeOn, closed for timeOff), opens the gas once, or, when activateFade is false,
 * only opens the animators. With activateFade false, the gas is switched through InitGas and
 * StopGas. Active reports whether gas is currently emitting.
 */
using UnityEngine;
using System.Collections;

public class GasController : MonoBehaviour {

	public Animator[] tapas;

	public bool activateFade=true;
	public float delayStart;
	public float timeOn;
	public float timeOff;	
	ParticleSystem particles;

	public GameObject danio;

	float originalEmision;

	bool hasStarted,
		 GasActive;

	AudioHazzardController audioController;

	public bool Active{
		get{ return GasActive;}
	}

	// Use this for initialization
	void Start () {
		particles = GetComponent<ParticleSystem> ();

		if (danio == null) {
			// When no danio is assigned, falls back to the parent's child named Danio.
			danio = transform.parent.FindChild ("Danio").gameObject;
		}

	
		// Stores the emission rate set in the editor. Each opening restores it, and each closing
		// sets the rate to 0.
		originalEmision = particles.emissionRate;
		hasStarted = true;

		audioController = GetComponent<AudioHazzardController> ();

	}
	
	void OnEnable () {
		// Started by name so that StopAllCoroutines in OnDisable cancels it. launch always yields
		// before it touches particles, so Start has assigned them even on the first enable.
		StartCoroutine ("launch");
	}

	void OnDisable(){
		StopAllCoroutines ();
	}

	IEnumerator launch(){

		// When there is a start delay, the covers are closed first so the vent stays shut while it
		// waits.
		if (delayStart > 0) {
			for (int i = 0; i < tapas.Length; i++) {
				tapas [i].SetBool ("active", false);
			} 						
		}

		yield return new WaitForSeconds (delayStart);

		if (gameObject.activeInHierarchy) {
			if (activateFade) {
				// A timeOff of 0 means there is no closed phase: the gas opens once and stays on
				// instead of looping.
				if (timeOff != 0) {
					StartCoroutine ("fadeIn");
				}else{
					StartCoroutine ("fadeInStandalone");
				}
			} else {
				for (int i = 0; i < tapas.Length; i++) {
					tapas [i].SetBool ("active", true);
				} 				
			}

		}
	}

	/// <summary>
	/// Manual control only; the call is ignored while activateFade runs the automatic cycle.
	/// </summary>
	public void InitGas(){
		if (activateFade) {
			return;
		}
		StartCoroutine ("fadeInStandalone");
	}

	IEnumerator fadeInStandalone(){
		for (int i = 0; i < tapas.Length; i++) {
			tapas [i].SetBool ("active", true);
		} 

		// Waits 1.2 s so the covers are open before gas appears; closing waits only 0.3 s.
		yield return new WaitForSeconds(1.2f);

		// The sound plays only when this hazard's room is the camera's current room.
		if (audioController != null && audioController.room == Camera.main.GetComponent<CameraSmoothFollow2D> ().RoomActual) {
			audioController.PlaySound ();
		}
		particles.emissionRate = originalEmision;
		GasActive = true;
		danio.SetActive (true);
	}
		

	public void StopGas(){
		if (activateFade) {
			return;
		}

		StartCoroutine ("fadeOutStandalone");
	}

	IEnumerator fadeOutStandalone(){
		for (int i = 0; i < tapas.Length; i++) {
			tapas [i].SetBool ("active", false);
		} 

		yield return new WaitForSeconds(.3f);

		particles.emissionRate = 0;

		if (audioController != null) {
			audioController.StopSound ();
		}
		GasActive = false;
		danio.SetActive (false);
	}

	IEnumerator fadeIn(){

		for (int i = 0; i < tapas.Length; i++) {
			tapas [i].SetBool ("active", true);
		} 

		yield return new WaitForSeconds(1.2f);
		particles.emissionRate = originalEmision;
		if (audioController != null && audioController.room == Camera.main.GetComponent<CameraSmoothFollow2D> ().RoomActual) {
			audioController.PlaySound ();
		}
		GasActive = true;
		danio.SetActive (true);

		yield return new WaitForSeconds (timeOn);
		// fadeIn and fadeOut start each other, so the cycle repeats until OnDisable stops all
		// coroutines.
		StartCoroutine ("fadeOut");

	}

	IEnumerator fadeOut(){
		for (int i = 0; i < tapas.Length; i++) {
			tapas [i].SetBool ("active", false);
		} 

		yield return new WaitForSeconds(.3f);

		particles.emissionRate = 0;

		if (audioController != null) {
			audioController.StopSound ();
		}
		GasActive = false;
		danio.SetActive (false);
		yield return new WaitForSeconds (timeOff);
		StartCoroutine ("fadeIn");
	}

}
