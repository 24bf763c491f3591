/*
 * Calls EnteredTrigger on the linked hazard when the player's hurt box enters this trigger
 * collider.
 */
using UnityEngine;

public class HazzardTrigger : MonoBehaviour {

	public Hazzard hazzardToCall;

	void Start () {
		
	}
	
	void Update () {
		
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject == GameController.Instance.randallController.myHurtBox) {
			hazzardToCall.EnteredTrigger ();
		}
	}

}
