/*
 * Top-level move list built from the HUD frame's characterMovelistData. Items are created once at
 * initialisation with their lock state and kept in allItemList. Showing the canvas re-adds them
 * all and selects the first. Accept on an unlocked entry toggles the tutorial of that entry's
 * type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandallMovelistListMenu : RandallMovelistBaseMenu
{
	private const int WALL_JUMP_ID = 6;
	private const int JUMP_TO_LEDGE_ID = 7;
	private const int MENTAL_BEAM_ID = 8;
	private const int MAGIC_GRAB_ID = 9;
	private const int CHARACTER_SKILL_ID = 10;
	
	private List<RandallMovelistCharacterItem> allItemList;
	
	public override void InitializeCanvas ()
	{
		base.InitializeCanvas ();
		allItemList = new List<RandallMovelistCharacterItem>();
		
		CreateItemList();
	}
	
	public override void ShowCanvas ()
	{
		base.ShowCanvas ();
		RefreshItemList();
		ClearSelection();
	}
	
	public void CreateItemList()
	{
		int numItem = 1;
        int listCount = HUDFrame.characterMovelistData.Count;
		foreach(RandallMovelistData data in HUDFrame.characterMovelistData)
		{
			RandallMovelistCharacterItem item = GetOrCreateItem();
			// Index is the entry's position in characterMovelistData, which OnAcceptKey uses to
			// look up the tutorial type.
			item.Index = numItem-1;
			item.Canvas = this;
			// Locked is set before ItemName because the name setter colours the text by the lock
			// state.
			item.Locked = IsMovementLocked(data.characterID);
			item.ItemName = data.name;
			
            // Every item but the last shows its divisor: with 3 entries, items 1 and 2 get true
            // and item 3 gets false.
            item.SetLastItem((numItem != listCount));	
			GameObjectUtils.SafeSetActive(item.gameObject, false);
			item.Selected = false;
			allItemList.Add(item);
            
            numItem++;
		}
	}
	
	private bool IsMovementLocked(int id)
	{
        bool locked = false;
        // Each id maps to one player ability and stays locked while the player controller lacks
        // it. Other ids, and a missing EncounterController, leave the entry unlocked.
        if(EncounterController.Instance){
            switch(id)
    		{
    	    	case WALL_JUMP_ID:
    	    		if(!EncounterController.Instance.ThePlayerController.hasWallCollision)
    	    		{
    	    			locked = true;	
    	    		}
    	    		break;
    	    	case JUMP_TO_LEDGE_ID:
    	    		if(EncounterController.Instance.ThePlayerController.IObj.DontUse_ledge)
    	    		{
    	    			locked = true;	
    	    		}
    	    		break;
    			case MENTAL_BEAM_ID:
    				if(!EncounterController.Instance.ThePlayerController.hasMentalPunch)
    				{
    					locked = true;
    				}
    				break;
    			case MAGIC_GRAB_ID:
    				if(!EncounterController.Instance.ThePlayerController.hasPuppet)
    				{
    					locked = true;
    				}
    				break;
    	    	case CHARACTER_SKILL_ID:
    	    		if(!EncounterController.Instance.ThePlayerController.hasSpecials)
    	    		{
    	    			locked = true;
    	    		}
    	    		break;
    			default:
    				locked = false;
    				break;
    		}
        }
		return locked;
	}
	
	public void RefreshItemList()
	{
		
		ClearItemList();
		foreach(RandallMovelistCharacterItem item in allItemList)
		{
			item.transform.SetParent(contentPanel.transform);
			GameObjectUtils.SafeSetActive(item.gameObject, true);
			item.Selected = false;
			AddItem(item);
		}
	}
	public override void OnAcceptKey()
	{
        RandallMovelistCharacterItem selectedItem = SelectedItem;
        // Locked entries ignore Accept; for the others, a second Accept hides the tutorial shown
        // by the first.
        if(!selectedItem.Locked){
            RandallMovelistData item = HUDFrame.characterMovelistData[selectedItem.Index];
            if (!TutorialFrame.Instance.IsShowingTutorial)
            {
                TutorialFrame.Instance.ShowTutorial(item.type, false, 0.0f, 0.0f);

            }
            else
            {
                TutorialFrame.Instance.HideTutorial();
            }
        }		
	}
}
