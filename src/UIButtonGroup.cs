using UnityEngine;
using System.Collections.Generic;

public class UIButtonGroup : MonoBehaviour {
	// List of buttons
	private List<UIButton> buttonList;
	/// <summary>
	/// Returns the live list, so changes made by callers change the group.
	/// </summary>
	public List<UIButton> Buttons {
		get {
			return this.buttonList;
		}
	}
	
	// Index of the currently selected button
	private int selectedButtonIdx;
	
	// Flag to know if there is a selected button
	public bool HasSelectedButton {
		get {
			// -1 means nothing is selected. It is set only in Awake, and no method here sets it
			// back to -1.
			return !(selectedButtonIdx == -1);	
		}
	}
	
	// The currently selected button
	public UIButton SelectedButton {
		get	{
			// With no selection the index is -1 and this throws. Check HasSelectedButton first.
			return buttonList[selectedButtonIdx];
		}
	}

	protected virtual void Awake () {
		
		buttonList = new List<UIButton>();
		
		selectedButtonIdx = -1;
	}
	
	// Add a new button
	public void AddButton(UIButton button) {
		// Duplicates are not checked, so the same button can appear twice in the cycle.
		buttonList.Add (button);	
	}
	
	// Control methods for buttons =========
	
	// Select next button in list
	public void SelectNextButton () {
		// An empty list only logs and leaves the selection unchanged.
		if (buttonList.Count <= 0) {
			Debug.LogError("Button list is empty");
			return;
		}
		
		// De-select the current button
		if (selectedButtonIdx != -1) {		
			UIButton currentButton = buttonList[selectedButtonIdx];
			currentButton.Selected = false;
		}
		
		// Update the index, and loop back if it reached the end of list
		selectedButtonIdx ++;
		// From no selection (-1) the first call selects index 0. From the last index it wraps to
		// 0.
		if (selectedButtonIdx >= buttonList.Count) {
			selectedButtonIdx = 0;
		}
		
		// Select the next button
		UIButton nextSelectedButton = buttonList[selectedButtonIdx];
		nextSelectedButton.Selected = true;
	}
	
	// Select previous button in list
	public void SelectPrevButton () {
		if (buttonList.Count <= 0) {
			Debug.LogError("Button list is empty");
			return;
		}
		
		// De-select the current button
		if (selectedButtonIdx != -1) {		
			UIButton currentButton = buttonList[selectedButtonIdx];
			currentButton.Selected = false;
		}
		
		// Update the index, and loop back if it reached the beginning of list
		selectedButtonIdx --;
		// From no selection the first call selects the last button. From index 0 it wraps to
		// Count-1.
		if (selectedButtonIdx < 0) {
			selectedButtonIdx = buttonList.Count - 1;
		}
		
		// Select the previous button
		UIButton prevSelectedButton = buttonList[selectedButtonIdx];
		prevSelectedButton.Selected = true;
	}
}
