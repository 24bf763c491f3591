/*
 * Movement states from Standing (0) to NoAction (22), covering walks, runs, hops, jumps, dashes,
 * and being pushed, pulled or launched.
 */
using UnityEngine;

public enum MovementState
{
	Standing,
	WalkForward,
	RunForward,
	HopForward,
	JumpForward,
	Pushed,
	Pulled,
	Launched,
	Bounce,
	JumpToShortcut,
	JumpInPlace,
	HopInPlace,
	DashForward,
	HopDashForward,
	HopBackward,
	DashBackward,
	HopDashBackward,
	WalkBackward,
	RunBackward,
	JumpBackward,
	JumpAttackApproach,
	JumpAttack,
	NoAction
}
