using UnityEngine;

public class triggertest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any collider entering takes control from the player: device input is turned off and the
	/// controller is reset.
	/// </summary>
	void OnTriggerEnter()
	{
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
        EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
        EncounterController.Instance.ThePlayerController.IObj.ResetController();
	}
}
