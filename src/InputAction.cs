/*
 * Input actions in numbered groups; NoButton is 0, and the other two groups start at 10 and at
 * 100.
 */
using UnityEngine;

public enum InputAction
{
	NoButton,
	/// <summary>
	/// Set to 10, so DashButton is 11 and the group runs to BothAxisStop at 30.
	/// </summary>
	Fire1Button = 10,
	DashButton,
	JumpButton,
	AxisMovement,
	ChangeHeading,
	BackWalk,
	Walk,
	BackDash,
	AxisMovementStop,
	AxisMovementLeft,
	AxisMovementRight,
	WalkLeft,
	WalkRight,
	VerticalAxisUp,
	VerticalAxisDown,
	VerticalAxisStop,
	MoveUpLeft,
	MoveUpRight,
	MoveDownLeft,
	MoveDownRight,
	BothAxisStop,
	/// <summary>
	/// Restarts at 100; this group ends at HealButton, which is 117.
	/// </summary>
	FierceButton = 100,
	JabButton,
	GrabButton,
	JabForward,
	JabBackwards,
	JabUp,
	JabDown,
	FierceForward,
	FierceBackwards,
	FierceUp,
	FierceDown,
	SpecialButton,
	Wonkie,
	SpecialButtonUp,
	JumpAttackJab,
	Dialog,
	Cinematic,
	HealButton
}
