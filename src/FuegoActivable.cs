/*
 * Fire effect that starts when a collider named HitBoxBomb enters its trigger. It turns on the
 * particles and the Hit object and keeps them on for _TimeLive seconds. It then stops emission and
 * hides Hit, and waits one particle lifetime before stopping and hiding the effect. A new hit
 * restarts the live timer and cancels any pending shutdown.
 */
using UnityEngine;
using System.Collections;

public class FuegoActivable : MonoBehaviour
{
	public GameObject fx;
	private ParticleSystem fxParticleSystem;
	public Transform Hit;
	public int emissionRateFX;
	private bool runningLive;
	private bool runningEnd;
	public float _TimeLive = 3f;

	void Start ()
	{
		fxParticleSystem = fx.GetComponent<ParticleSystem>();
		fxParticleSystem.emissionRate = 0;
		fxParticleSystem.Stop ();
		Hit.gameObject.SetActive (false);
		fx.SetActive (false);
	}
	
	void Update ()
	{
	
	}

	void OnTriggerEnter(Collider col){
		if(col.name == "HitBoxBomb"){
			ONObject ();
		}
	}

	void ONObject(){
		fx.SetActive (true);
		fxParticleSystem.emissionRate = emissionRateFX;
		fxParticleSystem.Play ();
		// StopCoroutine with a string stops only coroutines that were started with that same
		// string, which is how these are started.
		if(runningLive)
			StopCoroutine("timeLive");
		if(runningEnd)
			StopCoroutine("timeDead");
		Hit.gameObject.SetActive (true);
		StartCoroutine("timeLive");
	}

	void OFFObject(){
		fxParticleSystem.emissionRate = 0;
		StartCoroutine ("timeDead");
	}

	IEnumerator timeLive(){
		runningLive = true;
		float tStart = 0;
		float tEnd =  _TimeLive;
		while(tStart<tEnd)
		{
			tStart+= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}
		runningLive = false;
		OFFObject ();
	}

	IEnumerator timeDead(){
		Hit.gameObject.SetActive (false);
		runningEnd = true;
		float tStart = 0;
		// Waiting one startLifetime lets particles already emitted fade out before the system is
		// stopped.
		float tEnd = fxParticleSystem.startLifetime;
		while(tStart<tEnd)
		{
			tStart+= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}
		fxParticleSystem.Stop ();
		fx.SetActive (false);
		runningEnd = false;
	}

}
