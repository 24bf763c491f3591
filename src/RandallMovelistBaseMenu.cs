/*
 * Base for scrolling lists of RandallMovelistCharacterItem. Subclasses fetch items with
 * GetOrCreateItem, fill them, AddItem them to the content panel and call ClearSelection. Up and
 * down then move the selection, scroll the panel and toggle the arrow indicators. ClearItemList
 * returns shown items to an inactive pool, which GetOrCreateItem reuses before instantiating the
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandallMovelistBaseMenu : RandallHUDCanvas 
{
	public GameObject characterItemPrefab;
	public GameObject contentPanel;
	public ScrollRect scrollPanel;
	
	public GameObject downScrollIndicator;
	public GameObject upScrollIndicator;
	
	[SerializeField]
	protected bool useContinuousMovement = true;
	
	[SerializeField]
	private int movesToShowNavigationBar = 1;
		
	/// <summary>
	/// -1 means nothing is selected; SelectedItem indexes the list directly, so it needs a valid
	/// selection.
	/// </summary>
	private int selectedItemIndex;
	
	private List<RandallMovelistCharacterItem> itemList;
	private List<RandallMovelistCharacterItem> inactiveList;
	
	public RandallMovelistCharacterItem SelectedItem{
		get{
			return itemList[selectedItemIndex];
		}
	}
	
	public override void InitializeCanvas ()
	{
		base.InitializeCanvas();
		itemList = new List<RandallMovelistCharacterItem>();
		inactiveList = new List<RandallMovelistCharacterItem>();
		
		GameObjectUtils.SafeSetActive(downScrollIndicator, false);
		GameObjectUtils.SafeSetActive(upScrollIndicator, true);

	}
	
	public void AddItem(RandallMovelistCharacterItem item)
	{
		item.transform.SetParent(contentPanel.transform);
		itemList.Add(item);
	}
	
	protected void ClearSelection()
	{
		// Resetting to -1 keeps SelectNewItem from deselecting a stale index. The list must hold
		// at least one item, since index 0 is selected.
		selectedItemIndex = -1;
		SelectNewItem(0);
	}
	
	private void SelectNewItem(int selectedIndex)
	{
		if(selectedItemIndex != -1)
		{
			itemList[selectedItemIndex].Selected = false;	
		}
		
		itemList[selectedIndex].Selected = true;
		selectedItemIndex = selectedIndex;	
		
		float pct = 0;
		if(itemList.Count > 1)
		{
			// Position as a fraction of the list: with 5 items, index 1 gives 1/4 = 0.25 and a
			// scroll position of 0.75, since ScrollRect puts 1 at the top. A single item gives 0,
			// which is the top.
			pct = (float)selectedItemIndex / (itemList.Count - 1);	
		}
		
		scrollPanel.verticalNormalizedPosition = 1 - pct;
		
		if(itemList.Count > 1)
		{
			// With 5 items and movesToShowNavigationBar 1, oneStep is 0.25. The down arrow shows
			// for pct up to 0.75 (indices 0 to 3) and the up arrow from 0.25 (indices 1 to 4).
			float oneStep = 1.0f / (itemList.Count - 1);
			float pctToShow = movesToShowNavigationBar * oneStep;
			float pctMaxToShow = 1f - pctToShow;
			
			if(downScrollIndicator != null)
				if(pct <= pctMaxToShow)
				{
					GameObjectUtils.SafeSetActive(downScrollIndicator, true);
				}
				else
				{
					GameObjectUtils.SafeSetActive(downScrollIndicator, false);
				}
			
			if(upScrollIndicator != null)
				if(pct >= pctToShow)
				{
					GameObjectUtils.SafeSetActive(upScrollIndicator, true);
				}
				else
				{
					GameObjectUtils.SafeSetActive(upScrollIndicator, false);
				}
		}
		OnSelectedItem(itemList[selectedIndex]);	
	}
	
	protected virtual void OnSelectedItem(RandallMovelistCharacterItem item)
	{
		
	}
	
	public void ClearItemList()
	{
		foreach(RandallMovelistCharacterItem item in itemList)
		{
			item.transform.SetParent(transform);
			GameObjectUtils.SafeSetActive(item.gameObject, false);
			inactiveList.Add(item);
		}
		
		itemList.Clear();
		contentPanel.transform.DetachChildren();
	}
	
	public override void OnDownKey()
	{
		ChangeSelection(1);
	}
	
	public override void OnUpKey()
	{
		ChangeSelection(-1);	
	}
	
	private void ChangeSelection(int direction)
	{
		int newIndex = selectedItemIndex + direction;
		if(useContinuousMovement)
		{
			// Continuous mode wraps, so up from index 0 with 5 items goes to 4. Otherwise moves
			// past either end are ignored.
			if(newIndex < 0)
			{
				newIndex = itemList.Count - 1;
			}
			else if(newIndex >= itemList.Count)
			{
				newIndex = 0;
			}
			SelectNewItem(newIndex);
		}
		else
		{
			if(newIndex >= 0 && newIndex < itemList.Count)
			{
				SelectNewItem(newIndex);
			}
		}
	}
	
	protected RandallMovelistCharacterItem GetOrCreateItem()
	{
		GameObject newItem = null;
		if(inactiveList.Count > 0)
		{
			newItem = inactiveList[0].gameObject;
			inactiveList.RemoveAt(0);
		}
		else
		{
			newItem = (GameObject)Instantiate(characterItemPrefab);
			newItem.transform.SetParent(transform);
		}
		return newItem.GetComponent<RandallMovelistCharacterItem>();
	}
}
