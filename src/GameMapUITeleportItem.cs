/*
 * Selectable row in the teleport list that shows a teleport's name, holds its data, and toggles a
 * lock overlay and a selection highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMapUITeleportItem : UIItem
{
	[SerializeField] private Text itemName;
	[SerializeField] private GameObject selectedObject;
	[SerializeField] private GameObject lockedObject;

	public string TeleportName{
		set{ if(itemName != null){ itemName.text = value; } }
	}

	public RandallLevelTeleportData TeleportData{ get; set; }

	public void UnlockTeleport(bool flag)
	{
		if(lockedObject != null)
		{
			// A flag of true means unlocked, so the lock overlay is hidden.
			lockedObject.SetActive(!flag);
		}
	}

	protected override void OnSelectedChange()
	{
		if(selectedObject)
		{
			selectedObject.SetActive(Selected);
		}
	}
}
