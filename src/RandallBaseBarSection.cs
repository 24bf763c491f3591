/*
 * Serializable sprite and width pair, so Unity can store it as a serialized field.
 */
using UnityEngine;

[System.Serializable]
public struct RandallBaseBarSection
{
	public Sprite image;

	public float width;
}
