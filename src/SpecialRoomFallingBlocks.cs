/*
 * Drops a list of falling blocks one after another the first time the trigger is entered. When a
 * respawn finishes, it stops the sequence and resets every block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRoomFallingBlocks : Hazzard
{
	public List<FallingBlock> fallingBlocks;
	public float timeBetweenDrops;

	private bool hasStarted;
	private bool isRespawning;

	// Use this for initialization
	void Start()
	{
		hasStarted = false;
		isRespawning = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (GameController.Instance.RandallIsRespawning && !isRespawning)
		{
			isRespawning = true;
		}

		if (isRespawning && !GameController.Instance.RandallIsRespawning)
		{
			isRespawning = false;
			StopRoom();
		}
	}

	public override void EnteredTrigger()
	{
		// The guard keeps repeated trigger entries from starting a second MainUpdate while one is
		// running.
		if (!hasStarted)
		{
			hasStarted = true;
			StartRoom();
		}
	}
	
	public void StartRoom()
	{
		StartCoroutine("MainUpdate");
	}

	public void StopRoom()
	{
		hasStarted = false;
		StopCoroutine("MainUpdate");

		// RestartBlock on each block lets the next trigger entry drop all of them again.
		for (int i = 0; i < fallingBlocks.Count; i++)
		{
			fallingBlocks[i].RestartBlock();
		}
	}

	IEnumerator MainUpdate()
	{
		// Waits two physics steps before the first drop.
		yield return new WaitForSeconds(2f*Time.fixedDeltaTime);

		for (int i = 0; i < fallingBlocks.Count; i++)
		{
			fallingBlocks[i].StartBlock();
			yield return new WaitForSeconds(timeBetweenDrops);
		}
	}
}
