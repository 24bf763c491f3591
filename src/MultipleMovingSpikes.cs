/*
 * Animates a row of spike hazards as a travelling wave, with activeSpikes recording whether each
 * spike is up. Every timeBetweenMovement, each spike copies the state of the spike after it. The
 * last spike flips when the trailing totalUpSpikes entries were all up, or the trailing
 * totalDownSpikes entries were all down. InitializeSpikes raises the spikes marked active and
 * records the pattern that RestartSpikes reads back. HideSpikes stops the loop and lowers the
 * active spikes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultipleMovingSpikes : Hazzard {

	public List<SpikeHazzard> spikes;

	public int totalUpSpikes;
	public int totalDownSpikes;


	public float timeBetweenMovement;

	public List<bool> activeSpikes;

	public bool autoStart;

	bool isRunning;
	public bool IsRunning{
		get { return isRunning; }
	}

	public bool HideSpikesOnStart;

	List<bool> activeSpikesOriginal;

	void OnDisable(){
		StopAllCoroutines ();
		// Disabling stops the wave and lowers every spike currently marked up.
		HideSpikes ();
	}

	void OnEnable(){
		// With HideSpikesOnStart set, the spikes stay down until InitializeSpikes is called.
		if (!HideSpikesOnStart) {
			InitializeSpikes ();
		}

		if (autoStart) {
			StartHazzard ();				
		}	
	}

	public void InitializeSpikes(){
		activeSpikesOriginal = new List<bool> ();

		for (int i = 0; i < activeSpikes.Count; i++) {
			if (activeSpikes [i]) {
				spikes [i].FullSpikes ();
			}
			activeSpikesOriginal.Add (activeSpikes [i]);
		}
	}

	public void HideSpikes(){
		isRunning = false;
		StopCoroutine ("MainUpdate");

		activeSpikesOriginal = new List<bool> ();

		for (int i = 0; i < activeSpikes.Count; i++) {
			if (activeSpikes [i]) {
				spikes [i].ReturnSpikes ();
			}
		}		
	}

	public void RestartSpikes(){
		isRunning = false;
		StopCoroutine ("MainUpdate");
		for (int i = 0; i < activeSpikes.Count; i++) {
			
			// Copies the recorded starting pattern back into activeSpikes and moves each spike to
			// match.
			activeSpikes [i] = activeSpikesOriginal [i];

			if (activeSpikes [i]) {
				spikes [i].FullSpikes ();
			} else {
				spikes [i].ReturnSpikes ();
			}
		}
		StartCoroutine ("MainUpdate");
	}

	public override void StartHazzard(){
		if (!isRunning) {
			isRunning = true;
			StartCoroutine ("MainUpdate");
		}
	}

	public override void Detected(){
		if (!isRunning) {
			StartHazzard ();
		}
	}


	IEnumerator MainUpdate(){
		
		while (isRunning) {
			yield return new WaitForSeconds (timeBetweenMovement);

			bool allUp = true;
			bool allDown = true;
			// Checks only the last totalUpSpikes entries. For example, with 6 spikes and
			// totalUpSpikes 2, it checks indices 4 and 5.
			for (int i = activeSpikes.Count - (totalUpSpikes); i < activeSpikes.Count; i++) {
				if (!activeSpikes [i]) {
					allUp = false;
				}
			}

			for (int i = activeSpikes.Count - (totalDownSpikes); i < activeSpikes.Count; i++) {
				if (activeSpikes [i]) {
					allDown = false;
				}
			}

			// Each spike takes the state of its right-hand neighbour, which is read before that
			// neighbour changes, so the pattern shifts one place toward index 0. For example, 0110
			// becomes 1100 before the last spike is handled.
			for (int i = 0; i < activeSpikes.Count - 1; i++) {
				if (activeSpikes [i] && !activeSpikes [i + 1]) {
					spikes [i].ReturnSpikes ();
					activeSpikes [i] = false;
				} else if (!activeSpikes [i] && activeSpikes [i + 1]) {
					spikes [i].FullSpikes ();
					activeSpikes [i] = true;
				}
			}

			// allUp and allDown were measured before the shift, so the last spike flips based on
			// the previous pattern, and allUp is checked first.
			if (allUp) {
				spikes [activeSpikes.Count - 1].ReturnSpikes ();
				activeSpikes [activeSpikes.Count - 1] = false;
			} else if (allDown) {
				spikes [activeSpikes.Count - 1].FullSpikes ();
				activeSpikes [activeSpikes.Count - 1] = true;
			}
		}
	}

}
