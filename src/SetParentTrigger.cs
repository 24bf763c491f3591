/*
 * While the player object is inside the trigger, it is reparented to parentTarget, and its earlier
 * parent is restored on exit. The player reference is fetched from EncounterController 0.3 seconds
 * after Start.
 */
using UnityEngine;
using System.Collections;

public class SetParentTrigger : MonoBehaviour {
	public GameObject cuerpoRandall;
	public Transform parentTarget;
	Transform originalTarget;

	bool parented;
	// Use this for initialization

	void Start () {
		parented = false;
		StartCoroutine("startDelayed");
	}
	
	IEnumerator startDelayed () {
		yield return new WaitForSeconds(0.3f);
		cuerpoRandall = EncounterController.Instance.ThePlayerController.gameObject;
	}
	void OnTriggerEnter(Collider col)
	{
		// The parented flag keeps a second entry from replacing the stored parent with
		// parentTarget.
		if(col.gameObject == cuerpoRandall && !parented)
		{
			originalTarget = cuerpoRandall.transform.parent;
			cuerpoRandall.transform.parent = parentTarget;
			parented = true;
		}
	}
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject == cuerpoRandall)
		{
			cuerpoRandall.transform.parent = originalTarget;
			parented = false;
		}
	}
}
