/*
 * Extends the base button with a glow effect object and a text label that follow selection and
 * disabled state. Selecting shows the glow and deselecting hides it. Disabling greys the label and
 * image and hides the glow, while enabling sets both back to white and shows the glow again.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandallButton : UIButton 
{
	[SerializeField] protected GameObject glowFXObj;
	[SerializeField] protected Text buttonText;
	
	protected override void OnSelectedChange ()
	{
		// Without a glow object there is nothing to toggle, so selection changes are ignored.
		if(glowFXObj == null){
			return;
		}
		
		if(Selected)
		{			
			GameObjectUtils.SafeSetActive(glowFXObj, true);
		}
		else
		{
			GameObjectUtils.SafeSetActive(glowFXObj, false);
		}
	}
	
	protected override void OnDisabledChange ()
	{
		base.OnDisabledChange ();
		if(Disabled)
		{
			if(buttonText){
				buttonText.color = Color.gray;
			}
			if(imageComponent){
				imageComponent.color = Color.gray;
			}
			
			GameObjectUtils.SafeSetActive(glowFXObj, false);
		}
		else
		{
			if(buttonText){
				buttonText.color = Color.white;
			}
			if(imageComponent){
				imageComponent.color = Color.white;
			}
			
			GameObjectUtils.SafeSetActive(glowFXObj, true);
		}
	}
}
