/*
 * Spins myRotatingObject about y while pulsing myLight. Each pass turns the object 90/steps
 * degrees per fixed step. Intensity falls from maxIntensity by equal steps, then climbs back over
 * the same number of steps. OnEnable starts the loop, Start computes step sizes, resets the light
 * and object and restarts the loop, and OnDisable stops it and puts the rotation back.
 */
using UnityEngine;
using System.Collections;

public class RotatingLight : MonoBehaviour {
	public Light myLight;
	public GameObject myRotatingObject;
	public float maxIntensity = 2.0f, minIntensity = 0.4f, minWidth = 0.2f;
	public int framesPerStep = 4;
	public float steps = 20;
	
	private float _partialIntensity, _partialWidth, _currentStep;
	private Vector3 _currentScale;
	private Quaternion startingRotation;

	// Use this for initialization
	void Start () {
		// Example: steps 20 gives 4.5 degrees a step, so each half-cycle turns 90 degrees and a
		// full cycle 180. Intensity moves by (2.0 - 0.4) / 20 = 0.08 a step, reaching minIntensity
		// at the low point.
		_partialWidth = 90.0f / steps;
		_partialIntensity = (maxIntensity - minIntensity) / steps;
		startingRotation = this.transform.rotation;
		
		myLight.intensity = maxIntensity;
		myRotatingObject.transform.localScale = new Vector3(1, 1, 1);
		myRotatingObject.transform.rotation = startingRotation;
		// OnEnable, which runs first, has already started this loop; it is restarted so only one runs.
		StopCoroutine("rotateLight");
		StartCoroutine("rotateLight");
	}
	
	void OnEnable() {
		StartCoroutine("rotateLight");
	}

	void OnDisable() {
		StopAllCoroutines();
		// startingRotation is this component's own rotation, taken in Start, and it is given to
		// myRotatingObject.
		myRotatingObject.transform.rotation = startingRotation;
	}
	
	
	IEnumerator rotateLight() {
		while(true) {
			_currentStep = 0.0f;
			// The rotation axis is world-up y, and the light is reset to full at the start of
			// every cycle.
			_currentScale = new Vector3(0, 1, 0);
			myLight.intensity = maxIntensity;
			while(_currentStep < steps) {
				myRotatingObject.transform.Rotate(_currentScale, _partialWidth);
				myLight.intensity -= _partialIntensity;
				yield return new WaitForFixedUpdate();
				_currentStep += 1.0f;
			}
			_currentStep = 0.0f;
			while(_currentStep < steps) {
				myRotatingObject.transform.Rotate(_currentScale, _partialWidth);
				myLight.intensity += _partialIntensity;
				yield return new WaitForFixedUpdate();
				_currentStep += 1.0f;
			}	
		}
	}
}
