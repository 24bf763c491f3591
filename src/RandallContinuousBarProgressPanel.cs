/*
 * Serializable panel sprite, with left, right, top and bottom space values.
 */
using UnityEngine;

[System.Serializable]
public struct RandallContinuousBarProgressPanel
{
	public Sprite image;

	public float leftSpace;

	public float rightSpace;

	public float topSpace;

	public float bottomSpace;
}
