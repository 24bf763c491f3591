/*
 * Runs the cheat menu as one persistent UI frame. The first instance becomes Instance, survives
 * scene loads and adds a RandallCheatManager to the RandallGame object if it has none, while later
 * copies destroy themselves. Start hands cheatCanvasList to the list canvas. The cheats key
 * toggles the menu. Opening pushes this frame on UIFrameManager, enables input, calls
 * SetPlayerStatus(false) on any encounter controller, shows the background and pushes the list
 * canvas. Closing pops the frame, disables input, clears the frame, restores player status and
 * hides the background.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandallCheatFrame : UIFrame 
{
    public List<RandallCheatCanvas> cheatCanvasList = new List<RandallCheatCanvas>();
    public UICanvas bkgCanvas;
    public RandallCheatList cheatListCanvas;
	public bool unlimitedMentalPower;
	public bool unlimitedLife;
    private bool _IsActive;

	private static RandallCheatFrame smInstance = null;
    public static RandallCheatFrame Instance
    {
        get { return smInstance; }
    }

    protected override void Awake()
    {
        if (smInstance == null)
        {
            smInstance = this;
            DontDestroyOnLoad(gameObject);
            base.Awake();
			// Checked first so the game object never gets a second manager component.
			if (RandallGame.Instance.gameObject.GetComponent<RandallCheatManager>() == null){
				RandallGame.Instance.gameObject.AddComponent<RandallCheatManager>();
			}
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

     protected override void Start()
	{
		base.Start();

		if (cheatListCanvas){
			cheatListCanvas.InitializeList(cheatCanvasList);
		}
	}

	public override void OnCheatsKey () 
	{
        // _IsActive holds the current state, so each press alternates between opening and closing.
        ToggleCheats(!_IsActive);
    }

    public void CloseCheats()
    {
        ToggleCheats(false);
    }

    private void ToggleCheats(bool bFlag)
    {
        if (bFlag == true)
        {
            UIFrameManager.Instance.PushFrame(this);
            _IsActive = true;
            _CanHandleInputs = true;
			if(EncounterController.Instance!=null){
				EncounterController.Instance.SetPlayerStatus(false);
			}
            if(bkgCanvas)
            {
                bkgCanvas.ShowCanvas();
            }
			if (cheatListCanvas){
				PushCanvas(cheatListCanvas);
			}
        }
        else
        {
            UIFrameManager.Instance.PopFrame(this);
            _IsActive       = false;
            _CanHandleInputs = false;
			ClearFrame();
			if(EncounterController.Instance!=null){
				EncounterController.Instance.SetPlayerStatus(true);
			}

            if (bkgCanvas)
            {
                bkgCanvas.HideCanvas();
            }
        }
    }
}
