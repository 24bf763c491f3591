/*
 * Vertical sign: DOWN is -1, ZERO is 0, and UP is 1, so the value can act as a multiplier.
 */
using UnityEngine;

public enum UpDownState
{
	DOWN = -1,
	ZERO,
	UP = 1
}
