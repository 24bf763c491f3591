/*
 * Keeps a control-layout picture in step with the player's current input. While the menu is
 * enabled, a coroutine polls RandallInputManager and swaps ControlImg between the keyboard, PS4
 * and Xbox 360 sprites only when the input source changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using InControl;

public class RandallControlMenu : RandallHUDCanvas
{
	public Image ControlImg;
	public Sprite keyboard;
	public Sprite ps4;
	public Sprite xbox360;

    private string currentSource;

    #region Mono

    private void OnEnable()
	{
        // Clearing the cached source makes the first poll after enabling always set a sprite.
        currentSource = string.Empty;

		StartCoroutine("setCorrectGraphic");
	}

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator setCorrectGraphic()
	{
        while (true)
        {
            if (RandallInputManager.Instance.CharacterActions.LastInputType == BindingSourceType.KeyBindingSource)
			{
				if (currentSource != "Keyboard")
				{
					currentSource = "Keyboard";
					ReplaceSprite("keyboard");
				}                
			}
			else 
			{ 
				if (RandallInputManager.Instance.ActiveDevice.Name != currentSource)
				{
					currentSource = RandallInputManager.Instance.ActiveDevice.Name;
					// Only this exact device name selects the PS4 sprite; any other gamepad name
					// gets the Xbox one.
					if (currentSource == "PlayStation 4 Controller")
					{
						ReplaceSprite("ps4");
					}
					else
					{
						ReplaceSprite("xbox");
					}
				}
            }
			// WaitForSeconds runs on scaled time and would never finish while paused, so polling
			// falls back to every frame when timeScale is 0.
			if (Time.timeScale == 0)
			{
                yield return new WaitForEndOfFrame();
            }
			else
			{
				yield return new WaitForSeconds(0.2f);
			}
		}
	}
    #endregion

    void ReplaceSprite(string strDevice)
	{
		if (strDevice == "keyboard")
		{
			ControlImg.sprite = keyboard;
		}
		else
		{
			if (strDevice == "xbox")
			{
				ControlImg.sprite = xbox360;
			}
			else
			{
				ControlImg.sprite = ps4;
			}
		}
	}
}
