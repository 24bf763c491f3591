/*
 * Starts itself from Start and runs numberOfLoops rounds. After a random wait, saws slide in on
 * both sides with one gap on one side. The room then rotates to 90 or 270 degrees, holds, the saws
 * slide out, and the room rotates back to 0 or 360. selectedDirection, set in PrepareSaws, picks
 * the gap side, the end angles and the sign of both rotation speeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRoomSawRoom : MonoBehaviour
{
	public int numberOfLoops;
	public List<EnterExitScreen> leftSaws;
	public List<EnterExitScreen> rightSaws;
	public AutoRotate autoRotate;

	public float minTimeBetweenTurns = 15;
	public float maxTimeBetweenTurns = 20;
	public float timeToWaitBeforeTurn = 5;
	public float timeToStay = 5;

	public float enterRotationSpeed = 10;
	public float exitRotationSpeed = 10;

	private int currentLoop;
	int selectedDirection;

	// Use this for initialization
	void Start()
	{
		StartRoom();
	}

	public void StartRoom()
	{
		StartCoroutine(MainUpdate());
	}

	IEnumerator MainUpdate()
	{
		currentLoop = 0;
		while (currentLoop < numberOfLoops)
		{
			float timeToWait = Random.Range(minTimeBetweenTurns, maxTimeBetweenTurns);
			yield return new WaitForSeconds(timeToWait);
			PrepareSaws();
			// Polls every two physics steps until no saw in either list is still moving in.
			while (SawsAreEntering())
			{
				yield return new WaitForSeconds(2f*Time.fixedDeltaTime);
			}

			yield return new WaitForSeconds(timeToWaitBeforeTurn);
			
			if (selectedDirection == 1)
			{
				autoRotate.endAnglePositions[0] = 90;
			}
			else
			{
				autoRotate.endAnglePositions[0] = 270;
			}

			// Example: direction -1 targets 270 at -enterRotationSpeed, then returns to 360 at
			// +exitRotationSpeed.
			autoRotate.rotationSpeed = selectedDirection * enterRotationSpeed;
			autoRotate.Rotate();
			while (autoRotate.isRunning)
			{
				yield return new WaitForSeconds(2f*Time.fixedDeltaTime);
			}

			yield return new WaitForSeconds(timeToStay);

			ExitSaws();
			while (SawsAreExiting())
			{
				yield return new WaitForSeconds(2f*Time.fixedDeltaTime);
			}

			yield return new WaitForSeconds(1);

			if (selectedDirection == 1)
			{
				autoRotate.endAnglePositions[0] = 0;
			}
			else
			{
				autoRotate.endAnglePositions[0] = 360;
			}
			autoRotate.rotationSpeed = -1f * selectedDirection * exitRotationSpeed;
			// The return rotation is not awaited; the next round's random wait starts right away.
			autoRotate.Rotate();

			currentLoop++;
		}
	}

	void PrepareSaws()
	{
		float r = Random.Range(0.0f, 1.0f);
		// Int arguments give 0, 1 or 2, so one of the first three saws on the chosen side stays
		// out.
		float removeSaw = Random.Range(0, 3);
		if (r >= 0.5f)
		{
			selectedDirection = 1;
			// Both lists are indexed with the count of one side, so they need equal lengths.
			for (int i = 0; i < leftSaws.Count; i++)
			{
				if (i != removeSaw)
				{
					leftSaws[i].StartMovement();
				}
				rightSaws[i].StartMovement();
			}
		}
		else
		{
			selectedDirection = -1;
			for (int i = 0; i < rightSaws.Count; i++)
			{
				if (i != removeSaw)
				{
					rightSaws[i].StartMovement();
				}
				leftSaws[i].StartMovement();
			}
		}
	}

	void ExitSaws()
	{
		for (int i = 0; i < leftSaws.Count; i++)
		{
			leftSaws[i].StartMovementInReverse();
			rightSaws[i].StartMovementInReverse();
		}
	}

	bool SawsAreEntering()
	{
		for (int i = 0; i < rightSaws.Count; i++)
		{
			if (rightSaws[i].isRunning || leftSaws[i].isRunning)
			{
				return true;
			}
		}
		return false;
	}

	bool SawsAreExiting()
	{
		for (int i = 0; i < rightSaws.Count; i++)
		{
			if (rightSaws[i].isRunningInReverse || leftSaws[i].isRunningInReverse)
			{
				return true;
			}
		}
		return false;
	}
}
