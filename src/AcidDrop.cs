/*
 * Runs a repeating acid drop. A physics body is held frozen at its local origin, released under
 * gravity after a delay, and frozen again when it lands. StartDrop and RestartDrop move the
 * collider back to the origin and start the WaitingToFall coroutine. That coroutine plays an
 * optional start animation for a set number of physics steps, waits, and calls DropAcid to let the
 * body fall. AcidDropAnimation reports a landing through StopDrop, which splashes and loops back
 * into RestartDrop when AutoAcidDrop is set. onStart picks the first delay and totalTime the later
 * ones, and the end of the player's respawn resets the whole cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AcidDrop : MonoBehaviour {

	public	AcidDropAnimation	acidDropAnimation; 

	public	bool				AutoAcidDrop					= true;

	public	BoxCollider			acidCollider;
	public	Rigidbody			acidDropRigidbody;

	/// <summary>
	/// Seconds waited before each drop after the first one, used when useTotalDropTime is off.
	/// </summary>
	public	float				timeBetweenDrops;

	public	float				initialDropTime;

	/// <summary>
	/// With this on, the wait is totalDropTime minus the time since the previous release, so drops
	/// keep a fixed period; e.g. totalDropTime 3 with 1.2 s already passed gives a 1.8 s wait.
	/// </summary>
	public	bool				useTotalDropTime;

	public	float				totalDropTime;

	public	bool				autoFall;

	public	GameObject			startAnimation;
	/// <summary>
	/// Number of physics steps the start animation stays active before the wait begins; with 0 it
	/// is shown and hidden at once.
	/// </summary>
	public	int					startAnimFrames;

	public	Animator			acidAnimator;
	public	SpriteRenderer		acidRenderer;

	/// <summary>
	/// True until the first wait after StartDrop or RestartAcidDrop; while set, the wait is
	/// initialDropTime instead of the per-drop wait.
	/// </summary>
	bool						onStart;

	/// <summary>
	/// Holds Time.time at the last release; WaitingToFall briefly reuses it to hold the elapsed
	/// time since then.
	/// </summary>
	float						totalTime;

	public	GameObject			myDamage;

	/// <summary>
	/// Remembers the player's respawn flag from earlier frames, so Update can act on the frame the
	/// flag turns off.
	/// </summary>
	bool						isRespawning		= false;

	/// <summary>
	/// Keeps OnEnable from starting a second cycle on first activation, since OnEnable runs before
	/// Start.
	/// </summary>
	bool						hasStarted			= false;

	void	Start ()
	{
		if (AutoAcidDrop)
			StartDrop ();
		hasStarted = true;
	}

	void	OnEnable ()
	{
		if (hasStarted)
			if (AutoAcidDrop)
				StartDrop();
	}

	/// <summary>
	/// The drop sprite stays hidden until WaitingToFall shows it.
	/// </summary>
	void	Awake ()
	{
		if (acidRenderer != null)
			acidRenderer.enabled = false;
		onStart = true;
	}

	void	Update ()
	{
		// Runs once when respawning ends. RestartAcidDrop freezes the drop and stops all
		// coroutines; an auto drop then starts a new cycle.
		if (GameController.Instance.RandallIsRespawning && isRespawning == false)
			isRespawning = true;
		if (isRespawning == true && GameController.Instance.RandallIsRespawning == false)
		{
			isRespawning = false;
			RestartAcidDrop ();
			if (AutoAcidDrop)
				StartDrop ();
		}
	}

	void	OnDisable ()
	{
		// Stopping coroutines here means a later enable starts again from StartDrop instead of
		// resuming a half-finished wait.
		StopAllCoroutines ();
		if (acidRenderer != null)
			acidRenderer.enabled = false;
	}

	/// <summary>
	/// Returns the drop to a frozen, hidden state at its origin without starting a new cycle;
	/// setting onStart makes the next cycle use initialDropTime.
	/// </summary>
	public	void	RestartAcidDrop ()
	{
		if (acidRenderer != null)
			acidRenderer.enabled = false;
		onStart = true;
		StopAllCoroutines ();
		Vector3 a = new Vector3 (0f, 0f, 0f);
		acidCollider.transform.localPosition = a;
		acidDropRigidbody.useGravity = false;
		acidDropRigidbody.velocity = Vector3.zero;
		acidDropRigidbody.constraints = RigidbodyConstraints.FreezeAll;
	}

	/// <summary>
	/// Reactivates the objects StopSplash may have hidden and keeps the collider off until release,
	/// so nothing is hit while the drop waits.
	/// </summary>
	public	void	StartDrop ()
	{
		acidCollider.gameObject.SetActive (true);
		myDamage.SetActive (true);
		acidCollider.enabled = false;
		onStart = true;
		Vector3 a = new Vector3 (0f, 0f, 0f);
		acidCollider.transform.localPosition = a;
		StartCoroutine ("WaitingToFall");
	}

	/// <summary>
	/// Only vertical motion is left free, so the drop falls straight down from its origin; SetFall
	/// arms the landing check in AcidDropAnimation.
	/// </summary>
	public	void	DropAcid ()
	{
		acidCollider.enabled = true;
		acidDropRigidbody.velocity = Vector3.zero;
		acidDropRigidbody.useGravity = true;
		Vector3 a = new Vector3 (0f, 0f, 0f);
		acidCollider.transform.localPosition = a;
		acidDropRigidbody.constraints = RigidbodyConstraints.FreezeRotation
			| RigidbodyConstraints.FreezePositionX
			| RigidbodyConstraints.FreezePositionZ;
		acidDropAnimation.SetFall ();
	}

	public	void	StopAcidDrop ()
	{
		autoFall = false;
	}

	/// <summary>
	/// Freezes the drop where it is. With the animation, it splashes and, after 0.25 s plus one
	/// physics step, an auto drop restarts and any other is hidden; otherwise it restarts at once.
	/// </summary>
	public	void	StopDrop	(bool withAnimation = true)
	{
		acidCollider.enabled = false;
		acidDropRigidbody.velocity = Vector3.zero;
		acidDropRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		acidDropRigidbody.useGravity = false;
		if (startAnimation != null)
			startAnimation.SetActive (false);
		// The sprite on the animator's object is hidden first; the splash branch turns it back on
		// to play the splash.
		if (acidAnimator != null && acidAnimator.GetComponent<SpriteRenderer> () != null)
			acidAnimator.GetComponent<SpriteRenderer> ().enabled = false;

		if (withAnimation)
		{
			if (acidAnimator != null)
			{
				if (acidAnimator.GetComponent<SpriteRenderer> () != null)
					acidAnimator.GetComponent<SpriteRenderer> ().enabled = true;
				
				acidAnimator.SetBool ("DoTheSplash", true);
			}
			StartCoroutine ("StopSplash");
		}
		else
		{
			RestartDrop ();
		}
	}

	IEnumerator	StopSplash ()
	{
		yield return new WaitForSeconds (0.25f);
		if (acidAnimator != null)
			acidAnimator.SetBool ("DoTheSplash", false);
		if (acidRenderer != null)
			acidRenderer.enabled = false;
		yield return new WaitForFixedUpdate();
		if (AutoAcidDrop == false)
		{
			acidCollider.gameObject.SetActive (false);
 			myDamage.SetActive (false);
		}
		else
			RestartDrop ();
	}

	/// <summary>
	/// Unlike StartDrop, this leaves onStart alone, so the wait uses timeBetweenDrops or
	/// totalDropTime rather than initialDropTime.
	/// </summary>
	public	void	RestartDrop ()
	{
		acidCollider.gameObject.SetActive (true);
		myDamage.SetActive (true);
		acidCollider.enabled = false;
		Vector3 a = new Vector3 (0f, 0f, 0f);

		acidCollider.transform.localPosition = a;
		StartCoroutine ("WaitingToFall");
	}

	IEnumerator	WaitingToFall ()
	{
		if (startAnimation != null)
		{
			startAnimation.SetActive (true);
			int frames = 0;
			// Counts physics steps via WaitForFixedUpdate, not rendered frames.
			while (true)
			{
				if (frames >= startAnimFrames)
				{
					startAnimation.SetActive (false);
					break;
				}
				yield return new WaitForFixedUpdate ();
				frames++;
			}

		}

		if (acidRenderer != null)
			acidRenderer.enabled = true;

		if (onStart)
		{
			onStart = false;
			if (initialDropTime > 0)
				yield return new WaitForSeconds (initialDropTime);
		}
		else
		{
			// Elapsed time since the last release; e.g. released at 10.0 and reaching here at 11.2
			// gives 1.2.
			totalTime = Time.time - totalTime;
			if (useTotalDropTime)
			{
				yield return new WaitForSeconds (totalDropTime - totalTime);
			}
			else
			{
				yield return new WaitForSeconds (timeBetweenDrops);
			}
		}
		totalTime = Time.time;
		DropAcid ();
	}

}
