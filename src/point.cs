/*
 * Horizontal side as a sign: left is -1, center 0, and right 1.
 */
using UnityEngine;

public enum point{
	left = -1,
	center = 0,
	right = 1
}
