/*
 * Keeps a UI image showing the button graphic for the player's current input device. While
 * enabled, setCorrectGraphic polls which binding type was used last and takes the active device's
 * name or "Keyboard". On a change, it asks TutorialFrame for the sprite that matches that name and
 * graphicToSet.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIDeviceGraphicHolder : MonoBehaviour {

	const string xbox = "XBox 360 Controller";
	const string ps4 = "PlayStation 4 Controller";
	const string pc = "Keyboard";

	public buttonType graphicToSet;
	public Image MyUISprite;

	string currentSource;

	void OnDisable()
	{
		StopAllCoroutines();
	}

	void OnEnable()
	{ 
		// Cleared so the first poll always applies a sprite.
		currentSource = string.Empty;
		StartCoroutine("setCorrectGraphic");
	}

	IEnumerator setCorrectGraphic()
	{
		while(true)
		{
			if(RandallInputManager.Instance.CharacterActions.LastInputType == InControl.BindingSourceType.DeviceBindingSource)
			{
				if(currentSource != RandallInputManager.Instance.ActiveDevice.Name)
				{
					currentSource = RandallInputManager.Instance.ActiveDevice.Name;
					ReplaceSprite(currentSource);
				}
			}else if(RandallInputManager.Instance.CharacterActions.LastInputType == InControl.BindingSourceType.KeyBindingSource)
			{
				if(currentSource != pc)
				{
					currentSource = pc;
					ReplaceSprite(currentSource);
				}
			}

			// WaitForSeconds runs on scaled time and would never finish at timeScale 0, so while
			// paused the poll runs every frame.
			if(Time.timeScale == 0)
			{
				yield return new WaitForEndOfFrame();
			}else{
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	void ReplaceSprite(string strDevice)
	{
		if(TutorialFrame.Instance == null)
			return;
		Sprite strSprite = TutorialFrame.Instance.getSprite(strDevice, graphicToSet);

		// If no sprite is found, the current one stays in place.
		if(strSprite != null)
		{
			MyUISprite.overrideSprite = strSprite;
		}
	}
}
