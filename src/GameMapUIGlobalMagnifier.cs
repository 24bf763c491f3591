/*
 * Moves a UI marker to a target anchored position, either at once or eased over half a second.
 */
using UnityEngine;

public class GameMapUIGlobalMagnifier : MonoBehaviour 
{
	private const float moveSpeed = 2.0f;

	private RectTransform myTransform;

	private float currentTime;
	private Vector2 nextPosition;

	public void Awake()
	{
		currentTime = 1.0f;
	}
	
	public void MoveToLocation(Vector2 position, bool instant)
	{
		if(myTransform == null)
		{
			myTransform = GetComponent<RectTransform>();
		}

		if(myTransform == null)
		{
			return;
		}
		
		if(instant)
		{
			myTransform.anchoredPosition = position;
			currentTime = -1.0f;
		}
		else
		{
			nextPosition = position;
			currentTime = 1.0f;
		}
	}

	public void Update()
	{
		if(currentTime > 0.0f)
		{
			// currentTime falls from 1 to 0 at twice real time, so a move lasts 0.5 s. Each frame
			// lerps from the current position by 1-currentTime, which gives an easing approach,
			// and the last frame snaps exactly to the target.
			currentTime -= Time.deltaTime * moveSpeed;

			if(currentTime < 0.0f)
			{
				myTransform.anchoredPosition = nextPosition;
			}
			else
			{
				myTransform.anchoredPosition = Vector3.Lerp(myTransform.anchoredPosition, nextPosition, 1.0f-currentTime);
			}
		}
	}
}
