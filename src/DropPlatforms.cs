/*
 * When detected, waits timeToStartDrop and then hides each listed HidePlatform in list order,
 * timeBetweenDrops apart. isRunning stays true after the last drop, so a second detection does
 * nothing until Stop clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DropPlatforms : Hazzard
{
	public List<HidePlatform> platformsToHide;
	public float timeToStartDrop;
	public float timeBetweenDrops;
	
	private bool isRunning;


	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	
	public override void Detected()
	{
		if(!isRunning)
		{
			isRunning = true;
			StartCoroutine("MainUpdate");
		}
	}
	
	/// <summary>
	/// Stop only halts the sequence; platforms already hidden stay hidden.
	/// </summary>
	public void Stop()
	{
		if(isRunning)
		{
			isRunning = false;
			StopCoroutine("MainUpdate");
		}
	}

	IEnumerator MainUpdate()
	{
		yield return new WaitForSeconds(timeToStartDrop);
		
		for(int i = 0; i < platformsToHide.Count; i++)
		{
			platformsToHide[i].DeactivatePlatform();
			yield return new WaitForSeconds(timeBetweenDrops);
		}
	}
}
