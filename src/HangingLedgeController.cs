/*
 * Carries the player on a hanging ledge. A collider named "RandallCC" entering the trigger gets
 * the player reparented to this ledge, and while it stays with ledgeGrabbed set, the chain gets
 * one forced swing. Leaving restores the player's parent captured in Start, zeroes its rotation,
 * puts the ledge back under its own parent and position, and rearms the swing.
 */
using UnityEngine;

public class HangingLedgeController : MonoBehaviour {

	// Use this for initialization
	void Start()
	{

		defaultParent = EncounterController.Instance.ThePlayerController.transform.parent;
		myDefaultParent = transform.parent;
		myDefaultPosition = transform.localPosition;
	}

	Transform defaultParent;
	Transform myDefaultParent;
	Vector3 myDefaultPosition;

	public ChainMovementH2D moveControl;
	/// <summary>
	/// Limits forced swings to one per stay inside the trigger.
	/// </summary>
	bool canMoveChain = true;

	void OnTriggerEnter(Collider col)
	{
        if (col.name == "RandallCC")
        {
            EncounterController.Instance.ThePlayerController.transform.parent = transform;
        }
	}
    void OnTriggerStay(Collider col)
    {
        if (col.name == "RandallCC" && EncounterController.Instance.ThePlayerController.ledgeGrabbed && canMoveChain)
        {
            canMoveChain = false;
            moveControl.forceMove();
        }
    }
	void OnTriggerExit(Collider col)
	{
        if (col.name == "RandallCC")
        {
            EncounterController.Instance.ThePlayerController.transform.parent = defaultParent;
            EncounterController.Instance.ThePlayerController.transform.eulerAngles = Vector3.zero;
            transform.parent = myDefaultParent;
            transform.localPosition = myDefaultPosition;
            canMoveChain = true;
        }
	}
}
