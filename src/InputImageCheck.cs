/*
 * Sets a background image's sprite to match the current input: keyboard, PlayStation 4 controller,
 * or any other controller. Update checks every frame but calls ReplaceSprite only when the source
 * changes. OnEnable clears the cached source so the sprite is set again after each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class InputImageCheck : MonoBehaviour {

	public	Image backgroundImage;

	public	Sprite pc;
	public	Sprite xbox;
	public Sprite ps4;

	string	currentSource;

	void	OnEnable()
	{
		currentSource = string.Empty;
	}

	void	Update()
	{
		// Keyboard input is cached as "Keyboard"; other devices are cached by their reported name,
		// so switching between two controllers also triggers a swap.
		if (RandallInputManager.Instance.CharacterActions.LastInputType == BindingSourceType.KeyBindingSource)
		{
			if (currentSource != "Keyboard")
			{
				currentSource = "Keyboard";
				ReplaceSprite("keyboard");
			}
		}
		else if (RandallInputManager.Instance.ActiveDevice.Name != currentSource)
		{
			currentSource = RandallInputManager.Instance.ActiveDevice.Name;
			if (currentSource == "PlayStation 4 Controller")
				ReplaceSprite("ps4");
			else
				ReplaceSprite("xbox");
		}
	}

	void ReplaceSprite(string strDevice)
	{
		switch (strDevice)
		{
			case "None":
			break;
			case "keyboard":
				backgroundImage.sprite = pc;
				break;

			case "ps4":
				backgroundImage.sprite = ps4;
				break;

			// An unmatched name falls through to the xbox sprite, and the error log runs for both
			// that case and "xbox".
			default:
			case "xbox":
				Debug.LogError (strDevice);
				backgroundImage.sprite = xbox;
				break;
		}
	}

}
