/*
 * Runs numberOfLoops rounds of a spike pattern. In each round every down spike extends in turn for
 * downSpikesUpTime and then retracts. All up spikes are then prepared, set after
 * upSpikesPeekaBooTime and returned after upSpikesUpTime. Finally the first down spike is prepared
 * as a warning before the next round. StopRoom halts the pattern and returns every spike.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ImpaledBattleRoom : MonoBehaviour {
	
	public List<SpikeHazzard> downSpikes;
	
	public List<SpikeHazzard> upSpikes;
	
	public float downSpikesUpTime;
	public float upSpikesPeekaBooTime;
	public float upSpikesUpTime;
	
	public int numberOfLoops;
	private int currentLoops;
	
	// Use this for initialization
	void Start () {
		StartRoom();
	}
	
	
	public void StartRoom()
	{
		currentLoops = 0;
		StartCoroutine("MainUpdate");
	}
	
	public void StopRoom()
	{
		StopCoroutine("MainUpdate");
	
		for(int i = 0; i < downSpikes.Count; i++)
		{
			downSpikes[i].ReturnSpikes();
		}
		
		for(int i = 0; i < upSpikes.Count; i++)
		{
			upSpikes[i].ReturnSpikes();
		}
	}
	
	IEnumerator MainUpdate()
	{
		// currentLoops is reset only by StartRoom; with numberOfLoops at 0 no spike moves.
		while(currentLoops<numberOfLoops)
		{
			for(int i = 0; i < downSpikes.Count; i++)
			{
				downSpikes[i].FullSpikes();
				
				yield return new WaitForSeconds(downSpikesUpTime);
				
				downSpikes[i].ReturnSpikes();
			}
			
			for(int i = 0; i < upSpikes.Count; i++)
			{
				upSpikes[i].PrepareSpikes();
			}
			
			yield return new WaitForSeconds(upSpikesPeekaBooTime);
		
			for(int i = 0; i < upSpikes.Count; i++)
			{
				upSpikes[i].SetSpikes();
			}
			
			yield return new WaitForSeconds(upSpikesUpTime);
			
			for(int i = 0; i < upSpikes.Count; i++)
			{
				upSpikes[i].ReturnSpikes();
			}
			
			// Indexes downSpikes[0] without a count check, so the list must hold at least one
			// spike. This warning also runs after the final round.
			downSpikes[0].PrepareSpikes();
			
			yield return new WaitForSeconds(upSpikesPeekaBooTime);
			
			currentLoops++;
		}
	}
}
