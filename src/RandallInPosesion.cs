/*
 * Animation events that lock player input and pausing, set Init on the fx Animator and Init2 on
 * this one, then call intercambioRandall and hide this object.
 */
using UnityEngine;

public class RandallInPosesion : MonoBehaviour 
{
    public GameObject fx;

    void DeactivatePlayer () 
	{
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
		EncounterController.Instance.ThePlayerController.CAN_PAUSE = false;
	}

    void SlowInEnd()
    {
        fx.GetComponent<Animator>().SetBool("Init",true);
		GetComponent<Animator>().SetBool("Init2",true);
    }
	
	void SlowIn2End()
    {
		EncounterController.Instance.ThePlayerController.intercambioRandall();
		gameObject.SetActive(false);
    }	
}
