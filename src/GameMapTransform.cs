/*
 * Linearly maps a world position inside a world rectangle to a position inside a map rectangle,
 * using only x and y.
 */
using UnityEngine;

public class GameMapTransform : MonoBehaviour {
	
	public Vector3 minWorldLocation;
	public Vector3 maxWorldLocation;

	public Vector2 minMapLocation;
	public Vector2 maxMapLocation;

	public bool WorldLocationToMapLocation(Vector3 worldLocation, out Vector2 mapLocation)
	{
		// Points outside the world rectangle report (0,0) and return false; the bounds themselves
		// are inclusive.
		if(	worldLocation.x < minWorldLocation.x || worldLocation.x > maxWorldLocation.x
		  	|| worldLocation.y < minWorldLocation.y || worldLocation.y > maxWorldLocation.y)
		{
			mapLocation.x = 0;
			mapLocation.y = 0;
			return false;
		}
		
		float deltaWorldX = (maxWorldLocation.x - minWorldLocation.x);
		float deltaWorldY = (maxWorldLocation.y - minWorldLocation.y);
		
		// Example: world min (0,0), max (100,50), map min (0,0), max (200,100); world (25,10)
		// gives relative (0.25,0.2) and map (50,20).
		float relativePositionX = (worldLocation.x - minWorldLocation.x) / deltaWorldX;
		float relativePositionY = (worldLocation.y - minWorldLocation.y) / deltaWorldY;
		
		float deltaMapX = maxMapLocation.x - minMapLocation.x;
		float deltaMapY = maxMapLocation.y - minMapLocation.y;
		
		mapLocation.x = minMapLocation.x + (deltaMapX * relativePositionX);
		mapLocation.y = minMapLocation.y + (deltaMapY * relativePositionY);
		
		return true;
	}
}
