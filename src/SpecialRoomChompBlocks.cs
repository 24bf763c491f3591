/*
 * Scripted crusher room that starts once on the first trigger entry. It moves the safe area
 * between rooms by closing and opening four crusher pairs, waiting waitingTimeBetweenRooms between
 * phases. Before each phase, SetChompBlocks chooses which chomp block acts slowly. When a respawn
 * ends, RestartRoom stops the script, opens every pair and allows the next trigger to start it
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRoomChompBlocks : Hazzard
{
	public List<CrusherHazzard> crusherPair1;
	public List<CrusherHazzard> crusherPair2;
	public List<CrusherHazzard> crusherPair3;
	public List<CrusherHazzard> crusherPair4;

	public List<ChompBlocks> chompBlocks;

	public float waitingTimeBetweenRooms = 30.0f;

	private bool isRespawning;
	private bool hasStarted;
	// Use this for initialization
	void Start () 
	{
		hasStarted = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// isRespawning records the start of a respawn, so RestartRoom runs once, when the respawn
		// ends.
		if (GameController.Instance.RandallIsRespawning && !isRespawning)
		{
			isRespawning = true;
		}
		
		if (isRespawning && !GameController.Instance.RandallIsRespawning)
		{
			isRespawning = false;
			RestartRoom();
		}
	}
	
	/// <summary>
	/// Every trigger entry calls StartRoom, but hasStarted lets only the first one run until
	/// RestartRoom clears it.
	/// </summary>
	public override void EnteredTrigger()
	{
		StartRoom();
	}

	public void StartRoom()
	{
		if(!hasStarted)
		{
			hasStarted = true;
			StartCoroutine("MainUpdate");
		} 
	}
	
	public void RestartRoom()
	{
		// The script is stopped before the pairs are opened, so a pending step cannot close them
		// again.
		StopCoroutine("MainUpdate");
		hasStarted = false;
		
		// Each pair list must hold at least two crushers, as entries 0 and 1 are read directly.
		crusherPair1[0].SetOpen();
		crusherPair1[1].SetOpen();
		
		crusherPair2[0].SetOpen();
		crusherPair2[1].SetOpen();
		
		crusherPair3[0].SetOpen();
		crusherPair3[1].SetOpen();
		
		crusherPair4[0].SetOpen();
		crusherPair4[1].SetOpen();
	}

	/// <summary>
	/// The main chomp index goes 0, 1, 2, 1, 2 across the phases. After the last phase every
	/// crusher opens with zero wait, and hasStarted stays true.
	/// </summary>
	IEnumerator MainUpdate()
	{
		SetChompBlocks(0);
		
		//Cierra cuartos Crushers 1,2
		crusherPair1[0].CloseCrusher();
		crusherPair1[1].CloseCrusher();

		//Espera un delay de 30 seg
		yield return new WaitForSeconds(waitingTimeBetweenRooms);

		//Modifica el tiempo de Crushers 2,3
		crusherPair2[0].timeToWaitOpen = 2.0f;
		crusherPair2[0].timeToWaitClosed = 2.0f;
		crusherPair2[1].timeToWaitOpen = 0.0f;
		crusherPair2[1].timeToWaitClosed = 0.0f;
		
		//Cierra Crusher 2, Abre Crusher 3
		//IMPORTANTE: Se cierra crusher 2 para forzar a que se cierre en el cuarto 1, y que el CrusherController lo cierre
		crusherPair2[0].CloseCrusher();
		crusherPair2[1].OpenCrusher();
		
		//Abre Crusher 1
		//Empieza a abrir Crusher del Dead End (Crusher 1)
		crusherPair3[0].OpenCrusher();
		// Polls every two fixed steps until neither crusher of pair 2 reports running, then closes
		// pair2[1], which was just opened.
		while(crusherPair2[0].IsRunning || crusherPair2[1].IsRunning)
		{
			yield return new WaitForSeconds(2.0f*Time.fixedDeltaTime);
		}
		crusherPair2[1].CloseCrusher();
		SetChompBlocks(1);
		//Espera 30 segs
		yield return new WaitForSeconds(waitingTimeBetweenRooms);
		//Modifica el tiempo  de Cruchers 3

		crusherPair3[0].timeToWaitOpen = 2.0f;
		crusherPair3[0].timeToWaitClosed = 2.0f;
		crusherPair3[1].timeToWaitOpen = 0.0f;
		crusherPair3[1].timeToWaitClosed = 0.0f;

		//Cierra Crusher 3 y Abre 2
		crusherPair3[0].CloseCrusher();
		crusherPair3[1].OpenCrusher();

		while(crusherPair3[0].IsRunning || crusherPair3[1].IsRunning)
		{
			yield return new WaitForSeconds(2.0f*Time.fixedDeltaTime);
		}

		//Del cuarto 2 a 3
		SetChompBlocks(2);
		//iEspera 30 seg
		yield return new WaitForSeconds(waitingTimeBetweenRooms);
		//Modifica Crushers
		crusherPair3[1].timeToWaitOpen = 2.0f;
		crusherPair3[1].timeToWaitClosed = 2.0f;
		crusherPair3[0].timeToWaitOpen = 0.0f;
		crusherPair3[0].timeToWaitClosed = 0.0f;
		crusherPair3[1].CloseCrusher();
		crusherPair3[0].OpenCrusher();
		
		while(crusherPair3[0].IsRunning || crusherPair3[1].IsRunning)
		{
			yield return new WaitForSeconds(2.0f*Time.fixedDeltaTime);
		}
		
		//P/ 3 a 2
	
		SetChompBlocks(1);
		yield return new WaitForSeconds(waitingTimeBetweenRooms);
		
		//Modifica Crushers
		
		crusherPair3[0].timeToWaitOpen = 2.0f;
		crusherPair3[0].timeToWaitClosed = 2.0f;
		crusherPair3[1].timeToWaitOpen = 0.0f;
		crusherPair3[1].timeToWaitClosed = 0.0f;
		
		crusherPair3[0].CloseCrusher();
		crusherPair3[1].OpenCrusher();

		while(crusherPair3[0].IsRunning || crusherPair3[1].IsRunning)
		{
			yield return new WaitForSeconds(2.0f*Time.fixedDeltaTime);
		}
		
		SetChompBlocks(2);
		
		yield return new WaitForSeconds(waitingTimeBetweenRooms);
		
		//Modifica crushers a delay 0
		
		for(int i = 0; i < crusherPair1.Count; i++)
		{
			crusherPair1[i].timeToWaitOpen = 0.0f;
			crusherPair1[i].timeToWaitClosed = 0.0f;
			crusherPair1[i].OpenCrusher();
			
			crusherPair2[i].timeToWaitOpen = 0.0f;
			crusherPair2[i].timeToWaitClosed = 0.0f;			
			crusherPair2[i].OpenCrusher();
			
			crusherPair3[i].timeToWaitOpen = 0.0f;
			crusherPair3[i].timeToWaitClosed = 0.0f;			
			crusherPair3[i].OpenCrusher();
			
			crusherPair4[i].timeToWaitOpen = 0.0f;
			crusherPair4[i].timeToWaitClosed = 0.0f;			
			crusherPair4[i].OpenCrusher();
		}
	}
	
	/// <summary>
	/// Block mainChomp gets a 0.1 fallDelay, 1 s before returning and 30 gravities. Every other
	/// block falls at once with 40 and returns without waiting. An index past the list end gives
	/// every block the fast values.
	/// </summary>
	void SetChompBlocks(int mainChomp)
	{
		for(int i = 0; i < chompBlocks.Count; i++)
		{
			if(i != mainChomp)
			{
				chompBlocks[i].fallDelay = 0.0f;
				chompBlocks[i].timeToWaitBeforeReturning = 0.0f;
				chompBlocks[i].numberOfGravitiesToApply = 40.0f;
			}
			else
			{
				chompBlocks[i].fallDelay = 0.1f;
				chompBlocks[i].timeToWaitBeforeReturning = 1.0f;
				chompBlocks[i].numberOfGravitiesToApply = 30.0f;
			}
		}
	}
}
