/*
 * Starts the Lavaman encounter when a qualifying collider leaves this trigger. A collider
 * qualifies if it is named RandallCC or Area, or if it is tagged RandallCC and its controller is
 * player controlled and marked as an enemy. It does this only when EncounterController has a
 * current encounter.
 */
using UnityEngine;

public class TriggerInitLavaman : MonoBehaviour {
	public EncounterLavamanController	theController;

	void OnTriggerExit(Collider col) {
		if(col.gameObject.name == "RandallCC" || col.gameObject.name == "Area") {
			processTrigger();
		} else
		if(col.tag == "RandallCC" && col.name != "RandallCC") {
			randallCharacterController randallCC = col.GetComponent<randallCharacterController>();
			
			if(randallCC.PLAYERCONTROLLED && randallCC.ThisIsAnEnemy) {
				processTrigger();
			}
		}
	}
	
	void processTrigger() {
		// Each qualifying exit activates the controller object and calls InitAll again.
		if(EncounterController.Instance.currentEncounterObject != null) {
			theController.gameObject.SetActive(true);
			theController.InitAll();
		}
	}
}
