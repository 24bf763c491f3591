/*
 * Hides a platform by playing platformMovement forward and making mainCollider a trigger, so
 * bodies stop resting on it. ActivatePlatform plays the movement in reverse and makes the collider
 * solid again once that finishes. Each direction cancels the other's wait coroutine, and the
 * isDeactivating and isActivating guards ignore repeated requests while one is under way. Update
 * watches the shared respawn flag on GameController and resets the platform once, when a respawn
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class HidePlatform : Hazzard
{
	public BoxCollider mainCollider;
	public EnterExitScreen platformMovement;
	
	private bool isRunning;
	private bool isDeactivating;
	private bool isActivating;

	private bool isRespawning;
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// isRespawning remembers that a respawn began, so RestartPlatform runs once, on the first
		// frame the flag turns false again.
		if (GameController.Instance.RandallIsRespawning && !isRespawning)
		{
			isRespawning = true;
		}

		if (isRespawning && !GameController.Instance.RandallIsRespawning)
		{
			isRespawning = false;
			RestartPlatform();
		}
	}

	public void RestartPlatform()
	{
		// Cancels any pending wait so it cannot clear flags or change the collider after this
		// reset.
		StopAllCoroutines();
		platformMovement.StopMovement();
		platformMovement.RestartMovement();
		isDeactivating = false;
		isRunning = false;
		isActivating = false;
		if (mainCollider != null)
		{
			mainCollider.isTrigger = false;
		}
	}
	
	public override void Detected()
	{
		DeactivatePlatform();
	}
	
	public void DeactivatePlatform()
	{
		if(!isDeactivating)
		{
			isDeactivating = true;
			isActivating = false;
			isRunning = true;
            if(mainCollider != null)
            {
                mainCollider.isTrigger = true;
            }
			platformMovement.StartMovement();
			
			// Cancels a pending reverse so its end cannot make the collider solid while the
			// platform is hiding.
			StopCoroutine("WaitForActivation");
			
			StartCoroutine("WaitForDeactivation");
		}
	}
	
	IEnumerator WaitForDeactivation()
	{
		while(platformMovement.isRunning)
		{
			// Polls every two fixed steps, for example every 0.04 s with a 0.02 s fixed step,
			// until the forward movement reports it has stopped.
			yield return new WaitForSeconds(2.0f*Time.fixedDeltaTime);	
		}
		
		isDeactivating = false;
		isRunning = false;
	}

	
	public void ActivatePlatform()
	{
		if(!isActivating)
		{
			isDeactivating = false;
			isActivating = true;
			isRunning = true;
		
			platformMovement.StartMovementInReverse();
			
			StopCoroutine("WaitForDeactivation");
			
			StartCoroutine("WaitForActivation");
		}
	}
	
	IEnumerator WaitForActivation()
	{
		while(platformMovement.isRunningInReverse)
		{
			yield return new WaitForSeconds(2.0f*Time.fixedDeltaTime);	
		}
		
		isActivating = false;
		isRunning = false;
        if (mainCollider != null)
        {
            mainCollider.isTrigger = false;
        }
	}
}
