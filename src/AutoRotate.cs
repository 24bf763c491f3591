/*
 * LexVector3 wraps a Vector3 with x, y and z properties that write into the wrapped field.
 * AutoRotate spins its transform at a signed speed while isRunning is set, about the negative Y
 * axis or about Z. It can stop at the first entry of endAnglePositions, or loop between the first
 * two entries by swapping them and reversing. Rotate eases the speed up to rotationSpeed through
 * iTween.FloatUpdate, and RotateAndStop snaps to a random listed angle after a timed run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LexVector3
{
	/// <summary>
	/// Vector3 is a struct, so the properties must edit this field directly; editing a returned
	/// copy would change nothing.
	/// </summary>
	public	Vector3	vector				= Vector3.zero;

	public	LexVector3 (float X, float Y, float Z)
	{
		vector = new Vector3 (X, Y, Z);
	}

	public	float	x
	{
		get
		{
			return (vector.x);
		}
		set
		{
			vector.x = value;
		}
	}

	public	float	y
	{
		get
		{
			return (vector.y);
		}
		set
		{
			vector.y = value;
		}
	}

	public	float	z
	{
		get
		{
			return (vector.z);
		}
		set
		{
			vector.z = value;
		}
	}
}

public class AutoRotate : MonoBehaviour
{
	public	bool			rotateYAxis				= false;
	public	float			rotationSpeed			= 1f;
	public	bool			rotateFromStart			= true;

	public	List<float>		endAnglePositions;

	public	bool			stopOnEndPositions		= false;

	[HideInInspector]
	public	bool			isRunning				= false;
	/// <summary>
	/// Speed actually applied each frame; its sign sets the direction and is flipped on each loop
	/// reversal.
	/// </summary>
	public	float			currentRotationSpeed	= 0f;

	public	bool			loopRotation			= false;

	/// <summary>
	/// Set by Rotate; while true, Update eases currentRotationSpeed toward rotationSpeed and clears
	/// the flag once the speed is reached.
	/// </summary>
	bool					updateSpeed				= false;

	void	Start ()
	{
		if (rotateFromStart)
		{
			isRunning = true;
			currentRotationSpeed = rotationSpeed;
		}
	}

	void	Update ()
	{
		if (isRunning)
		{
			if (rotateYAxis)
				transform.Rotate (currentRotationSpeed * Vector3.down * Time.deltaTime);
			else
				transform.Rotate (currentRotationSpeed * Vector3.forward * Time.deltaTime);		

			if (stopOnEndPositions)
				CheckEndPositions ();

			if (updateSpeed)
			{
				currentRotationSpeed = iTween.FloatUpdate (currentRotationSpeed, rotationSpeed, 5f);
				if (currentRotationSpeed >= rotationSpeed)
				{
					currentRotationSpeed = rotationSpeed;
					updateSpeed = false;
				}
			}
		}
	}

	void	CheckEndPositions ()
	{
		// Only the Z Euler angle is checked, as Unity reports it, in the range 0 to 360.
		float	currentRotation = transform.eulerAngles.z;

		// A 0 or 360 target can't be met by plain comparison because the angle wraps, so a band
		// near it counts as the target; e.g. speed 100 gives angles above 358 or below 2.
		if (endAnglePositions [0] == 360f || endAnglePositions [0] == 0f)
		{
			if (currentRotation > 359f - Mathf.Abs (currentRotationSpeed) * 0.01f || currentRotation < 1f + Mathf.Abs (currentRotationSpeed) * 0.01f)
				currentRotation = endAnglePositions [0];
		}

		// The target is reached when a positive speed has gone past it or a negative speed has
		// dropped below it.
		if ((currentRotation >= endAnglePositions [0] && currentRotationSpeed > 0f) 
			|| (currentRotation <= endAnglePositions [0] && currentRotationSpeed < 0f))
		{
			Vector3 rotation = transform.eulerAngles;
			rotation.z = endAnglePositions [0];
			transform.eulerAngles = rotation;
			// Swapping the first two entries makes the other end the next target, so looping needs
			// at least two entries.
			if (loopRotation)
			{
				float swap = endAnglePositions [1];
				endAnglePositions [1] = endAnglePositions [0];
				endAnglePositions [0] = swap;
				currentRotationSpeed *= -1f;
			}
			else
				isRunning = false;
		}
	}

	/// <summary>
	/// Starting from zero speed makes the rotation accelerate; the FloatUpdate call here applies
	/// the first easing step at once.
	/// </summary>
	public	void	Rotate ()
	{
		isRunning = true;
		currentRotationSpeed = 0f;
		updateSpeed = true;
		currentRotationSpeed = iTween.FloatUpdate (currentRotationSpeed, rotationSpeed, 5f);
	}

	public	void	Restart ()
	{
		isRunning = false;
		transform.eulerAngles = Vector3.zero;
	}

	public	void	Stop ()
	{
		isRunning = false;
		// Integer Random.Range excludes the upper bound, so every listed angle can be picked; the
		// list must not be empty.
		int index = UnityEngine.Random.Range (0, endAnglePositions.Count);
		Vector3 rotation = transform.eulerAngles;
		rotation.z = endAnglePositions [index];
		transform.eulerAngles = rotation;
	}

	public	void	RotateAndStop (float timeToRotate)
	{
		isRunning = true;
		StartCoroutine (WaitingToStop (timeToRotate));
	}

	IEnumerator	WaitingToStop (float timeToRotate)
	{
		yield return new WaitForSeconds (timeToRotate);
		Stop ();
	}
}
