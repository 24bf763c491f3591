/*
 * When the object named RandallCC enters, takes input away from the player and the device, clears
 * the controller, and fades the screen to black through the screenFader object found in Start.
 */
using UnityEngine;

public class TriggerToAlphaSalida : MonoBehaviour {
	public SceneFadeInOut miSceneFadeInOut;

	void Start () {
		miSceneFadeInOut = GameObject.Find("screenFader").GetComponent<SceneFadeInOut>();
	}


	void OnTriggerEnter(Collider col){
		if(col.transform.name == "RandallCC")
		{
			EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
			EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;

			EncounterController.Instance.ThePlayerController.IObj.ResetController();
			miSceneFadeInOut.FadeToBlack();
		}
	}


	
}
