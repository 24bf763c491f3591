/*
 * Runs a cheat page whose entries are the RandallCheatHelperItem children found at start-up. Arrow
 * keys move a highlighted index, one step vertically and eight horizontally, with wrap-around.
 * Accept performs the highlighted entry's action on the player controller, the cheat frame or the
 * game. It then rereads the matching flag, so the entry's colour shows whether that flag is on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandallCheatHelper : RandallCheatCanvas 
{
	int selectedIndex = 0;
	List<RandallCheatHelperItem> itemList = new List<RandallCheatHelperItem>();

	public override void InitializeCanvas ()
	{
		base.InitializeCanvas ();
		// Children come back in hierarchy order, which fixes the index each entry gets.
		RandallCheatHelperItem[] items = GetComponentsInChildren<RandallCheatHelperItem>();

        foreach (RandallCheatHelperItem item in items)
        { 
			// Each entry shows its current on/off state before anything is pressed.
			UpdateItem( item );
            itemList.Add(item);            
        }

		 if (itemList.Count > 0) 
		 {
			 itemList[0].Selected = true;
			 selectedIndex = 0;
		 }
		 else
		 {
			 // -1 marks an empty page; selection and Accept then do nothing.
			 selectedIndex = -1;
		 }

	}
		
    void ChangeSelection(int direction)
    {
        int newIndex = selectedIndex + direction;
        // Out-of-range indices jump to the opposite end instead of wrapping by remainder: with 10
        // entries, 5 plus 8 gives 0 and 3 minus 8 gives 9.
        if (newIndex < 0)
        {
            newIndex = itemList.Count - 1;
        }
        else if (newIndex >= itemList.Count)
        {
            newIndex = 0;
        }

		if( selectedIndex != -1 )
		{
	        RandallCheatHelperItem oldCheat = itemList[selectedIndex];
	        oldCheat.Selected = false;
	        selectedIndex = newIndex;
	        RandallCheatHelperItem newCheat = itemList[selectedIndex];
	        newCheat.Selected = true;
		}
    }
	
	public override void OnDownKey ()
	{
        ChangeSelection(1);
	}

	public override void OnUpKey ()
	{
        ChangeSelection(-1);
	}
	
	public override void OnLeftKey()
	{
		// Left and right move eight entries at a time, through the same wrap rule.
		ChangeSelection(-8);
	}
	
	public override void OnRightKey()
	{
		ChangeSelection(8);
	}
	
	public override void OnAcceptKey ()
	{
		if( selectedIndex != -1 )
		{
			RandallCheatHelperItem item = itemList[selectedIndex];
			
			// With no encounter running nothing happens, including the save, reset and achievement
			// entries that don't touch the player.
			if( EncounterController.Instance != null )
			{
				switch( item.itemAction )
				{
					case RandallCheatHelperAction.RecoverAllHP:
					{
						EncounterController.Instance.ThePlayerController.LifeGauge.CurrentValue = EncounterController.Instance.ThePlayerController.LifeGauge.CurrentMaxValue;
						break;
					}
					case RandallCheatHelperAction.RemoveAllHP:
					{
						// Leaves 1 point of life rather than 0.
						EncounterController.Instance.ThePlayerController.LifeGauge.CurrentValue = 1.0f;
						break;
					}
					case RandallCheatHelperAction.RecoverAllMentalPower:
					{
						EncounterController.Instance.ThePlayerController.MentalGauge.CurrentValue = EncounterController.Instance.ThePlayerController.MentalGauge.CurrentMaxValue;
						break;
					}
					case RandallCheatHelperAction.RemoveAllMentalPower:
					{
						EncounterController.Instance.ThePlayerController.MentalGauge.CurrentValue = 0.0f;
						break;
					}
					
					case RandallCheatHelperAction.ToggleWalCollision:
					{
						EncounterController.Instance.ThePlayerController.hasWallCollision = !EncounterController.Instance.ThePlayerController.hasWallCollision;
						break;
					}
					
					case RandallCheatHelperAction.ToggleMentalPunch:
					{
						EncounterController.Instance.ThePlayerController.hasMentalPunch = !EncounterController.Instance.ThePlayerController.hasMentalPunch;
						break;
					}
					
					case RandallCheatHelperAction.TogglePuppet:
					{
						EncounterController.Instance.ThePlayerController.hasPuppet = !EncounterController.Instance.ThePlayerController.hasPuppet;
						break;
					}
					
					case RandallCheatHelperAction.ToggleSpecials:
					{
						EncounterController.Instance.ThePlayerController.hasSpecials = !EncounterController.Instance.ThePlayerController.hasSpecials;
						break;
					}
					
					case RandallCheatHelperAction.ToggleDontUseLedge:
					{
						EncounterController.Instance.ThePlayerController.IObj.DontUse_ledge = !EncounterController.Instance.ThePlayerController.IObj.DontUse_ledge;
						break;
					}
					
					case RandallCheatHelperAction.ToggleDontUseDash:
					{
						EncounterController.Instance.ThePlayerController.IObj.DontUse_dash = !EncounterController.Instance.ThePlayerController.IObj.DontUse_dash;
						break;
					}
					
					// The unlimited flags live on the cheat frame, not on the player, and
					// UpdateItem reads them back from there.
					case RandallCheatHelperAction.GiveUnlimitedMentalPower:
					{
						RandallCheatFrame.Instance.unlimitedMentalPower = !RandallCheatFrame.Instance.unlimitedMentalPower;
						break;
					}
						
					case RandallCheatHelperAction.GiveUnlimitedLife:
					{
						RandallCheatFrame.Instance.unlimitedLife = !RandallCheatFrame.Instance.unlimitedLife;
						break;
					}
					
					case RandallCheatHelperAction.SaveGame:
					{
						RandallGame.Instance.SaveGame();
						break;
					}	
					
					case RandallCheatHelperAction.ResetGame:
					{
						RandallGame.Instance.StartNewGame(false);
						break;
					}
					
					//RoomActual:
					case RandallCheatHelperAction.RoomActual:
					{
						// The room value is appended to the entry's label on each press, so
						// repeated presses keep lengthening it.
						if ( Camera.main.GetComponent<CameraSmoothFollow2D>() != null)
						{
							item.itemText.text += Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual;
						}
						
						break;
					}
					
				   case RandallCheatHelperAction.ResetAchievements:
				   {

					   // Passing true resets achievements as well as stats on Steam; the stats are
					   // then requested again.
					   Steamworks.SteamUserStats.ResetAllStats ( true );
					   Steamworks.SteamUserStats.RequestCurrentStats ();

				       break;	
				   }

				}
			}
			
			UpdateItem( item );
		}
	}
	void UpdateItem( RandallCheatHelperItem item )
	{
		// Entries without a toggle, and every entry when no player exists, show as off.
		bool itemStatus = false;
		if(EncounterController.Instance!= null && EncounterController.Instance.ThePlayerController != null )
		{
			switch( item.itemAction )
			{
				case RandallCheatHelperAction.ToggleWalCollision:
				{
					itemStatus = EncounterController.Instance.ThePlayerController.hasWallCollision;
					break;
				}
				
				case RandallCheatHelperAction.ToggleMentalPunch:
				{
					itemStatus = EncounterController.Instance.ThePlayerController.hasMentalPunch;
					break;
				}
				
				case RandallCheatHelperAction.TogglePuppet:
				{
					itemStatus = EncounterController.Instance.ThePlayerController.hasPuppet;
					break;
				}
				
				case RandallCheatHelperAction.ToggleSpecials:
				{
					itemStatus = EncounterController.Instance.ThePlayerController.hasSpecials;
					break;
				}
				
				case RandallCheatHelperAction.ToggleDontUseLedge:
				{
					itemStatus = EncounterController.Instance.ThePlayerController.IObj.DontUse_ledge;
					break;
				}
				
				case RandallCheatHelperAction.ToggleDontUseDash:
				{
					itemStatus = EncounterController.Instance.ThePlayerController.IObj.DontUse_dash;
					break;
				}
				
				case RandallCheatHelperAction.GiveUnlimitedMentalPower:
				{
					itemStatus = RandallCheatFrame.Instance.unlimitedMentalPower;
					break;
				}
				
				case RandallCheatHelperAction.GiveUnlimitedLife:
				{
					itemStatus = RandallCheatFrame.Instance.unlimitedLife;
					break;
				}
			}
		}
	
		item.Active = itemStatus;
	}
}
