/*
 * Moves a flamethrower between two positions in an endless cycle. Each pass starts the forward or
 * reverse movement, turns the flame toward the matching angle, waits for the move to finish and
 * then for timeBeforeFire, fires for flameTime, and switches sides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovingFlamethrower : MonoBehaviour {

	public EnterExitScreen flamethrowerMovement;

	public Lanzallamas flamethrower;

	public AutoRotate flameRotation;

	public List<float> rotationAngles;

	public float	flameTime,
					timeBetweenMovement,
					timeBeforeFire;

	public float rotationSpeed = 10f;

	int onFirstPosition;

	bool isRunning;

	void Start () {	
		StartRoom ();
	}

	public void StartRoom(){
		isRunning = true;
		onFirstPosition = 1;

		StartCoroutine ("MainUpdate");
	}

	IEnumerator MainUpdate(){
		
		while (isRunning) {
			
			if (onFirstPosition == 1) {
				flamethrowerMovement.StartMovement ();
				// rotationAngles[0] is used on forward passes and rotationAngles[1] on reverse
				// passes, so the list needs at least two entries.
				flameRotation.endAnglePositions [0] = rotationAngles [0];
			} else {
				flamethrowerMovement.StartMovementInReverse ();
				flameRotation.endAnglePositions [0] = rotationAngles [1];
			}

			// onFirstPosition alternates between 1 and -1, so the sign of the rotation speed flips
			// each pass: for example 10, then -10.
			flameRotation.rotationSpeed = onFirstPosition * rotationSpeed;
			flameRotation.Rotate ();

			while (flamethrowerMovement.isRunning || flamethrowerMovement.isRunningInReverse) {
				yield return new WaitForSeconds (2f * Time.fixedDeltaTime);
			}

			yield return new WaitForSeconds (timeBeforeFire);

			flamethrower.StartFlame ();

			yield return new WaitForSeconds (flameTime);

			flamethrower.StopFlame ();

			onFirstPosition *= -1;

		}
	}

}
