/*
 * Offers normal or hard mode before a new game, with left and right moving between two buttons. A
 * press first pops this canvas. When the save is new it then starts a game directly; otherwise it
 * passes the chosen mode to the new game dialog and pushes that dialog. Back pops the canvas
 * without choosing.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class RandallGameModeSelection : RandallCanvas {
	
	private const int NORMAL_MODE_BUTTON = 1;
	private const int HARD_MODE_BUTTON = 2;
	public bool isNewGameHardmode = false;
	
	public RandallButton continueButton;
	public RandallButton cancelButton;
	
	private UIButtonGroup buttonGroup;
	

	public override void InitializeCanvas ()
	{
		base.InitializeCanvas ();
		buttonGroup = gameObject.AddComponent<UIButtonGroup>();
		
		// continueButton carries the hard mode id and cancelButton the normal mode id;
		// OnButtonPressed branches on these ids, not on which field a button came from.
		if(continueButton){
			InitializeButton(continueButton, HARD_MODE_BUTTON);
		}
		if(cancelButton){
			InitializeButton(cancelButton, NORMAL_MODE_BUTTON);
		}
		buttonGroup.SelectNextButton();
	}
	
		private void InitializeButton(RandallButton button, int ButtonId)
		{
			button.Selected = false;
			button.ButtonId = ButtonId;
			button.Canvas = this;
			
			buttonGroup.AddButton(button);
		}
	
		public override void OnLeftKey ()
		{
			buttonGroup.SelectPrevButton();

		}
		
		public override void OnRightKey ()
		{
			buttonGroup.SelectNextButton();
		}
	
	public override void OnAcceptKey ()
	{
		if(buttonGroup.HasSelectedButton){
			
			UIButton button = buttonGroup.SelectedButton;
			button.HandleButtonClick();
		}
	}
	
	public override void OnBackKey ()
	{
		Frame.PopCanvas();
	}
	
	public override void OnButtonPressed (UIButton button, int buttonId)
	{
		// Popped first in every case, so the new game dialog replaces this canvas on the stack
		// instead of sitting above it.
		MenuFrame.PopCanvas();
		switch(buttonId)
		{
			case NORMAL_MODE_BUTTON:
			// With no RandallGame instance this falls to the dialog branch, as does any save that
			// is not new.
			if(RandallGame.Instance && RandallGame.Instance.Save.isNew){
					RandallGame.Instance.StartNewGame(false);
				}else{
  			        RandallNewGame newGameDialog = MenuFrame.NewGameDialog.GetComponent<RandallNewGame>();
                    if(newGameDialog){
                        newGameDialog.isNewGameHardmode = false;
                    }
			  
			  MenuFrame.PushCanvas(MenuFrame.NewGameDialog);
			}
			break;
		case HARD_MODE_BUTTON:
			if(RandallGame.Instance && RandallGame.Instance.Save.isNew){
					RandallGame.Instance.StartNewGame(true);
				}else{
  			        RandallNewGame newGameDialog = MenuFrame.NewGameDialog.GetComponent<RandallNewGame>();
                    if(newGameDialog){
                        newGameDialog.isNewGameHardmode = true;
                    }
			  
			  MenuFrame.PushCanvas(MenuFrame.NewGameDialog);
			}
			break;
		}
	}
}
