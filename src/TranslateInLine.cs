/*
 * Moves objectToMove along local y between the heights of startPosition and endPosition.
 * ActivateEffect sends it toward the far end when it is idle, or reverses it while it is moving.
 * Each frame the step comes from MathFunction.NextPosition, so speed scales with the remaining
 * distance but has a floor. Within targetThreshold of the target it snaps to that end and flips
 * onEndPosition.
 */
using UnityEngine;

public class TranslateInLine : InteractableObject
{
	public Transform startPosition;
	public Transform endPosition;
	public Transform objectToMove;
	
	public float targetThreshold = 0.1f;
	public float moveSpeed = 1.0f;

	private bool move;
	private bool onEndPosition;
	
	private MathFunction mathFunction;
	
	private float targetPosition;
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
    void Update()
    {
        if (move)
        {
            Vector3 localPosition = objectToMove.localPosition;
            // Two units from the target with moveSpeed 1 at 60 fps, this frame moves about 0.033.
            // Close to the target the rate never falls below 0.1 per second times moveSpeed.
            float direction = Time.deltaTime * mathFunction.NextPosition(localPosition.y) * moveSpeed;
            localPosition.y += direction;
            objectToMove.localPosition = localPosition;
            OnTarget();
        }
    }
	
	public override void ActivateEffect()
	{
		if(!move)
		{
			isRunning = true;
			move = true;
			
			targetPosition = endPosition.localPosition.y;
			
			if(onEndPosition)
			{
				targetPosition = startPosition.localPosition.y;
			}
			
			mathFunction = new MathFunction(targetPosition);		
		}
		else 
		{
			// While moving, onEndPosition still names the side the object left, so that side
			// becomes the target. Flipping the flag makes OnTarget snap there.
			if(onEndPosition)
			{
				targetPosition = endPosition.localPosition.y;
			}
			else
			{
				targetPosition = startPosition.localPosition.y;
			}
			
			mathFunction = new MathFunction(targetPosition);
			onEndPosition = !onEndPosition;		
		}
	}
	
	private void OnTarget()
	{
		if(Mathf.Abs(targetPosition-objectToMove.localPosition.y)<=targetThreshold)
		{
			move = false;
			isRunning = false;
			
			if(onEndPosition)
			{
				// Snaps to the full world position, so x and z are set as well as y.
				objectToMove.transform.position = startPosition.position;	
			}
			else
			{
				objectToMove.transform.position = endPosition.position;	
			}			
		
			onEndPosition = !onEndPosition;
		}
	}
}
