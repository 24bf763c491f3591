/*
 * When an object whose name matches the player's enters this trigger, it forwards EnableElements
 * to the EnableDisableCentral two levels up.
 */
using UnityEngine;

public class EnableDisableController : MonoBehaviour {
	private EnableDisableCentral _central;
	public bool EnableElements = true;

	// Use this for initialization
	void Start () {
		_central = transform.parent.parent.GetComponent<EnableDisableCentral>();
	}

	void OnTriggerEnter(Collider col) {
		if(col.name == EncounterController.Instance.ThePlayerController.name) {
			_central.processAction(EnableElements);
		}
	}
}
