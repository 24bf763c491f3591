/*
 * Animation-event handlers that switch the encounter's player controller between player-controlled
 * and not.
 */
using UnityEngine;

public class OnAnimationEvents : MonoBehaviour 
{
	void ActivatePlayer () 
	{
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = true;
	}

	void DeactivatePlayer () 
	{
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
	}
}
