/*
 * Four ray directions in the order left, up, down, right, numbered 0 to 3.
 */
using UnityEngine;

public enum RayDirection{
	left,
	up,
	down,
	right
}
