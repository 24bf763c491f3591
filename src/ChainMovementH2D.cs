/*
 * Swings the chain anchor about Z and sets gravity on the chain's linked segments. Start gives
 * every sibling with a HingeJoint2D the segmentGravity scale. When MoveChainAuto is set, it runs
 * giraAncla forever: a swing to +angle, across to -angle and back to the start, followed by a rest
 * of secondsRest. forceMove cuts in with one immediate swing (agita) and then restarts the loop,
 * which rests only after its own next swing.
 */
using UnityEngine;
using System.Collections;

public class ChainMovementH2D : MonoBehaviour {
	Vector3 rotationAxis;
	public float segmentGravity = 5;
	public float angleForRotation = 3;
	public int framesPerSegment = 3;
	public float steps = 10;
	float _anglePerStep;
	float _currentStep;
	public float secondsRest = 5;
	float _seconds;
	public bool MoveChainAuto = true;
	// Use this for initialization
	void Start () {
		rotationAxis = new Vector3(0, 0, 1);
		// For example, 3 degrees in 10 steps rotates 0.3 degrees per fixed step.
		_anglePerStep = angleForRotation/steps;

		Transform parent = transform.parent;

		for(int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if(child.GetComponent<HingeJoint2D>())
			{
				child.GetComponent<Rigidbody2D>().gravityScale = segmentGravity;
			}
		}
		if(MoveChainAuto)
		{
			StartCoroutine("giraAncla");
		}
	}
	
	IEnumerator giraAncla () {
		while(true)
		{
			_currentStep = 0;
			while(_currentStep < steps)
			{
				transform.Rotate(rotationAxis, _anglePerStep);
				yield return new WaitForFixedUpdate();
				_currentStep++;
			}
			_currentStep = 0;
			// Twice the steps, so the anchor crosses from +angle to -angle; the third leg returns
			// it to where it started.
			while(_currentStep < (steps*2))
			{
				transform.Rotate(rotationAxis, -_anglePerStep);
				yield return new WaitForFixedUpdate();
				_currentStep++;
			}
			_currentStep = 0;
			while(_currentStep < steps)
			{
				transform.Rotate(rotationAxis, _anglePerStep);
				yield return new WaitForFixedUpdate();
				_currentStep++;
			}
			_seconds = 0;
			// The rest is counted in fixed-timestep seconds.
			while(true)
			{
				if(_seconds >= secondsRest)
				{
					break;
				}
				yield return new WaitForFixedUpdate();
				_seconds += Time.fixedDeltaTime;
			}
		}
	}

	public void forceMove()
	{
		// Stops the running loop first, so the forced swing doesn't add to a swing already in
		// progress.
		StopAllCoroutines();
		StartCoroutine("agita");
	}

	IEnumerator agita()
	{
		_currentStep = 0;
		while(_currentStep < steps)
		{
			transform.Rotate(rotationAxis, _anglePerStep);
			yield return new WaitForFixedUpdate();
			_currentStep++;
		}
		_currentStep = 0;
		while(_currentStep < (steps*2))
		{
			transform.Rotate(rotationAxis, -_anglePerStep);
			yield return new WaitForFixedUpdate();
			_currentStep++;
		}
		_currentStep = 0;
		while(_currentStep < steps)
		{
			transform.Rotate(rotationAxis, _anglePerStep);
			yield return new WaitForFixedUpdate();
			_currentStep++;
		}

		StartCoroutine("giraAncla");
	}
}
