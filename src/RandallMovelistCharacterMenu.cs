/*
 * Move list for one character. It sets the character's name and image and rebuilds the list items
 * from a list of moves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandallMovelistCharacterMenu : RandallMovelistBaseMenu 
{
	[SerializeField]
	private Text characterName;
	
	[SerializeField]
	private Image characterImage;
	
	public string CharacterName
	{
		set
		{
			if(characterName)
			{
				characterName.text = value;
			}
		}
	}
	
	public Sprite CharacterImage
	{
		set
		{
			if(characterImage)
			{
				characterImage.sprite = value;
			}
		}
	}
	
	public int CharacterIndex { get; set; }
	
	public void RefreshMoveList(List<RandallMoveData> moveList)
	{
		ClearItemList();
		// Pooled items are reused first; each is activated and deselected before AddItem parents
		// it to the content panel.
		for(int i=0; i < moveList.Count; ++i)
		{
			RandallMoveData move = moveList[i];
			
			RandallMovelistCharacterItem item = GetOrCreateItem();
			item.Index = i;
			item.ItemName = move.name;
			item.ItemImage = move.image;
			
			GameObjectUtils.SafeSetActive(item.gameObject, true);
			item.Selected = false;
			
			AddItem(item);
		}
		
		// Selects the first move, so moveList must not be empty.
		ClearSelection();
	}
}
