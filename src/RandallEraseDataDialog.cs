/*
 * Dialog with a single OK button that gets id 1 and is selected on open. Accept clicks the
 * selected button, and any button press pops this dialog off the main menu frame.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class RandallEraseDataDialog : RandallCanvas {
	
	private const int OK_BUTTON = 1;
	public bool isNewGameHardmode = false;
	
	public RandallButton okButton;
	
	private UIButtonGroup buttonGroup;
	
	public override void InitializeCanvas ()
	{
		base.InitializeCanvas ();
		buttonGroup = gameObject.AddComponent<UIButtonGroup>();
		
		if(okButton){

			InitializeButton(okButton, OK_BUTTON);
		}
		
		// Selects the first registered button so Accept works without a prior move.
		buttonGroup.SelectNextButton();
	}
	
		private void InitializeButton(RandallButton button, int ButtonId)
		{
			button.Selected = false;
			button.ButtonId = ButtonId;
			button.Canvas = this;
			buttonGroup.AddButton(button);
		}
	
	
	
	public override void OnAcceptKey ()
	{
		if(buttonGroup.HasSelectedButton){
			UIButton button = buttonGroup.SelectedButton;
			button.HandleButtonClick();
		}
	}
	
	public override void OnButtonPressed (UIButton button, int buttonId)
	{
		MenuFrame.PopCanvas();

	}
}
