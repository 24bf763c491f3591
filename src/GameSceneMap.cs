/*
 * One level's map, drawn as a tk2d tile map with child GameMapIcon markers. InitializeMap must run
 * first: it builds the tile map, then collects and hides the icons. Exploration reveals areas by
 * painting tiles black on the tile map's color channel around a tile and unlocking nearby icons;
 * ResetUnlockData paints everything white again. ShowMap and HideMap toggle the tile map's render
 * object and each icon's visibility.
 */
using UnityEngine;
using System.Collections.Generic;

using tk2dRuntime.TileMap;

public class GameSceneMap : MonoBehaviour {

	public int mapId;

	private tk2dTileMap tileMap;
	private GameObject tileMapRender;
	private List<GameMapIcon> iconList;

	public ColorChannel ColorChannel{ 
		get{ return tileMap.ColorChannel; } 
		set{ tileMap.ColorChannel = value; }
	}

	public List<GameMapIcon> IconList{ get{ return iconList; } }

	public void InitializeMap()
	{
	   tileMap = gameObject.GetComponent<tk2dTileMap>();

		tileMap.ForceBuild();

		tileMapRender = tileMap.renderData;

		// load icons
		GameMapIcon[] mapIcons = gameObject.GetComponentsInChildren<GameMapIcon>();
		iconList = new List<GameMapIcon>();
		foreach (GameMapIcon icon in mapIcons)
		{
			icon.MapOwner = this;
			icon.HideIcon();

			iconList.Add(icon);
		}
	}

	public bool WorldLocationToMapLocation(Vector3 worldLocation, out Vector2 mapLocation)
	{
		// mapLocation holds tile coordinates rather than a position, and stays zero when the point
		// is off the map.
		mapLocation = Vector2.zero;
		
		int tileX, tileY;
		if(tileMap.GetTileAtPosition(worldLocation, out tileX, out tileY))
		{
			mapLocation.x = tileX;
			mapLocation.y = tileY;
			return true;
		}
		
		return false;
	}

	public Vector3 MapLocationToWorldLocation(Vector2 mapLocation)
	{
		// Fractions are truncated, so (3.7,2.2) reads tile (3,2).
		return tileMap.GetTilePosition((int)mapLocation.x, (int)mapLocation.y);
	}

	public bool GetMapBounds(out Vector3 mapOrigin, out Vector3 mapEnd)
	{
		if(tileMap.data != null)
		{
			Matrix4x4 localToWorldMatrix = tileMap.gameObject.transform.localToWorldMatrix;

			Vector3 tileMapOrigin = tileMap.data.tileOrigin;
			// The end corner is the origin plus tile size times tile count; for example, origin
			// (0,0), tile size (1,1) and 20 by 10 tiles give (20,10) before the transform is
			// applied.
			Vector3 tileMapEnd = new Vector3(tileMapOrigin.x + tileMap.data.tileSize.x * tileMap.width, 
			                                 tileMapOrigin.y + tileMap.data.tileSize.y * tileMap.height, 0);

			mapOrigin = localToWorldMatrix.MultiplyPoint(tileMapOrigin);
			mapEnd = localToWorldMatrix.MultiplyPoint(tileMapEnd);

			return true;
		}

		mapOrigin = Vector3.zero;
		mapEnd = Vector3.one;
		return false;
	}

	public void HideMap()
	{
		// configurate icons
		foreach (GameMapIcon icon in iconList)
		{
			icon.HideIcon();
		}

		tileMapRender.SetActive(false);
	}

	public void ShowMap()
	{
		// configurate icons
		foreach (GameMapIcon icon in iconList)
		{
			icon.VerifyIconVisibility();
		}
	
		// The map is rebuilt on show so that color changes made by UnlockMapArea appear, and
		// renderData is read again after the build.
		tileMap.Build();
		tileMapRender = tileMap.renderData;
		tileMapRender.SetActive(true);
	}

	public void UnlockMapArea(Vector2 mapLocation, int deltaArea)
	{
		int x = (int)mapLocation.x;
		int y = (int)mapLocation.y;
	
		// The bounds for unlocking are taken from layer 1's size.
		Layer layer = tileMap.Layers[1];

		if(x < 0 || x > layer.width || y < 0 || y > layer.height)
		{
			return;
		}

		// A deltaArea of 1 at tile (5,5) colors the 3x3 block from (4,4) to (6,6); tiles outside
		// the layer are skipped.
		for(int i = x - deltaArea; i <= x + deltaArea; i++)
		{
			for(int j = y - deltaArea; j <= y + deltaArea; j++)
			{
				if(i < 0 || i > layer.width || j < 0 || j > layer.height)
				{
					continue;
				}
				
				tileMap.ColorChannel.SetColor(i, j, Color.black);
			}
		}

		// Icons test their unlock radius against the world position of the centre tile.
		Vector3 binPosition = tileMap.GetTilePosition(x, y);

		foreach (GameMapIcon icon in iconList)
		{
			if(!icon.WasFound)
			{
				icon.TryUnlockIcon(binPosition);
			}
		}
	}

	public void ResetUnlockData()
	{
		tileMap.ColorChannel.Clear(Color.white);
	}

	public GameMapIcon FindMapIcon(int iconId)
	{
		GameMapIcon mapIcon = null;

		for(int i = 0; i < iconList.Count && mapIcon == null; i++)
		{
			GameMapIcon currentIcon = iconList[i];
			if(currentIcon.iconId == iconId)
			{
				mapIcon = currentIcon;
			}
		}

		return mapIcon;
	}
}
