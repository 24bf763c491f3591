/*
 * Plays one delayed explosion. initAnimation marks it Started; after SecondsDelay it shows
 * AnimationToSetActive for SecondsDuration, then hides it and clears Started. With the defaults
 * the animation is visible from 0.1 s to 0.8 s.
 */
using UnityEngine;
using System.Collections;

public class ExplosionFinalDelay : MonoBehaviour
{
	public GameObject 		AnimationToSetActive;
	public float 			SecondsDelay = 0.1f;
	public float 			SecondsDuration = 0.7f;
	private bool 			_started;

	#region Properties
	public bool Started
	{
		get { return _started; }
		set { _started = value; }
	}
		#endregion

	public void initAnimation ()
	{
		// Set before the coroutine starts, so Started is already true during the delay.
		_started = true;
		StartCoroutine ("explode");
	}

	IEnumerator  explode ()
	{
		yield return new WaitForSeconds (SecondsDelay);
		AnimationToSetActive.SetActive (true);
		yield return new WaitForSeconds (SecondsDuration);
		AnimationToSetActive.SetActive (false);
		_started = false;

	}
}
