/*
 * Sits on an entrance or exit trigger and, when a qualifying collider leaves, shows or hides the
 * objects of the ObjectStateController two levels up, depending on activate.
 */
using UnityEngine;

public class TriggerObjects : MonoBehaviour {
	public bool activate;
	private ObjectStateController parent;
	// Use this for initialization
	void Start () {
		// The grandparent must carry ObjectStateController, matching its layout of controller,
		// then side container, then trigger.
		parent = this.transform.parent.parent.gameObject.GetComponent<ObjectStateController>();
	}
	
	void OnTriggerExit(Collider col) {
		// Objects named RandallCC or Area always fire. Other objects tagged RandallCC fire only
		// when their randallCharacterController is both player controlled and an enemy.
		if (col.gameObject.name == "RandallCC" || col.gameObject.name == "Area") {
			processTrigger();
		} else {
			if (col.tag == "RandallCC" && col.name != "RandallCC") {
				if (col.GetComponent<randallCharacterController>().PLAYERCONTROLLED && 
				    col.GetComponent<randallCharacterController>().ThisIsAnEnemy) {
					processTrigger ();
				}
			} 
		}
	}

	public void processTrigger() {
		if (activate) {
			activateObjects ();
		} else {
			deactivateObjects ();
		}
	}

	public void activateObjects() {
		parent.activateObjects(true);
	}

	public void deactivateObjects() {
		parent.activateObjects(false);
	} 
}
