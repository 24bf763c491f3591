/*
 * Defines the player's InControl action set. The constructor creates each named action and pairs
 * the directional ones into horizontal and vertical axes.
 */
using UnityEngine;
using InControl;

public class MyCharacterActions : PlayerActionSet
{
	public PlayerAction LeftMenu;
	public PlayerAction RightMenu;
	public PlayerAction UpMenu;
	public PlayerAction DownMenu;

	public PlayerAction Left;
	public PlayerAction Right;
	public PlayerAction Up;
	public PlayerAction Down;

	/// <summary>
	/// CreateOneAxisPlayerAction takes the negative action first, so Left drives Horozontal
	/// negative and Right drives it positive. For Vertical, Up is the negative side and Down the
	/// positive side.
	/// </summary>
	public PlayerOneAxisAction Horozontal;
	public PlayerOneAxisAction Vertical;

	public PlayerAction Fire1; // grab a ledge 
	public PlayerAction Dash;
	public PlayerAction Jump;
	public PlayerAction Jab;
	public PlayerAction super; // invocar mental attack
	public PlayerAction Grab;
	public PlayerAction posesion;
	public PlayerAction pauseAction;
	public PlayerAction mapAction;
	public PlayerAction fierceAction;
	public PlayerAction walkAction;
	public PlayerAction backwalkAction;


	/// <summary>
	/// Each action gets only its name here; this constructor adds no bindings.
	/// </summary>
	public MyCharacterActions()
	{
		LeftMenu = CreatePlayerAction("Move Left On Menu");
		RightMenu = CreatePlayerAction("Move Right On Menu");
		UpMenu = CreatePlayerAction("Move Up On Menu");
		DownMenu = CreatePlayerAction("Move Down On Menu");
		
		Left = CreatePlayerAction( "Move Left" );
		Right = CreatePlayerAction( "Move Right" );
		Up = CreatePlayerAction( "Move Up" );
		Down = CreatePlayerAction( "Move Down" );

		Horozontal = CreateOneAxisPlayerAction( Left, Right );
		Vertical = CreateOneAxisPlayerAction( Up, Down );

		Fire1 = CreatePlayerAction( "Grab Ledge" );
		Dash = CreatePlayerAction("Do Dash");

		Jump = CreatePlayerAction( "Jump" );
		Jab = CreatePlayerAction("Basic Attack");

		super = CreatePlayerAction("Mental Attack");
		Grab = CreatePlayerAction("Do Grab");
		posesion = CreatePlayerAction("Mental Possession");
		pauseAction = CreatePlayerAction("Pause Game");
		mapAction = CreatePlayerAction("Show Map");
	}
}
