using UnityEngine;

public class RandallHUDCanvas : UICanvas
{
	public RandallHUDFrame HUDFrame { get; set; }

	public override void InitializeCanvas ()
    {
		base.InitializeCanvas();

		// Get the HUD Frame
		HUDFrame = Frame as RandallHUDFrame;

		// protection to avoid use this class in other places
		if (HUDFrame == null)
		{
			return;
		}
	}

	/// <summary>
	/// The back key closes this canvas by popping it from its frame.
	/// </summary>
	public override void OnBackKey()
	{
		// pop the canvas
		Frame.PopCanvas();
	}
}
