/*
 * Menu canvas that keeps its frame cast to RandallMainMenuFrame; MenuFrame stays null for any
 * other frame type.
 */
using UnityEngine;

public class RandallCanvas : UICanvas 
{
	public RandallMainMenuFrame MenuFrame { get; set; }
	
	public override void InitializeCanvas ()
	{
		base.InitializeCanvas ();
		MenuFrame = Frame as RandallMainMenuFrame;
	}
}
