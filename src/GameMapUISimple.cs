/*
 * Canvas for a single level's detailed map. Showing it displays the GameSceneMap and centres the
 * map camera and player marker on the player. While the map is showing, move input pans the camera
 * and the triggers zoom it. HideMap undoes each step, hiding the map, the marker, the camera and
 * the canvas.
 */
using UnityEngine;

public class GameMapUISimple : GameMapUIBase {
	
	private GameSceneMap currentMap;
	
	public override void InitializeCanvas()
	{
		base.InitializeCanvas();
		currentMap = null;
	}
	
	public void ShowMap(GameSceneMap mapToShow)
	{
		currentMap = mapToShow;

		if(currentMap)
		{
			currentMap.ShowMap();

			if(CanRelocateCameraToRandall(currentMap))
			{
				// The location is in the scene map's world space and is used for both the camera
				// and the marker.
				Vector3 randallLocation = GetRandallMapLocation();
				
				GameMapController.Instance.MapCamera.SetCameraPosition(randallLocation);
				
				GameMapRandallIcon randallIcon = GameMapController.Instance.RandallIcon;
				if(randallIcon)
				{
					randallIcon.UpdateRandallIcon(randallLocation);
					randallIcon.ActivateObject(true);
				}
			}
		}
		
		GameMapController.Instance.MapCamera.ShowMap();
		
		ShowCanvas();
	}

	private bool CanRelocateCameraToRandall(GameSceneMap map)
	{
		if(!GameController.Instance || !GameController.Instance.Randall)
		{
			return false;
		}

		return true;
	}

	private Vector3 GetRandallMapLocation()
	{
		GameMapRandallTracker randallTracker = GameController.Instance.Randall.GetComponent<GameMapRandallTracker>();
		
		Vector2 mapLocation;
		// Prefers the controller's conversion through the tracker, turned back into that tile's
		// world position on this map; otherwise it falls back to the player's raw world position
		// with z set to zero.
		if(randallTracker && GameMapController.Instance.GetMapLocationBasedOnTracker(randallTracker, out mapLocation))
		{
			return currentMap.MapLocationToWorldLocation(mapLocation);
		}
		
		Vector3 randallLocation = GameController.Instance.Randall.transform.position;
		randallLocation.z = 0.0f;

		return randallLocation;
	}

	public override void OnMoveDirection (Vector3 Direction)
	{
		// Input with a squared length of 0.1 or less (a length of about 0.32) is ignored.
		if(GameMapController.Instance.MapCamera.IsShowingMap && Direction.sqrMagnitude > 0.1f)
		{
			GameMapController.Instance.MapCamera.MoveCamera( Direction );
		}
	}

    public override void OnContinuousLeftTrigger()
    {
		if(GameMapController.Instance.MapCamera.IsShowingMap)
		{
			// Each frame the trigger is held, the left trigger passes -1 and the right trigger
			// passes 1 to the zoom.
			GameMapController.Instance.MapCamera.ChangeCameraZoom(-1.0f);
		}
    }

    public override void OnContinuousRightTrigger()
    {
		if(GameMapController.Instance.MapCamera.IsShowingMap)
		{
			GameMapController.Instance.MapCamera.ChangeCameraZoom(1.0f);
		}
    }

	public override void OnToggleMapKey()
	{
		Debug.LogError("Space no debe de abrir el mapa Global");
	}

	public void HideMap()
	{
		if(currentMap)
		{
			currentMap.HideMap();
		}
		
		GameMapRandallIcon randallIcon = GameMapController.Instance.RandallIcon;
		if(randallIcon)
		{
			randallIcon.ActivateObject(false);
		}
		
		GameMapController.Instance.MapCamera.HideMap();
		HideCanvas();					
	}
}
