/*
 * Alternates two laser groups for numberOfLoops turns, starting itself from Start. Each turn fires
 * one group for laserTime, then switches it off and warns the other group with PreparaRayo for
 * warningTime. For example, with numberOfLoops 2: upper fires, down is warned, down fires, then
 * both go off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRoomFireballRoom : MonoBehaviour
{
	public Rayo downLasers;
	public Rayo upperLasers;
	public float warningTime;
	public float laserTime;
	public int numberOfLoops;

	private int currentLoop;

	private bool isDown;

	// Use this for initialization
	void Start()
	{
		StartRoom();
	}

	public void StartRoom()
	{
		currentLoop = 0;
		isDown = true;
		StartCoroutine(MainUpdate());
	}

	IEnumerator MainUpdate()
	{
		yield return new WaitForSeconds(2f*Time.fixedDeltaTime);

		while (currentLoop < numberOfLoops)
		{
			if (isDown)
			{
				upperLasers.PrendeRayo();
			}
			else
			{
				downLasers.PrendeRayo();
			}

			currentLoop++;

			yield return new WaitForSeconds(laserTime);

			// After the last turn both groups are switched off and the coroutine ends without a
			// warning phase.
			if (currentLoop >= numberOfLoops)
			{
				downLasers.ApagaRayo();
				upperLasers.ApagaRayo();
				break;
			}

			if (isDown)
			{
				downLasers.PreparaRayo();
				upperLasers.ApagaRayo();
			}
			else
			{
				upperLasers.PreparaRayo();
				downLasers.ApagaRayo();
			}

			isDown = !isDown;

			yield return new WaitForSeconds(warningTime);
		}
	}
}
