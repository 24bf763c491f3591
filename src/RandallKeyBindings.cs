/*
 * Key bindings screen with eleven action buttons in a vertical list, navigated with up and down.
 * Each assigned button is registered in field order with ids 1 to 11, and the first one is
 * selected on open. Accept clicks the selected button and logs its name. OnButtonPressed has no
 * body, so no id triggers an action here. Back pops the canvas.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class RandallKeyBindings : RandallCanvas 
{
	private const int RUN_LEFT_BUTTON = 1;
	private const int RUN_RIGHT_BUTTON = 2;
	private const int UP_ACTION_BUTTON = 3;
	private const int DOWN_ACTION_BUTTON = 4;
	private const int JUMP_BUTTON = 5;
	private const int DASH_BUTTON = 6;
	private const int LEDGE_GRAB_BUTTON = 7;
	private const int BASIC_HIT_BUTTON = 8;
	private const int GRAB_BUTTON = 9;
	private const int SPECIAL_ACTION_BUTTON = 10;
	private const int POSESSION_BUTTON = 11;
	
	public RandallButton runleftButton;
	public RandallButton runrightButton;
	public RandallButton upactionButton;
	public RandallButton downactionButton;
	public RandallButton jumpButton;
	public RandallButton dashButton;
	public RandallButton ledgegrabButton;
	public RandallButton basichitButton;
	public RandallButton grabButton;
	public RandallButton specialactionButton;
	public RandallButton posessionButton;
	
	private UIItemGroup buttonGroup;
	
	
	public override void InitializeCanvas ()
	{
		base.InitializeCanvas ();
		// UIItemGroup holds the navigation order. Unassigned button fields are skipped, so the
		// list can lack some ids.
		buttonGroup = gameObject.AddComponent<UIItemGroup>();
		
		if(runleftButton){			
			InitializeButton(runleftButton, RUN_LEFT_BUTTON, true);
		}
		if(runrightButton){
			InitializeButton(runrightButton, RUN_RIGHT_BUTTON, true);
		}
		if(upactionButton){
			InitializeButton(upactionButton, UP_ACTION_BUTTON, true);
		}
		if(downactionButton){
			InitializeButton(downactionButton, DOWN_ACTION_BUTTON, true);
		}
		if(jumpButton){
			InitializeButton(jumpButton, JUMP_BUTTON, true);
		}
		if(dashButton){
			InitializeButton(dashButton, DASH_BUTTON, true);
		}
		if(ledgegrabButton){
			InitializeButton(ledgegrabButton, LEDGE_GRAB_BUTTON, true);
		}
		if(basichitButton){
			InitializeButton(basichitButton, BASIC_HIT_BUTTON, true);
		}
		if(grabButton){
			InitializeButton(grabButton, GRAB_BUTTON, true);
		}
		if(specialactionButton){
			InitializeButton(specialactionButton, SPECIAL_ACTION_BUTTON, true);
		}
		if(posessionButton){
			InitializeButton(posessionButton, POSESSION_BUTTON, true);
		}
		
		buttonGroup.SelectNextItem();
	}
	
		/// <summary>
		/// addToList is true for every call here; a false value would set up the button without
		/// making it reachable by the arrow keys.
		/// </summary>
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
			// Every item added is a RandallButton, so the cast holds for items registered by this
			// canvas.
			RandallButton button = buttonGroup.SelectedItem as RandallButton;
			Debug.LogError(">>> SEleccionado " + button.name);
			button.HandleButtonClick();
		}
	}
	
	public override void OnButtonPressed (UIButton button, int buttonId)
	{
	}
	
		public override void OnBackKey ()
		{
			Frame.PopCanvas();
		}
}
