/*
 * A Rayo that cycles lasers, started once by a trigger entry. In shiftAll mode it alternates two
 * groups, laseres and laseres2, every timeToShift seconds. Otherwise, after a two-fixed-step
 * delay, it lights laseres one at a time, each for a random time taken from its minTime and
 * maxTime. It can pause for the same time between lasers and loop according to autoLoop and
 * timesToLoop. Both loops run on the inherited isRunning flag. hasStarted blocks a restart until a
 * respawn ends, and then everything is turned off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LaserShift : Rayo
{
	public List<Rayo> laseres;
	public List<float> minTime;
	public List<float> maxTime;

	public bool useTimeToWaitTillNext;
	
	public bool autoLoop;
	public float timesToLoop;
	
	public bool autoStart;

	public bool shiftAll;
	public float timeToShift;
	public List<Rayo> laseres2;

	private int currentLaser;
	private float currentLoop;
	
	private bool hasStarted;

	private bool isRespawning;

	
	public override void EnteredTrigger()
	{
		if(!hasStarted)
		{
			hasStarted = true;
			
			currentLaser = 0;
			
			if(shiftAll)
			{
				StartCoroutine("MainUpdate2");
			}
			else
			{
				StartCoroutine("MainStart");
			}
		}
	}

	void Update()
	{
		// isRespawning records the start of a respawn, so the reset below runs once, when the
		// respawn ends.
		if (GameController.Instance.RandallIsRespawning && !isRespawning)
		{
			isRespawning = true;
		}
		
		if (isRespawning && !GameController.Instance.RandallIsRespawning)
		{
			isRespawning = false;
			hasStarted = false;
			ApagaRayo();
		}
	}

	void OnDisable()
	{
		ApagaRayo();
	}
	
	public override void ApagaRayo()
	{
		// Runs in both modes and indexes laseres by currentLaser, so laseres must hold at least
		// one laser.
		laseres[currentLaser].ApagaRayo();
		if(shiftAll)
		{
			for (int i=0; i<laseres.Count; i++)
			{
				laseres[i].ApagaRayo();
			}

			for (int i=0; i<laseres2.Count; i++)
			{
				laseres2[i].ApagaRayo();
			}
		}
		isRunning = false;
		StopCoroutine("MainUpdate");
		StopCoroutine("MainUpdate2");
	}
	
	
	public override void StartHazzard()
	{
		currentLaser = 0;
		currentLoop = 0;
		
		isRunning = true;
		
		StartCoroutine("MainUpdate");
	}
	
	IEnumerator MainStart()
	{
		yield return new WaitForSeconds(2.0f*Time.fixedDeltaTime);
		
		StartHazzard();
	}
	
	IEnumerator MainUpdate()
	{		
		float timeToWait = 0.0f;
		
		while(isRunning)
		{
			laseres[currentLaser].PrendeRayo();
			
			// minTime and maxTime are read at the same index as laseres, so each needs at least as
			// many entries.
			timeToWait = Random.Range(minTime[currentLaser], maxTime[currentLaser]);
			
			yield return new WaitForSeconds(timeToWait);
			
			laseres[currentLaser].ApagaRayo();
			
			currentLaser++;
			
			if(currentLaser>=laseres.Count)
			{
				currentLaser = 0;
		
				if(!autoLoop)
				{
					isRunning = false;
				}
				else
				{
					currentLoop++;
					
					// A timesToLoop of 0 loops forever. With timesToLoop 2, currentLoop reaches 1
					// after the first pass and 2 after the second, which stops the loop.
					if(currentLoop>=timesToLoop && timesToLoop != 0)
					{
						isRunning = false;
					}
				}
			}
			
			if(useTimeToWaitTillNext)
			{
				// Waits the same random time the laser was lit. This also happens after the last
				// laser of a stopping pass, before the loop exits.
				yield return new WaitForSeconds(timeToWait);
			}
		}
	}
	
	IEnumerator MainUpdate2()
	{	
		// Sets isRunning itself, because this mode does not go through StartHazzard.
		isRunning=true;

        while (isRunning) {
            for (int i=0; i<laseres.Count; i++)
            {
                laseres[i].PrendeRayo();
            }

            for (int i=0; i<laseres2.Count; i++)
            {
                laseres2[i].ApagaRayo();
            }

            yield return new WaitForSeconds(timeToShift);

            for (int i=0; i<laseres.Count; i++)
            {
                laseres[i].ApagaRayo();
            }

            for (int i=0; i<laseres2.Count; i++)
            {
                laseres2[i].PrendeRayo();
            }
            yield return new WaitForSeconds(timeToShift);
        }
	}
}
