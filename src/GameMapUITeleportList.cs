/*
 * Canvas listing the teleports of one level, built from pooled row objects; choosing an unlocked
 * teleport closes the map and travels to its level, spawn and room. Rows move between itemList, a
 * pool of inactive rows parented to the canvas, and currentItemList, the rows shown in the content
 * panel. RefreshTeleportList returns every shown row to the pool before taking rows for the new
 * level, and creates prefab instances only when the pool is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameMapUITeleportList : UICanvas
{
	[SerializeField] private GameObject contentPanel;
	[SerializeField] private ScrollRect scrollPanel;
	[SerializeField] private GameObject teleportItemPrefab;

	private List<GameMapUITeleportItem> itemList;
	private List<GameMapUITeleportItem> currentItemList;
	private UIItemGroup itemGroup;
	private int currentLevelId;

	public override void InitializeCanvas()
	{
		base.InitializeCanvas();

		itemList = new List<GameMapUITeleportItem>();
		itemGroup = gameObject.AddComponent<UIItemGroup>();
		
		currentItemList = new List<GameMapUITeleportItem>();
		// Five rows are created up front and placed in the panel as placeholders; the first
		// refresh moves them into the pool.
		for(int i = 0; i < 5; i++)
		{
			GameMapUITeleportItem item = GetFreeItem();
			item.transform.localScale = Vector3.one;
			// Passing false keeps the row's local layout values rather than its world position.
			item.transform.SetParent(contentPanel.transform, false);
			item.TeleportName = "Unnamed";
			item.UnlockTeleport(false);
			item.Selected = false;

			currentItemList.Add(item);
		}

		currentLevelId = -1;
		scrollPanel.verticalNormalizedPosition = 1.0f;
	}

	public void ShowTeleportList(int levelId)
	{ 
		ShowCanvas();
		RefreshTeleportList(levelId);
	}

	private void RefreshTeleportList(int levelId)
	{
		// save items
		contentPanel.transform.DetachChildren();
		// DetachChildren has already unparented every panel child; each shown row is then
		// reparented to the canvas, hidden and pooled.
		for(int i = 0; i < currentItemList.Count; i++)
		{
			GameMapUITeleportItem item = currentItemList[i];
			item.transform.localScale = Vector3.one;
			item.transform.SetParent(transform);
			item.gameObject.SetActive(false);

			itemList.Add(item);
		}

		currentItemList.Clear();

		// create items for level
		itemGroup.Clear();
		// Reset to -1 so OnAcceptKey refuses to travel when the level has no navigation data.
		currentLevelId = -1;
		LevelNavigationData navData = RandallGame.Instance.LevelData.GetLevelNavigationData(levelId);
		if(navData)
		{
			currentLevelId = levelId;

			foreach(RandallLevelTeleportData teleportData in navData.TeleportDataList)
			{
				GameMapUITeleportItem item = GetFreeItem();
				item.transform.localScale = Vector3.one;
				item.transform.SetParent(contentPanel.transform, false);
				item.gameObject.SetActive(true);
				item.TeleportName = teleportData.name;
				item.TeleportData = teleportData;
				item.UnlockTeleport(teleportData.isUnlocked);
				item.Selected = false;

				currentItemList.Add(item);

				itemGroup.AddItem(item);
			}
			
			itemGroup.SelectNextItem();
		}
	}

	private GameMapUITeleportItem GetFreeItem()
	{
		GameMapUITeleportItem item;

		if(itemList.Count > 0)
		{
			// Rows are taken from the front of the pool, in the order they were returned.
			item = itemList[0];
			itemList.RemoveAt(0);
		}
		else
		{
			item = CreateTeleportItem();
		}

		return item;
	}

	private GameMapUITeleportItem CreateTeleportItem()
	{
		GameObject teleportItemObject = Instantiate(teleportItemPrefab) as GameObject;
		GameMapUITeleportItem teleportItem = teleportItemObject.GetComponent<GameMapUITeleportItem>();

		return teleportItem;
	}

	public override void OnBackKey()
	{
		Debug.Log("Back key");
		GameMapController.Instance.PopCanvas();
	}

	public override void OnUpKey()
	{
		itemGroup.SelectPrevItem();
	}

    public override void OnDownKey()
	{
		itemGroup.SelectNextItem();
	}

    public override void OnAcceptKey()
	{
		GameMapUITeleportItem item = itemGroup.SelectedItem as GameMapUITeleportItem;
		
		// A locked teleport, unset data or an unknown level does nothing.
		if(item && item.TeleportData != null && currentLevelId != -1)
		{
			RandallLevelTeleportData teleportData = item.TeleportData;

			if(teleportData.isUnlocked)
			{
				GameMapController.Instance.HideGameMap();

				int newSpawn = teleportData.spawnId;
				int newRoom = teleportData.roomId;

				RandallGame.Instance.TravelToLevel(currentLevelId, newSpawn, teleportData.roomId);
			}
		}
	}
}
