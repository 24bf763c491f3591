/*
 * Thirteen buttons: seven actions, four movement directions, then menu exit and menu accept.
 */
using UnityEngine;

public enum buttonType{
	attack_button,
	jump_button,
	special_button,
	grab_button,
	dash_button,
	ledgegrab_button,
	posession_button,
	movement_up,
	movement_down,
	movement_left,
	movement_right,
	menu_exit,
	menu_accept
}
