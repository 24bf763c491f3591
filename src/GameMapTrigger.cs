/*
 * Box trigger volume that tells the player's GameMapRandallTracker which map region it is in, and
 * supplies that region's GameMapTransform for coordinate conversion.
 */
using UnityEngine;

[RequireComponent(typeof(GameMapTransform))]
[RequireComponent(typeof(BoxCollider))]
public class GameMapTrigger : MonoBehaviour
{
	private GameMapTransform mapTransform;

	public GameMapTransform MapTransform{ 
		get{return mapTransform;} 
	}

	private void Awake()
	{
		// get collider and make it trigger
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		boxCollider.isTrigger = true;

		mapTransform = GetComponent<GameMapTransform>();
	}
	
	protected void OnTriggerEnter(Collider other)
	{
		GameMapRandallTracker randallTracker = other.gameObject.GetComponent<GameMapRandallTracker>();
		if(randallTracker != null)
		{
			Debug.Log("Tracker in trigger");
			randallTracker.MapTrigger = this;
		}
	}

	protected void OnTriggerExit(Collider other)
	{
		GameMapRandallTracker randallTracker = other.gameObject.GetComponent<GameMapRandallTracker>();
		// The tracker is cleared only when it still points at this trigger, so leaving one of two
		// overlapping volumes does not wipe a trigger entered later.
		if(randallTracker != null && randallTracker.MapTrigger == this)
		{
			Debug.Log("Tracker outside trigger");
			randallTracker.MapTrigger = null;
		}
	}
}
