/*
 * Pause menu with five options picked by id, navigated with up and down and wrapping at both ends.
 * Accept acts on the current id: it resumes, pushes the options, move list or control canvas onto
 * the HUD frame, or returns to the main menu. Back resumes like the continue option.
 */
using UnityEngine;

public class RandallPauseMenu : RandallHUDCanvas
{
    private const int CONTINUE_OPTION_ID = 1;
    private const int MOVELIST_OPTION_ID = 2;
    private const int OPTIONS_OPTION_ID = 3;
    private const int CONTROL_OPTION_ID = 4;
    private const int QUIT_OPTION_ID = 5;
    
    public RandallHUDButton continueOption;
    public RandallHUDButton movelistOption;
    public RandallHUDButton optionsOption;
    public RandallHUDButton controlOption;
    public RandallHUDButton quitOption;
    
    private int CurrentOption;
    
    public override void InitializeCanvas ()
    {
        base.InitializeCanvas ();
        // Starts on continue each time the canvas is initialised.
        CurrentOption = CONTINUE_OPTION_ID;
        SelectOption(CurrentOption);
    }
    
    public override void OnDownKey ()
    {
        ChangeOption(1);
    }
    
    public override void OnUpKey ()
    {
        ChangeOption(-1);
    }
    
    public override void OnBackKey ()
    {
        HUDFrame.OnPauseKey();
    }
    
    public override void OnAcceptKey ()
    {
        switch(CurrentOption)
        {
            case CONTINUE_OPTION_ID:
                HUDFrame.OnPauseKey();
                break;
            case OPTIONS_OPTION_ID:
                HUDFrame.PushCanvas(HUDFrame.OptionsMenu);
                break;
            case MOVELIST_OPTION_ID:
                // InitializeCanvas runs after RefreshItemList and rebuilds the move list items, so
                // their lock states reflect the player's current abilities.
                HUDFrame.MovelistListMenu.RefreshItemList();
                HUDFrame.MovelistListMenu.InitializeCanvas();
                HUDFrame.PushCanvas(HUDFrame.MovelistListMenu);
                break;
            case CONTROL_OPTION_ID:
                HUDFrame.PushCanvas(HUDFrame.ControlMenu);
                break;
            case QUIT_OPTION_ID:
				// Enemy bars are hidden before leaving; without a RandallGame instance, quit does
				// nothing.
				if(RandallGame.Instance){
					 RandallHUDFrame.Instance.ObjetoBarras.HideEnemyBars();
                	RandallGame.Instance.GoToMainMenu();
				}
                break;
        }
    }
    
    private void ChangeOption(int direction)
    {
        CurrentOption += direction;
        
        // Ids 1 to 5 wrap: up from 1 gives 0 and becomes 5, and down from 5 gives 6 and becomes 1.
        if (CurrentOption < CONTINUE_OPTION_ID)
        {
            CurrentOption = QUIT_OPTION_ID;
        }
        else if (CurrentOption > QUIT_OPTION_ID)
        {
            CurrentOption = CONTINUE_OPTION_ID;
        }
        
        SelectOption(CurrentOption);
    }
    
    private void SelectOption(int optionID)
    {
        // Exactly one option is flagged selected, so the old highlight clears without tracking the
        // previous id.
        continueOption.Selected = optionID == CONTINUE_OPTION_ID;
        movelistOption.Selected = optionID == MOVELIST_OPTION_ID;
        optionsOption.Selected = optionID == OPTIONS_OPTION_ID;
        controlOption.Selected = optionID == CONTROL_OPTION_ID;
        quitOption.Selected = optionID == QUIT_OPTION_ID;
    }
}
