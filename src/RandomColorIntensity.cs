/*
 * Makes a sprite flicker by brightening and dimming its colour in a loop. Start applies
 * StartingColor and begins DoIntensityGoingUp, which adds a random amount to each channel over
 * Steps fixed steps. That chains to DoIntensityGoingDown, which removes the same amount, and then
 * CooldownTimer waits a random pause before starting the next rise. stopComponent halts the cycle
 * wherever it is; initComponent starts a rise.
 */
using UnityEngine;
using System.Collections;

public class RandomColorIntensity : MonoBehaviour {
	public float maxDeviation = 46;
	public float minDeviation = 32;
	SpriteRenderer _mySpriteRenderer;
	float _currentSeconds;
	float _currentDeviation;
	float _currentPartialDeviation;
	float _seconds = 0;
	public float Steps = 24;
	public float minSecondsRest = .8f;
	public float maxSecondsRest = 2.3f;
	float _step;
	public Color StartingColor;
	Color _color;

	float _r;
	float _g;
	float _b;
	float _stepsToReturn;

	void Start()
	{
		_mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		_color = StartingColor;
		_mySpriteRenderer.color = _color;
		StartCoroutine("DoIntensityGoingUp");

	}

	public void initComponent()
	{
		StartCoroutine("DoIntensityGoingUp");
	}

	public void stopComponent()
	{
		StopAllCoroutines();
	}

	IEnumerator DoIntensityGoingUp()
	{
		// The deviation is in 0-256 units: 48 over 24 steps adds 2/256, about 0.008, per channel
		// per step.
		_currentDeviation = Random.Range(minDeviation, maxDeviation);
		_currentPartialDeviation = _currentDeviation/Steps;

		_step = 0;
		while(_step < Steps)
		{
			_r = _mySpriteRenderer.color.r+(_currentPartialDeviation/256);
			_g = _mySpriteRenderer.color.g+(_currentPartialDeviation/256);
			_b = _mySpriteRenderer.color.b+(_currentPartialDeviation/256);
			// Stops before any channel reaches 1 and records how many steps were applied, so the
			// fall undoes exactly that many.
			if(_r >= 1 || _g >= 1 || _b >= 1)
			{
				_stepsToReturn = _step;
				break;
			}
				
			// A Color built from three values gets alpha 1.
			_mySpriteRenderer.color = new Color(_r,_g,_b);
			yield return new WaitForFixedUpdate();
			_step++;
		}
		if(_step >= Steps)
		{
			_stepsToReturn = Steps;
		}
		StartCoroutine("DoIntensityGoingDown");
	}

	IEnumerator DoIntensityGoingDown()
	{
		_step = 0;
		while(_step < _stepsToReturn)
		{
			_r = _mySpriteRenderer.color.r-(_currentPartialDeviation/256);
			_g = _mySpriteRenderer.color.g-(_currentPartialDeviation/256);
			_b = _mySpriteRenderer.color.b-(_currentPartialDeviation/256);
			_mySpriteRenderer.color = new Color(_r,_g,_b);
			yield return new WaitForFixedUpdate();
			_step++;
		}
		StartCoroutine("CooldownTimer");
	}

	IEnumerator CooldownTimer()
	{
		_seconds = 0;
		// Pause in fixed-timestep seconds, between minSecondsRest and maxSecondsRest.
		_currentSeconds = Random.Range(minSecondsRest, maxSecondsRest);
		while(true)
		{
			if(_seconds >= _currentSeconds)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
			_seconds += Time.fixedDeltaTime;
		}		
		StartCoroutine("DoIntensityGoingUp");
	}
}
