/*
 * A spike trap that moves through three points using an EnterExitScreen, with currentState
 * tracking its stage: 0 retracted, 1 peeking, 2 fully out with mainDamage enabled. PrepareSpikes,
 * SetSpikes, FullSpikes and ReturnSpikes each act only from the matching state, so repeated calls
 * do nothing. MainUpdate loops through peek, pause, extend, hold for timeUp, retract and rest.
 * Detected runs the same sequence once through ShowAndHide, unless a run is already in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SpikeHazzard : Hazzard {

	public EnterExitScreen enterExitScreen;

	public BoxCollider mainDamage;

	public float timeBetweenMovement,
					timeUp,
					peekABooTime;

	public bool autoRun;

	public List<Transform> pointsToCover;

	bool isRunning;
	int currentState;

	AudioHazzardController audioController;

	void Awake(){
		currentState = 0;
		// Damage stays off until the spikes are fully out.
		mainDamage.enabled = false;
	}

	void Start () {
		
		if (autoRun) {
			StartHazzard ();
		}
	}
	
	public override void StartHazzard(){
		isRunning = true;

		StartCoroutine (MainUpdate ());


	}

	public void PrepareSpikes(){

		if (currentState == 0) {
			currentState = 1;
			// Rewrites the mover's two endpoints before each move, so one EnterExitScreen handles
			// every stage; this stage goes from point 0 to point 1.
			enterExitScreen.positionsToCover [0] = pointsToCover [0];
			enterExitScreen.positionsToCover [1] = pointsToCover [1];
			enterExitScreen.StartMovement ();
		}
	}

	public void SetSpikes(){

		if(currentState==1){
			
			if (audioController != null) {
				audioController.PlaySound ();
			}

			currentState = 2;
			enterExitScreen.positionsToCover [0] = pointsToCover [1];
			enterExitScreen.positionsToCover [1] = pointsToCover [2];
			enterExitScreen.StartMovement ();

			mainDamage.enabled = true;
		}
	}

	/// <summary>
	/// Goes from retracted straight to fully out, skipping the peek; MultipleMovingSpikes raises
	/// its spikes this way.
	/// </summary>
	public void FullSpikes(){
		if (currentState == 0) {
			
			if (audioController != null) {
				audioController.PlaySound ();
			}

			currentState = 2;
			enterExitScreen.positionsToCover [0] = pointsToCover [0];
			enterExitScreen.positionsToCover [1] = pointsToCover [2];
			enterExitScreen.StartMovement ();

			mainDamage.enabled = true;
		}
	}

	public void ReturnSpikes(){
		if (currentState != 0) {
			
			if (audioController != null) {
				audioController.PlaySound ();
			}

			currentState = 0;
			enterExitScreen.StartMovementInReverse ();

			mainDamage.enabled = false;
		}

	}

	public override void Detected(){
		if (!isRunning) {
			StartCoroutine ("ShowAndHide");
		}
	}

	IEnumerator MainUpdate(){
		
		while (isRunning) {
			PrepareSpikes ();

			while (enterExitScreen.isRunning) {
				yield return new WaitForSeconds (2f * Time.fixedDeltaTime);
			}

			yield return new WaitForSeconds (peekABooTime);

			SetSpikes ();

			while (enterExitScreen.isRunning) {
				yield return new WaitForSeconds (2f * Time.fixedDeltaTime);
			}
			// Stops the sound once the extension has finished.
			StopSound ();

			yield return new WaitForSeconds (timeUp);

			ReturnSpikes ();

			while (enterExitScreen.isRunningInReverse) {
				yield return new WaitForSeconds (2f * Time.fixedDeltaTime);
			}

			yield return new WaitForSeconds (timeBetweenMovement);
		}
	}

	public void StopSound(){
		if (audioController != null) {
			audioController.StopSound ();
		}
	}

	IEnumerator ShowAndHide(){


		// isRunning stops Detected from starting overlapping passes; clearing it at the end allows
		// the next detection to run again.
		isRunning = true;
		PrepareSpikes ();

		while (enterExitScreen.isRunning) {
			yield return new WaitForFixedUpdate ();
		}

		yield return new WaitForSeconds (peekABooTime);

		SetSpikes ();

		while (enterExitScreen.isRunning) {
			yield return new WaitForFixedUpdate ();
		}

		yield return new WaitForSeconds (timeUp);

		ReturnSpikes ();

		while (enterExitScreen.isRunningInReverse) {
			yield return new WaitForFixedUpdate ();
		}

		isRunning = false;
	}

}
