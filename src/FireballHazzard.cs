/*
 * Moves an EnterExitScreen back and forth for as long as the object is enabled. Each pass runs the
 * forward movement and the next pass runs the reverse, polling the mover's running flag every two
 * physics steps. Disabling stops the loop, and enabling restarts it going forward.
 */
using UnityEngine;
using System.Collections;

public class FireballHazzard : MonoBehaviour {

	public EnterExitScreen enterExitScreen;

	public float timeBetweenMovement;

	bool isRunning,
		 onGo;

	float	elapsedTime;


	void OnEnable(){
		StartHazzard ();
	}

	void OnDisable(){
		StopAllCoroutines ();
	}

	public void StartHazzard(){
		isRunning = true;
		onGo = true;

		StartCoroutine (MainUpdate ());
	}

	IEnumerator MainUpdate(){
		while (isRunning) {
			
			elapsedTime = Time.time;

			if (onGo) {
				enterExitScreen.StartMovement ();

				while (enterExitScreen.isRunning) {
					yield return new WaitForSeconds (2f * Time.fixedDeltaTime);
				}

			} else {
				enterExitScreen.StartMovementInReverse ();

				while (enterExitScreen.isRunningInReverse) {
					yield return new WaitForSeconds (2f * Time.fixedDeltaTime);
				}

			}
			elapsedTime = Time.time - elapsedTime;
			onGo = !onGo;
			// Pads each pass to timeBetweenMovement, measured from when the pass began. For
			// example, a period of 3 s with a movement that took 1.2 s waits another 1.8 s.
			yield return new WaitForSeconds (timeBetweenMovement - elapsedTime);

		}
	}

}
