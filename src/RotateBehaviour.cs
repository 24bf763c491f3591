/*
 * Swings the object about z and back for ever with iTween. startRotation counts fixed steps until
 * cooldown has passed, then rotate alternates between rotateAngle and rotateBack. Each of those
 * starts rotateAgain, which waits the tween time and restarts the countdown, so one swing takes
 * about cooldown plus time seconds.
 */
using UnityEngine;
using System.Collections;

public class RotateBehaviour : MonoBehaviour {
	public float rotationAngle = 45;
	public float time = 1;
	public float cooldown = 1;
	
	private bool rotated = false;
	private float rotationValue;

	void Start()
	{
		rotationValue = calculateRotationValue();
		StartCoroutine("startRotation");
	}
	
	public float calculateRotationValue() {
		// iTween.RotateBy reads amounts as fractions of a full turn; for example, 45 degrees gives
		// -0.125, an eighth of a turn with the sign flipped.
		return -rotationAngle / 360;
	}

	public IEnumerator startRotation() {
		float seconds = 0;
		while (true) {
			if(seconds >= cooldown) {
				rotate();
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
	}
	
	public IEnumerator rotateAgain() {
		yield return new WaitForSeconds(time);
		StartCoroutine("startRotation");
	}	

	public void rotate()
	{
		if(!rotated)
		{
			rotateAngle();
		}
		else
		{
			rotateBack();
		}
	}	

	public void rotateAngle()
	{
		iTween.RotateBy(gameObject, new Vector3(0, 0, rotationValue), time);
		rotated = true;
		StartCoroutine("rotateAgain");
	}

	public void rotateBack()
	{
		iTween.RotateBy(gameObject, new Vector3(0, 0, -rotationValue), time);
		rotated = false;
		StartCoroutine("rotateAgain");
	}	

}
