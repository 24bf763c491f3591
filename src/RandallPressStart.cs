/*
 * On accept, a temporary save component checks the save data and is destroyed, then the main menu
 * opens.
 */
using UnityEngine;

public class RandallPressStart : RandallCanvas {

    private RandallSaveComponent RSC;

	public override void OnAcceptKey()
	{
	    RSC = gameObject.AddComponent<RandallSaveComponent>();
	    RSC.TestSaveData();
	    Destroy(RSC);
		MenuFrame.PushCanvas( MenuFrame.MainMenuCanvas );
	}

}
