/*
 * Trigger handler that ignores every collider while the current encounter is -1.
 */
using UnityEngine;

public class TriggerInitActionRecolector : MonoBehaviour {
	public ControlBotones controlBotonesInstance;
	
	void OnTriggerEnter(Collider col){
		if(EncounterController.Instance.currentEncounter == -1)
			return;
		
		if(col.transform.name == "RandallCC"){
		}
	}
}
