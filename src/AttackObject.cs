/*
 * Serializable pairing of an input action with the seconds to wait before the next action.
 */
using System;
using UnityEngine;

[Serializable]
public class AttackObject 
{
	public InputAction ActionToPerform;
	public float SecondsBeforeNextAction;
}
