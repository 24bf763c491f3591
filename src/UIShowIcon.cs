/*
 * Shows its game object and hides it after activeTime seconds, or earlier once HideIcon is called.
 */
using UnityEngine;

public class UIShowIcon : MonoBehaviour
{
	public float activeTime = 1.5f;
	public float minShowTime = -1f;
	
	private bool canHideIcon;
	private float currentTime;
	
	public void ShowIcon()
	{
		ShowIconForTime(activeTime);
	}
	
	private void ShowIconForTime(float newTime)
	{
		GameObjectUtils.SafeSetActive(gameObject, true);
		currentTime = 0f;
		canHideIcon = false;
	}
	
	public void HideIcon()
	{
		canHideIcon = true;
	}
	
	void Update () 
	{
		bool destroyThis = false;
		
		// With the default minShowTime of -1, a hide request takes effect on the next Update. A
		// positive value waits until that much time has passed, and exactly 0 leaves only the
		// activeTime limit.
		if(canHideIcon && (minShowTime < 0f || (minShowTime > 0f && currentTime > minShowTime)))
		{
			destroyThis = true;		
		}
		else
		{
			currentTime += Time.deltaTime;
			
			if(currentTime >= activeTime)
			{
				destroyThis = true;
			}
		}
		
		if(destroyThis)
		{
 			GameObjectUtils.SafeSetActive(gameObject, false);
		}
	}
}
