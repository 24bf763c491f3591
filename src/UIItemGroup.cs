/*
 * Keeps an ordered list of UIItems and one selected index, where -1 means none. Next and previous
 * selection clear the old item's flag and set the new one's, wrapping at both ends. RemoveItem
 * keeps the index on the same item. The list is created in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemGroup : UIItem
{
    private List<UIItem> itemList;
	private int selectedItemIdx;
    
    public List<UIItem> Items{
        get { return itemList; }
    }
    
    public bool HasItems {
        get { return itemList.Count > 0; }
    }
	
	public bool HasSelectedItem {
		get { return selectedItemIdx != -1; }
	}
    
    public UIItem SelectedItem {
        // Throws when nothing is selected, since -1 is not a valid index; check HasSelectedItem
        // first.
        get { return itemList[selectedItemIdx]; }
    }

    protected virtual void Awake() {
        itemList = new List<UIItem>();
		selectedItemIdx = -1;
	}
    
    public void AddItem(UIItem item){
        itemList.Add(item);
	}

	public void RemoveItem(UIItem item){
		// Example: items A B C with C selected at 2; removing A gives 1, still C. Removing the
		// selected item clears the selection, and an item not in the list leaves it alone.
		int removedIdx = itemList.IndexOf(item);
		itemList.Remove(item);
		if (removedIdx == selectedItemIdx) {
			selectedItemIdx = -1;
		} else if (removedIdx != -1 && removedIdx < selectedItemIdx) {
			--selectedItemIdx;
		}
	}

    public void Clear(){
        if (itemList != null){
            itemList.Clear();
        }
        itemList = new List<UIItem>();
        selectedItemIdx = -1;
    }

	
	public void SelectNextItem() {
		if (itemList.Count <= 0) {
			Debug.LogError ("Item list is empty");
			return;
		}

		//Deselect current selected controller
		if (selectedItemIdx != -1) {
			UIItem deselectedItem = itemList[selectedItemIdx];
			deselectedItem.Selected = false;
		}

		//Select new controller
		++selectedItemIdx;
		
		// From no selection, -1 becomes 0 and selects the first item; past the end wraps to 0.
		if (selectedItemIdx >= itemList.Count) {
			selectedItemIdx = 0;
		}
		
		UIItem selectedItem = itemList [selectedItemIdx];
		selectedItem.Selected = true;
		
	}

	public void SelectPrevItem() {
		if (itemList.Count <= 0) {
			Debug.LogError ("Item list is empty");
			return;
		}
		
		//Deselect current selected controller
		if (selectedItemIdx != -1) {
			UIItem deselectedItem = itemList[selectedItemIdx];
			deselectedItem.Selected = false;
		}
		
		//Select new controller
		--selectedItemIdx;
		
		// From no selection, -1 becomes -2 and wraps to the last item.
		if (selectedItemIdx < 0) {
			selectedItemIdx = itemList.Count - 1;
		}
		
		UIItem selectedItem = itemList [selectedItemIdx];
		selectedItem.Selected = true;		
	}
}
