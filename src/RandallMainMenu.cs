/*
 * Main menu with new game, continue, options, key bindings and quit, navigated with up and down.
 * Button presses route by id to a pushed canvas, a game start or continue, or quitting the
 * application. The pause playlist starts when the canvas initialises. Update shows the erase data
 * dialog once after stored data was erased at start.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class RandallMainMenu : RandallCanvas 
{
	private const int NEW_GAME_BUTTON = 1;
	private const int CONTINUE_GAME_BUTTON = 2;
	private const int OPTION_GAME_BUTTON = 3;
	private const int KEY_BINDINGS_MENU_BUTTON = 4;
	private const int QUIT_GAME_BUTTON = 5;
	
	public RandallButton newgameButton;
	public RandallButton continueButton;
	public RandallButton optionButton;
	public RandallButton quitButton;
	
	public RandallButton keybindingsButton;
	
	private UIItemGroup buttonGroup;
	
	/// <summary>
	/// Navigation order is new game, continue, options, key bindings, quit. Continue is left out when there is
	/// nothing to continue.
	/// </summary>
	public override void InitializeCanvas ()
	{
		base.InitializeCanvas ();
		buttonGroup = gameObject.AddComponent<UIItemGroup>();
		
		if(newgameButton){
			InitializeButton(newgameButton, NEW_GAME_BUTTON, true);
		}
		if(continueButton){
			bool canClick = true;
			// Continue is greyed and kept off the navigation list when there is no game object or
			// the save is new; its id is still set.
			if(RandallGame.Instance == null || RandallGame.Instance.Save.isNew){
				canClick = false;
				continueButton.Disabled = true;
			}
			
			InitializeButton(continueButton, CONTINUE_GAME_BUTTON, canClick);
		}
		
		if(optionButton){
			InitializeButton(optionButton, OPTION_GAME_BUTTON, true);
		}
		
		if(keybindingsButton){
			InitializeButton(keybindingsButton, KEY_BINDINGS_MENU_BUTTON, true);
		}
		
		if(quitButton){
			InitializeButton(quitButton, QUIT_GAME_BUTTON, true);
		}
		
		buttonGroup.SelectNextItem();
		
				DarkTonic.MasterAudio.MasterAudio.StartPlaylist("Pausa");
	}
	
	void Update(){
		if(RandallGame.Instance != null && RandallGame.Instance.DataWasErasedAtStart){
			// Clearing the flag before pushing means the erase dialog is pushed only once rather
			// than every frame.
			RandallGame.Instance.DataWasErasedAtStart = false;
			MenuFrame.PushCanvas(MenuFrame.EraseDataDialog);
		}
	}
	
		private void InitializeButton(RandallButton button, int ButtonId, bool addToList)
		{
			button.Selected = false;
			button.ButtonId = ButtonId;
			button.Canvas = this;
			
			if(addToList){
				buttonGroup.AddItem(button);
			}
		}
	
		public override void OnUpKey ()
		{
			buttonGroup.SelectPrevItem();
		}
		
		public override void OnDownKey ()
		{
			buttonGroup.SelectNextItem();

		}

	public override void OnAcceptKey ()
	{
		if(buttonGroup.HasSelectedItem){
			// The cast holds because only RandallButton items are added.
			RandallButton button = buttonGroup.SelectedItem as RandallButton;
			button.HandleButtonClick();
		}
	}
	
	public override void OnButtonPressed (UIButton button, int buttonId)
	{
		switch(buttonId)
		{
		case NEW_GAME_BUTTON:
			// A finished normal game takes priority and offers mode selection. Otherwise a new
			// save starts a normal game at once, and any other case, including no RandallGame,
			// opens the new game dialog.
			if(RandallGame.Instance && RandallGame.Instance.Save.normalGameFinished){
				MenuFrame.PushCanvas(MenuFrame.GameModeSelectionDialog);
			}else
			if(RandallGame.Instance && RandallGame.Instance.Save.isNew){
				RandallGame.Instance.StartNewGame(false);
			}else{
				MenuFrame.PushCanvas(MenuFrame.NewGameDialog);
			}
			break;
		case CONTINUE_GAME_BUTTON:
			if(RandallGame.Instance){
				RandallGame.Instance.ContinueGame();
				
			}
			break;
		case OPTION_GAME_BUTTON:
			MenuFrame.PushCanvas(MenuFrame.OptionsCanvas);
			break;
		case KEY_BINDINGS_MENU_BUTTON:
			MenuFrame.PushCanvas(MenuFrame.KeybindingsCanvas);
			break;
		case QUIT_GAME_BUTTON:
			Application.Quit();
			break;
		}
	}
}
