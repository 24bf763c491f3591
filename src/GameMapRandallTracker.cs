/*
 * Attached to the player, it exposes the player's world position and the map trigger currently
 * containing it, and asks the map controller to update the map from Update.
 */
using UnityEngine;

public class GameMapRandallTracker : MonoBehaviour {

	private Transform mTransform;
	private GameMapController mapController;
	private GameMapTrigger _mapTrigger;
	private float timeToUpdateMap;

	public Vector3 RandallPosition{
		get{return mTransform.position;}
	}

	public GameMapTrigger MapTrigger{ 
		get{ return _mapTrigger; }
		set{ _mapTrigger = value;}
	}

	public bool IsInMapTrigger{ get{ return MapTrigger != null; } }

	protected void Awake()
	{
		mTransform = transform;
		mapController = GameMapController.Instance;

		// Starts at 1, so the very first frame is already past the 0.1 second threshold in Update.
		timeToUpdateMap = 1.0f;
	}

	protected void Update(){

		timeToUpdateMap += Time.deltaTime;

		if(timeToUpdateMap > 0.1f)
		{
			mapController.UpdateMap(this);
		}
	}
}
