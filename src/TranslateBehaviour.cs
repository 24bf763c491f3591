/*
 * Slides the object along x by distance and back, for ever, with iTween.MoveBy. startTranslation
 * counts fixed steps until cooldown has passed, then translate alternates between forward and
 * back. Each move plays sound through MasterAudio at intensity, if a sound is set. translateAgain
 * waits time seconds, then restarts the countdown.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class TranslateBehaviour : MonoBehaviour {
	public float distance;
	public float time = 1;
	public float cooldown = 1;
	public float intensity = 1;
	public string sound;

	private bool translated = false;


	void Start()
	{
		StartCoroutine("startTranslation");
	}

	public IEnumerator startTranslation() {
		float seconds = 0;
		while (true) {
			// Example: cooldown 1 with fixedDeltaTime 0.02 waits about 50 fixed steps before
			// moving.
			if(seconds >= cooldown) {
				translate();
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
	}

	public void translate()
	{
		if(!translated)
		{
			translateForward();
		}
		else
		{
			translateBack();
		}
	}

	public void translateForward()
	{
		// A null or empty sound name skips playback, and the move still happens.
		if(sound != null && sound != string.Empty) {
			MasterAudio.PlaySound(sound, intensity);
		}
		iTween.MoveBy(gameObject, new Vector3(distance, 0, 0), time);
		translated = true;
		StartCoroutine("translateAgain");
	}

	public void translateBack()
	{
		if(sound != null && sound != string.Empty) {
			MasterAudio.PlaySound(sound, intensity);
		}
		iTween.MoveBy(gameObject, new Vector3(-distance, 0, 0), time);
		translated = false;
		StartCoroutine("translateAgain");
	}	

	public IEnumerator translateAgain() {
		yield return new WaitForSeconds(time);
		StartCoroutine("startTranslation");
	}

}
