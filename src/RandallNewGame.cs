/*
 * Confirmation dialog shown before a new game. Left and right move between two buttons; accepting
 * the selected one either pops this canvas or starts a new game with the hardmode flag.
 */
using UnityEngine;

public class RandallNewGame : RandallCanvas
{
	/// <summary>
	/// These IDs are the values OnButtonPressed switches on; they are not positions in the button
	/// group.
	/// </summary>
	private const int CANCEL_GAME_BUTTON = 1;
	private const int CONTINUE_GAME_BUTTON = 2;

	public bool isNewGameHardmode = false;

	public RandallButton continueButton;
	public RandallButton cancelButton;

	private UIButtonGroup buttonGroup;

	public override void InitializeCanvas()
	{
		base.InitializeCanvas();
		buttonGroup = gameObject.AddComponent<UIButtonGroup>();
	
		if(continueButton) {
			InitializeButton(continueButton, CONTINUE_GAME_BUTTON);
		}

		if(cancelButton) {
			InitializeButton(cancelButton, CANCEL_GAME_BUTTON);
		}

		// Runs after both buttons are added, so the group has buttons to choose from when moving
		// the selection.
		buttonGroup.SelectNextButton();
	}

	private void InitializeButton(RandallButton button, int ButtonId)
	{
		button.Selected = false;
		button.ButtonId = ButtonId;
		button.Canvas = this;
		buttonGroup.AddButton(button);
	}

	public override void OnLeftKey()
	{	
		buttonGroup.SelectPrevButton();
	}

	public override void OnRightKey()
	{
		buttonGroup.SelectNextButton();
	}

	public override void OnAcceptKey()
	{
		if (buttonGroup.HasSelectedButton) {
			UIButton button = buttonGroup.SelectedButton;
			button.HandleButtonClick();
		}
	}

	public override void OnButtonPressed(UIButton button, int buttonId) {
		switch (buttonId) {
			case CANCEL_GAME_BUTTON:
				MenuFrame.PopCanvas();
				break;
			case CONTINUE_GAME_BUTTON:
				RandallGame.Instance.StartNewGame(isNewGameHardmode);
				break;
		}
	}
}
