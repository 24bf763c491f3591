/*
 * Moves a CharacterController along a ballistic arc to a target point within a given number of
 * seconds. MoveToObjectInArc stores the controller, body and target and starts MovingInArc. That
 * coroutine derives gravity and starting speeds once, then updates moveDirection every fixed step
 * while FixedUpdate applies it and draws a marker. When the time runs out it clears
 * ProcessingArcMovement and destroys its own game object, so each instance serves one jump.
 */
using UnityEngine;
using System.Collections;

public class MoveInArc : MonoBehaviour {
	float gravity;
	float time;
	float finalYPos;
	float finalXPos;
	float startYPos;
	float startXPos;

	float startYSpeed;
	float startXSpeed;

	Vector3 JumpToObject;
	float _timePerUnit = 0.055f;
	float _minDistanceMultiplier = 10;
	/// <summary>
	/// The min and max multipliers and the Y limit decide how strong the derived gravity is; the
	/// write-only properties below set them.
	/// </summary>
	float _maxDistanceMultiplier = 16;
	float _maxYDistanceForMultiplier = 7;

	Vector3 moveDirection;
	public Vector3 myMoveDirection
	{
		get{return moveDirection;}
	}

	float multDistance = 0;

	public float TimePerUnit
	{
		set{_timePerUnit = value;}
	}
	public float MinDistanceMultiplier
	{
		set{_minDistanceMultiplier = value;}
	}
	public float MaxDistanceMultiplier
	{
		set{_maxDistanceMultiplier = value;}
	}
	public float MaxYDistanceForMultiplier
	{
		set{_maxYDistanceForMultiplier = value;}
	}

	bool _processingArcMovement;

	CharacterController controller;
	HeadingState lookingAt;
	randallCharacterController botBodyController;
	GameObject botBody;
	WardenBehavior search;

	bool stopOnGrounded;

	public bool ShowMovementPath;
	public float ShowMovementPathSeconds = 4;

	public bool ProcessingArcMovement
	{
		get{return _processingArcMovement;}
	}

	void OnEnable()
	{
		moveDirection = new Vector3(0, 0, 0);
	}

	void FixedUpdate () {
		if(_processingArcMovement)
		{
			// Moves by speed times the fixed step, so moveDirection is in units per second.
			controller.Move(moveDirection*Time.fixedDeltaTime);
			TracePath();
		}
	}

	/// <summary>
	/// MovementSeconds must be above zero, since the arc divides by it.
	/// </summary>
	public void MoveToObjectInArc(Vector3 obj, float MovementSeconds, CharacterController _controller, GameObject body, WardenBehavior searchObject)
	{
		_processingArcMovement = true;

		controller = _controller;
		botBody = body;
		search = searchObject;
		botBodyController = botBody.GetComponent<randallCharacterController>();

		time = MovementSeconds;
		JumpToObject = obj;

		StartCoroutine("MovingInArc");
	}

	IEnumerator MovingInArc()
	{
		startXPos = botBody.transform.position.x;
		startYPos = botBody.transform.position.y;
		finalXPos = JumpToObject.x;
		finalYPos = JumpToObject.y;

		float distance = Vector3.Distance(botBody.transform.position, JumpToObject);
		float yDistance = Mathf.Abs(finalYPos - startYPos);
		// Picks a multiplier from the height gap: level jumps use the maximum, gaps of
		// _maxYDistanceForMultiplier or more use the minimum, and gaps in between use min + (range
		// - gap/range). A gap of 3 with 10 and 16 gives 10 + (6 - 0.5) = 15.5.
		multDistance = _minDistanceMultiplier;
		if(yDistance <= 0)
		{
			multDistance = _maxDistanceMultiplier;
		}else if(yDistance >= _maxYDistanceForMultiplier)
		{
			multDistance = _minDistanceMultiplier;
		}else
		{
			multDistance = _maxDistanceMultiplier-_minDistanceMultiplier;
			multDistance = _minDistanceMultiplier+(multDistance-(yDistance/multDistance));
		}

		// Gravity is always negative and grows with distance: distance 8, multiplier 16 and time 1
		// give -32.
		gravity = Mathf.Abs((((distance*0.25f) * multDistance) / (time * time))) * -1;
		// Solves y = y0 + v t + g t²/2 for v, so the arc ends at the target height after time
		// seconds; with equal heights and the numbers above, v is 16.
		startYSpeed = (finalYPos - (0.5f * gravity * (time * time)) - startYPos)/time;
		// Constant horizontal speed that covers the X gap in the same time, signed toward the
		// target.
		startXSpeed = Mathf.Abs(finalXPos-startXPos)/time;

		if(finalXPos < startXPos)
		{
			startXSpeed *= -1;
		}

		float currentTime = 0;

		moveDirection.x = startXSpeed;

		while(true)
		{
			// Vertical speed drops by gravity each step while X stays constant, which traces the
			// parabola.
			moveDirection.y = startYSpeed;
			if(currentTime >= time)
			{
				startYSpeed += gravity*Time.deltaTime;

				// Zeroing the move before the last wait keeps the controller still for one step
				// before the object is destroyed.
				moveDirection = Vector3.zero;
				yield return new WaitForFixedUpdate();
				break;
			}else
			{
				startYSpeed += gravity*Time.deltaTime;
				currentTime += Time.deltaTime;
				yield return new WaitForFixedUpdate();
			}
		}
		_processingArcMovement = false;
		Destroy(gameObject);
	}

	void TracePath()
	{
		// Draws a 0.4-unit cross at the body's x and y, with z 0, that stays visible for
		// ShowMovementPathSeconds.
		Vector3 ptoOrigen = new Vector3(0, 0, 0);
		ptoOrigen.x = botBody.transform.position.x-0.2f;
		ptoOrigen.y = botBody.transform.position.y;
		Vector3 ptoOrigen2 = new Vector3(0, 0, 0);
		ptoOrigen2.x = botBody.transform.position.x+0.2f;
		ptoOrigen2.y = botBody.transform.position.y;
		Vector3 ptoOrigen3 = new Vector3(0, 0, 0);
		ptoOrigen3.y = botBody.transform.position.y-0.2f;
		ptoOrigen3.x = botBody.transform.position.x;
		Vector3 ptoOrigen4 = new Vector3(0, 0, 0);
		ptoOrigen4.y = botBody.transform.position.y+0.2f;
		ptoOrigen4.x = botBody.transform.position.x;
		Color ColorTrace = Color.green;
		Debug.DrawLine(ptoOrigen, ptoOrigen2, ColorTrace,ShowMovementPathSeconds, false);
		Debug.DrawLine(ptoOrigen3, ptoOrigen4, ColorTrace,ShowMovementPathSeconds, false);
	}
}
