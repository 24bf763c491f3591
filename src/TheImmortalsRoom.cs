/*
 * Four detection zones, with ids 0 to 3, drive four laser groups, room1 to room4. Detected starts
 * one cycle per zone: after timeToActivation the lasers are prepared, after preTime they are lit,
 * and after activationTime they are turned off. Exited cancels a zone's cycle and turns its lasers
 * off, but only during the first wait. Once preparing begins, the cycle runs to its end.
 * isCoroutineRunning allows only one cycle per zone at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TheImmortalsRoom : Hazzard
{
	public List<Rayo> room1;
	public List<Rayo> room2;
	public List<Rayo> room3;
	public List<Rayo> room4;
	
	public float timeToActivation;
	public float preTime;
	public float activationTime;
    public List<IEnumerator> coroutines;
	
	private List<bool> canBeDeactivated;
	private List<bool> isCoroutineRunning;

	// Use this for initialization
	void Start ()
	{
		coroutines = new List<IEnumerator>();
		canBeDeactivated = new List<bool>();
		isCoroutineRunning = new List<bool>();
        // Exactly four slots, so any detectionId outside 0 to 3 throws when indexed.
        for (int i = 0; i < 4; i++)
        {
            coroutines.Add(null);
            canBeDeactivated.Add(true);
            isCoroutineRunning.Add(false);
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public override void Detected(int detectionId)
	{
		if(!isCoroutineRunning[detectionId])
		{
			// The enumerator is kept so Exited can stop this exact cycle.
			coroutines[detectionId] = ActivateLasers(detectionId);
			isCoroutineRunning[detectionId] = true;
			
			StartCoroutine(coroutines[detectionId]);
		}
	}
	
	public override void Exited(int detectionId)
	{
		// canBeDeactivated is still true during the first wait, so leaving then cancels the cycle.
		// After preparing starts, leaving does nothing.
		if(canBeDeactivated[detectionId])
		{
			StopCoroutine(coroutines[detectionId]);
			
			SetLasers(detectionId,2);
			
			isCoroutineRunning[detectionId] = false;
		}
	}
	
	IEnumerator ActivateLasers(int roomToActivate)
	{
		yield return new WaitForSeconds(timeToActivation);
		
		// Locks the zone before any laser changes, so an exit cannot cut the cycle short.
		canBeDeactivated[roomToActivate] = false;
		SetLasers(roomToActivate,0);
		yield return new WaitForSeconds(preTime);
		
		SetLasers(roomToActivate,1);
		yield return new WaitForSeconds(activationTime);
		
		SetLasers(roomToActivate,2);
		
		canBeDeactivated[roomToActivate] = true;
		isCoroutineRunning[roomToActivate] = false;
	}
	
	/// <summary>
	/// activationValue 0 prepares, 1 lights and 2 turns off; other values do nothing, as does any
	/// roomToActivate outside 0 to 3.
	/// </summary>
	void SetLasers(int roomToActivate, int activationValue)
	{
		switch(roomToActivate)
		{
			case 0:
				for(int i = 0; i < room1.Count; i++)
				{
					if(activationValue == 1)
					{
						room1[i].PrendeRayo();
					}
					else if(activationValue == 0)
					{
						room1[i].PreparaRayo();
					}
					else if(activationValue == 2)
					{
						room1[i].ApagaRayo();
					}
				}
				break;
			case 1:
				for(int i = 0; i < room2.Count; i++)
				{
					if(activationValue == 1)
					{
						room2[i].PrendeRayo();
					}
					else if(activationValue == 0)
					{
						room2[i].PreparaRayo();
					}
					else if(activationValue == 2)
					{
						room2[i].ApagaRayo();
					}
				}
				break;
			case 2:
				for(int i = 0; i < room3.Count; i++)
				{
					if(activationValue == 1)
					{
						room3[i].PrendeRayo();
					}
					else if(activationValue == 0)
					{
						room3[i].PreparaRayo();
					}
					else if(activationValue == 2)
					{
						room3[i].ApagaRayo();
					}
				}
				break;
			case 3:
				for(int i = 0; i < room4.Count; i++)
				{
					if(activationValue == 1)
					{
						room4[i].PrendeRayo();
					}
					else if(activationValue == 0)
					{
						room4[i].PreparaRayo();
					}
					else if(activationValue == 2)
					{
						room4[i].ApagaRayo();
					}
				}
				break;
		}
	}
}
