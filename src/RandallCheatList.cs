/*
 * Scrollable menu of cheat pages. InitializeList adds one prefab entry per RandallCheatCanvas
 * under the content panel. Up and down move the selection without wrapping, the scroll view
 * follows it, and Accept hands the chosen page to RandallCheatFrame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandallCheatList : UICanvas 
{
    public GameObject listItemPrefab;
    public GameObject contentPanel;

    public ScrollRect scrollPanel;

    int selectedItemIndex = 0;
    List<RandallCheatListItem> itemList = new List<RandallCheatListItem>();

	public override void ShowCanvas ()
	{
		base.ShowCanvas ();
		
		SelectNewItem(selectedItemIndex);
    }
	
    public void InitializeList(List<RandallCheatCanvas> list)
    {
        foreach (RandallCheatCanvas cheatEntry in list)
        {
            CreateItem(cheatEntry);
        }

        // Starting from -1 lets SelectNewItem see a change at index 0. An empty list keeps -1, and
        // the SelectNewItem(-1) call in ShowCanvas then skips the indexing and only scrolls.
        selectedItemIndex = -1;
        if (itemList.Count > 0)
        {
            SelectNewItem(0);
        }
    }

    protected RandallCheatListItem CreateItem(RandallCheatCanvas cheat)
    {
        
		// A null page still gets an entry with a placeholder name, which Accept then ignores.
		string newName = cheat != null ? cheat.cheatName : "NULL CONTENT";
		
		GameObject removablePrefabItem = Instantiate(listItemPrefab) as GameObject;
		removablePrefabItem.name = newName;
        removablePrefabItem.transform.SetParent( contentPanel.transform );
		RandallCheatListItem listItem = removablePrefabItem.GetComponent<RandallCheatListItem>();
        listItem.CheatCanvas = cheat;
		listItem.SetText(newName);
		listItem.Selected = false;
		itemList.Add(listItem);

        return listItem;
    }

    void SelectNewItem(int selectedIndex)
    {
        if (selectedItemIndex != selectedIndex)
        {
            if (selectedItemIndex != -1)
            {
                itemList[selectedItemIndex].Selected = false;
            }
            itemList[selectedIndex].Selected = true;
            selectedItemIndex = selectedIndex;
        }

        float normalizeIndex = 0;
        if (itemList.Count > 1)
        {
            // Example: with 5 entries, index 2 gives 0.5 and index 0 gives 0, so subtracting from
            // 1 keeps the first entry at the top, where ScrollRect's vertical position is 1.
            normalizeIndex = ((float)selectedItemIndex / (float)(itemList.Count - 1));
        }

        scrollPanel.verticalNormalizedPosition = 1 - normalizeIndex;
    }


    public override void OnDownKey()
    {
        ChangeSelection(1);
    }

    public override void OnUpKey()
    {
        ChangeSelection(-1);
    }

    public override void OnAcceptKey()
    {
        if ((selectedItemIndex < 0) || (selectedItemIndex >= itemList.Count))
        {
            return;
        }

		RandallCheatListItem selectedListItem = itemList[selectedItemIndex];
		if( selectedListItem.CheatCanvas )
		{
			RandallCheatFrame.Instance.PushCanvas( selectedListItem.CheatCanvas );
		}
    }
	
    void ChangeSelection(int direction)
    {
        int newIndex = selectedItemIndex + direction;
        // Moves past either end are ignored rather than wrapped.
        if (newIndex < 0 || newIndex >= itemList.Count)
        {
            return;
        }

        SelectNewItem(newIndex);
    }
}
