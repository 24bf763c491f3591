/*
 * Serialisable set of button sprites, one per action, menu command or movement direction, so they
 * can be assigned in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class controlSchemeObject {
	public Sprite attackButton, jumpButton, specialButton, grabButton, dashButton, ledgeGrabButton, posessionButton, movementUpButton, movementDownButton, movementLeftButton, movementRightButton, menuExitButton, menuAcceptButton;
}
