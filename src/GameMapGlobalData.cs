/*
 * Registers this map's id and unlock-area size with the map controller at startup, and exposes the
 * sibling GameMapTransform for converting world positions to map positions.
 */
using UnityEngine;

[RequireComponent(typeof(GameMapTransform))]
public class GameMapGlobalData : MonoBehaviour {

	public int mapId = -1;
	public int areaToUnlock = 1;
	private GameMapTransform mapTransform;
	private GameMapController mapController;

	public GameMapTransform MapTransform{
		get { return mapTransform; }
	}
	
	public void Start()
	{
		// The transform is fetched before the data is registered, so the controller can read
		// MapTransform as soon as it receives this object.
		mapTransform = GetComponent<GameMapTransform>();

		mapController = GameMapController.Instance;
		if(mapController)
		{
			mapController.SetCurrentMapData(this);
		}
	}
	
}
