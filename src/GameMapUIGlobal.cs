/*
 * World map canvas with one icon per level. When shown, it unlocks the icons whose level is
 * unlocked (or all of them when unlockAllMaps is set) and places only those in a selectable group.
 * Left and right keys cycle the selection and move the magnifier. Accept either opens the teleport
 * list for that level or pushes that level's detailed map, depending on the mode passed to
 * ShowGlobalMap. InitializeCanvas gathers the icons and creates the group, so it must run before
 * ShowGlobalMap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameMapUIGlobal : GameMapUIBase
{
	public Material lockedMaterial;
	public Material unlockedMaterial;

	public GameMapUIGlobalMagnifier magnifier;
	public bool unlockAllMaps = false;

	private UIItemGroup iconGroup;
	private List<GameMapUIGlobalIcon> iconList = new List<GameMapUIGlobalIcon>();
	private bool allowTP;

	public override void InitializeCanvas()
	{
		base.InitializeCanvas();

		iconGroup = gameObject.AddComponent<UIItemGroup>();

		GameMapUIGlobalIcon[] icons = GetComponentsInChildren<GameMapUIGlobalIcon>();
		foreach(GameMapUIGlobalIcon icon in icons)
		{
			icon.GlobalMap = this;
			icon.Selected = false;
			// GlobalMap is assigned before Unlock is called, because Unlock reads its materials.
			icon.Unlock(false);

			iconList.Add(icon);
		}
	}

	public void ShowGlobalMap(bool allowTeleport)
	{
		allowTP = allowTeleport;
		
		// The group is cleared on each show, so it holds only the icons that are unlocked now.
		iconGroup.Clear();
		int levelId = 0;

		foreach(GameMapUIGlobalIcon icon in iconList)
		{
			LevelNavigationData levelData = RandallGame.Instance.LevelData.GetLevelNavigationData(icon.levelId);
			if(levelData != null)
			{

				if( unlockAllMaps || levelData.isUnlocked)
				{
					icon.Unlock(true);
					iconGroup.AddItem(icon);
				}
				else
				{
					icon.Unlock(false);
				}
			}else{
				icon.Unlock(false);
			}
			
			levelId++;
		}

		if(iconGroup.HasItems)
		{
			iconGroup.SelectNextItem();
			// The move is instant, so the magnifier jumps to the first icon instead of sliding
			// from its last spot.
			UpdateMapData(true);
		}

		ShowCanvas();
	}

	public void HideGlobalMap()
	{
		HideCanvas();
	}

	public override void OnToggleMapKey()
	{
		if(allowTP)
		{
			GameMapController.Instance.HideGameMap();
		}
		else
		{
			GameMapController.Instance.PopCanvas();
		}
	}

	public override void OnBackKey()
	{
		// Stopping first means repeated presses restart a single delay of two physics steps
		// instead of queuing several closes.
		StopCoroutine("WaitToReturn");
		StartCoroutine("WaitToReturn");
	}

	private IEnumerator WaitToReturn()
	{
		float time2Wait = 2*Time.fixedDeltaTime;

		yield return new WaitForSeconds(time2Wait);
		GameMapController.Instance.HideGameMap();
	}

	public override void OnLeftKey()
	{
		if(iconGroup.HasItems)
		{
			iconGroup.SelectNextItem();
			UpdateMapData(false);
		}
	}

	public override void OnRightKey()
	{
		if(iconGroup.HasItems)
		{
			iconGroup.SelectPrevItem();
			UpdateMapData(false);
		}
	}

	public override void OnAcceptKey()
	{
		GameMapUIGlobalIcon icon = iconGroup.SelectedItem as GameMapUIGlobalIcon;

		if(icon && icon.IsUnlocked)
		{
			if(allowTP)
			{
				GameMapController.Instance.ShowTeleportList(icon.levelId);
			}else{
				GameSceneMap mapShow = GameMapController.Instance.FindMapById(icon.mapId);
				if(mapShow)
				{
					GameMapController.Instance.PushUIMap(mapShow);
				}
			}
		}
	}

	/// <summary>
	/// When no icon is selectable, the magnifier is hidden and the name is cleared.
	/// </summary>
	protected override void UpdateMapData(bool instant)
	{
		GameMapUIGlobalIcon icon = null;
		if(iconGroup.HasItems)
		{
			icon = iconGroup.SelectedItem as GameMapUIGlobalIcon;
		}

		if(icon)
		{
			MapName = icon.mapName;
			
			if(magnifier != null)
			{
				magnifier.gameObject.SetActive(true);
				magnifier.MoveToLocation(icon.MagnifierLocation, instant);
			}
		}
		else
		{
			if(magnifier != null)
			{
				magnifier.gameObject.SetActive(false);
			}

			MapName = string.Empty;
		}
	}

	public string GetMapNameForLevel(int level)
	{
		// Returns the name of the first icon whose levelId matches, or this default when none
		// does.
		string mapName = "UNNAMED MAP";

		bool mapFound = false;
		for(int i = 0; i < iconList.Count && !mapFound; i++)
		{
			GameMapUIGlobalIcon icon = iconList[i];
			if(icon.levelId == level)
			{
				mapFound = true;
				mapName = icon.mapName;
			}
		}

		return mapName;
	}
}
