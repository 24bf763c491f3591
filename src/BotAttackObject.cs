/*
 * Serializable bot attack: an AttackObject combo, a selection percentage and idle seconds
 * afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BotAttackObject
{
	public float SecondsIdleAfterAttack;
	public int percentage;
	public List<AttackObject> AttackCombo = new List<AttackObject>();
}
