/*
 * Sets up the in-game HUD frame at scene start. When a frame manager exists, the frame becomes the
 * main frame and accepts input, and the character bar is shown. Map, pause and cheats keys are
 * forwarded to their own singletons, and each is skipped when that singleton is absent.
 */
using UnityEngine;

public class RandallHUDSetup : UIFrame {
	
	protected override void Start() {
	    base.Start();

		if(UIFrameManager.Instance != null){
			_CanHandleInputs = true;
			UIFrameManager.Instance.SetMainFrame(this);
		}

		if(null != RandallHUDFrame.Instance)
		{
            RandallHUDFrame.Instance.ToggleCharacterBarMenu(true);
		}
	}

	public override void OnMapKey() {
        GameMapController mapController = GameMapController.Instance;
        if (mapController != null) {
            mapController.OnMapKey();
        }
	}

	public override void OnPauseKey() {
        RandallHUDFrame hudFrame = RandallHUDFrame.Instance;
        if (hudFrame != null) {
            hudFrame.OnPauseKey();
        }
	}

    public override void OnCheatsKey() {
        RandallCheatFrame cheatFrame = RandallCheatFrame.Instance;
        if(cheatFrame != null) {
            cheatFrame.OnCheatsKey();
        }
    }
}
