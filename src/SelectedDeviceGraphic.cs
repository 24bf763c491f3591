/*
 * Keeps button-prompt sprites in line with the player's current input. When the component is
 * enabled, it waits 1.5 s, collects every DeviceGraphicHolder and caches its SpriteRenderer. It
 * then checks every 0.5 s, until disabled, whether the input source has changed, and on each
 * change it reloads all sprites from TutorialFrame.
 */
using UnityEngine;
using System.Collections;
using InControl;
using DarkTonic.MasterAudio;

public class SelectedDeviceGraphic : MonoBehaviour {

	string currentSource;
	
	DeviceGraphicHolder[] spriteCollection;

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	void OnEnable() 
	{
		// Reset so that the first check after each enable applies sprites again.
		currentSource = string.Empty;
		StartCoroutine ("setCorrectGraphic");
	}

	IEnumerator setCorrectGraphic()
	{
		yield return new WaitForSeconds (1.5f);

		// Also returns holders on inactive objects, so hidden prompts are updated too.
		spriteCollection = FindObjectsOfTypeAll(typeof(DeviceGraphicHolder)) as DeviceGraphicHolder[];
		
		if (spriteCollection == null || spriteCollection.Length == 0){
			Debug.LogError(">>> TODO MAL");
			yield break;
		}
		
		for (int i=0;i<spriteCollection.Length;i++)
		{
			spriteCollection[i].MySprite = spriteCollection[i].gameObject.GetComponent<SpriteRenderer>();
		}
		
		while (true)
		{
			if (RandallInputManager.Instance.CharacterActions.LastInputType == BindingSourceType.KeyBindingSource)
			{
				if (currentSource != "Keyboard")
				{
					currentSource = "Keyboard";
					ReplaceAllSprites("Keyboard");
				}
			}else{
			
				// The change is detected by device name, but any device other than the PS4
				// controller uses the "xbox" set. Switching between two such devices reloads the
				// same sprites.
				if (RandallInputManager.Instance.ActiveDevice.Name != currentSource)
				{
					currentSource = RandallInputManager.Instance.ActiveDevice.Name;
					
					if (currentSource == "PlayStation 4 Controller")
					{
						ReplaceAllSprites("PlayStation 4 Controller");
					}else{
						ReplaceAllSprites("xbox");
					}
				}
			}
			

			yield return new WaitForSeconds (0.5f);
		}
	}

	void ReplaceAllSprites(string strDevice)
	{
		for (int i=0;i<spriteCollection.Length;i++)
		{
			spriteCollection[i].MySprite.sprite = TutorialFrame.Instance.getSprite(strDevice, spriteCollection[i].graphicToSet);
		}
	}
	
}
