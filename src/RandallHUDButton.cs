/*
 * Shows glowFXObj only while the button is selected, syncing once at Start.
 */
using UnityEngine;

public class RandallHUDButton : UIItem
{
	[SerializeField]
	protected GameObject glowFXObj;

	protected virtual void Start()
	{
		OnSelectedChange();
	}

	protected override void OnSelectedChange()
	{
		GameObjectUtils.SafeSetActive(glowFXObj, Selected);
	}
}
