/*
 * Moves a saw back and forth with an EnterExitScreen. While running it repeats this sequence: wait
 * timeToWaitOnStateOne, move forward, wait timeToWaitOnStateTwo, move back, then stop all sounds
 * on this transform.
 */
using UnityEngine;
using System.Collections;

public class MovingSaw : MonoBehaviour {

	public Room ActualRoom;

	public EnterExitScreen sawMovement;

	public float timeToWaitOnStateOne,
				 timeToWaitOnStateTwo;

	public bool autoStart;

	bool	isRunning;

	bool hasStarted;

	void Start () {
		
		if (autoStart) {
			StartSaw ();
		}
		hasStarted = true;
	}

	/// <summary>
	/// Re-enabling reruns Start so autoStart saws resume. The first enable is skipped because Unity
	/// calls Start itself then.
	/// </summary>
	void OnEnable(){
		if (hasStarted) {
			Start ();		
		}
	}

	public void StartSaw(){
		isRunning = true;
		StartCoroutine ("MainUpdate");
	}

	public void StopSaw(){
		isRunning = false;
		StopCoroutine ("MainUpdate");
	}

	IEnumerator MainUpdate(){
		
		while (isRunning) {

			yield return new WaitForSeconds (timeToWaitOnStateOne);
			sawMovement.StartMovement ();
			while (sawMovement.isRunning) {
				yield return new WaitForFixedUpdate ();
			}

			yield return new WaitForSeconds (timeToWaitOnStateTwo);
			sawMovement.StartMovementInReverse ();

			while (sawMovement.isRunningInReverse) {
				yield return new WaitForFixedUpdate ();
			}

			DarkTonic.MasterAudio.MasterAudio.StopAllSoundsOfTransform (transform);

		}
	}

	void playSierraSound(string name){
		// Plays the named sound only when the saw's room is the camera's current room.
		if (ActualRoom == Camera.main.GetComponent<CameraSmoothFollow2D> ().RoomActual) {
			DarkTonic.MasterAudio.MasterAudio.PlaySound (name);
		}
	}

}
