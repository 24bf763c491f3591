/*
 * Sets the Animator bool "colision" when an object named RandallCC enters the trigger.
 */
using UnityEngine;

public class TrigerAnimation : MonoBehaviour {
	public Animator animThis;

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.name == "RandallCC"){
			Debug.Log("TrigerAnimation");
			animThis.SetBool("colision", true);
		}
	}
}
