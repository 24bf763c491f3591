/*
 * Holds a button type and a sprite renderer reference for other code to read and set.
 */
using UnityEngine;

public class DeviceGraphicHolder : MonoBehaviour 
{
	public buttonType graphicToSet;

	private SpriteRenderer _mySprite;
	public SpriteRenderer MySprite
	{
		get{return _mySprite;}
		set{_mySprite = value;}
	}
}
