/*
 * Runs a timed hazard where acid drops fall and floor platforms vanish one at a time. Entering the
 * trigger starts the MainUpdate coroutine once. It starts every acid drop, then plays four rounds
 * with totalPlatforms 6, 7, 8 and 9. In each round PreparePlatforms keeps a contiguous run of 10 -
 * totalPlatforms indices safe and lists the rest as selectable; those are then hidden at random,
 * one per timeBetweenHides, and ReturnPlatforms brings them back. Update calls StopRoom when a
 * respawn finishes; StopRoom only halts the coroutine and clears hasStarted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRoomFallingAcid : Hazzard
{
	public List<HidePlatform> platforms;
	public List<AcidDrop> acidDrops;

	public float timeBetweenHides = 20;
	public float timeForAllHides = 10;

	public List<int> selectablePlatforms;
	public List<int> selectedPlatforms;

	int currentPlatforms;
	int totalPlatforms;

	bool hasStarted = false;

	bool isRespawning = false;

	// Use this for initialization
	void Start()
	{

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
		StartRoom();
	}

	public void StartRoom()
	{
		if (!hasStarted)
		{
			hasStarted = true;
			currentPlatforms = 0;
			totalPlatforms = 6;
			StartCoroutine("MainUpdate");
		}
	}

	public void StopRoom()
	{
		hasStarted = false;
		StopCoroutine("MainUpdate");
	}

	IEnumerator MainUpdate()
	{
		for (int i = 0; i < acidDrops.Count; i++)
		{
			acidDrops[i].StartDrop();
		}

		// totalPlatforms grows by one after each round, so the rounds run for 6 through 9 and the
		// loop exits at 10.
		while (totalPlatforms <= 9)
		{
			PreparePlatforms();
			yield return new WaitForSeconds(timeForAllHides);

			// Exactly totalPlatforms indices are selectable, so this loop empties
			// selectablePlatforms without ever drawing from an empty list.
			while (currentPlatforms < totalPlatforms)
			{
				yield return new WaitForSeconds(timeBetweenHides);
				int selectedPlatform = Random.Range(0, selectablePlatforms.Count);
				platforms[selectablePlatforms[selectedPlatform]].DeactivatePlatform();
				selectablePlatforms.RemoveAt(selectedPlatform);
				currentPlatforms++;
			}

			yield return new WaitForSeconds(timeForAllHides);
			
			totalPlatforms++;
			currentPlatforms = 0;
			ReturnPlatforms();
		}
		
		for (int i = 0; i < acidDrops.Count; i++)
		{
			acidDrops[i].StopAcidDrop();
		}
	}


	private void PreparePlatforms()
	{
		selectedPlatforms = new List<int>();

		// The int Random.Range excludes its maximum, so the seed index lies in 9 - totalPlatforms
		// .. totalPlatforms - 1. For 6 that is 3..5; with three one-step extensions, the run stays
		// within 0..8.
		selectedPlatforms.Add(Random.Range(9 - totalPlatforms, totalPlatforms));

		// The loop adds 10 - totalPlatforms - 1 neighbours, each on a random side, giving a
		// contiguous ascending run of 10 - totalPlatforms kept indices.
		for (int i = 0; i < 10-totalPlatforms-1; i++)
		{
			float r = Random.Range(0.0f, 1.0f);
			if (r > 0.5f)
			{
				selectedPlatforms.Add(selectedPlatforms[selectedPlatforms.Count - 1] + 1);
			}
			else
			{
				selectedPlatforms.Insert(0, selectedPlatforms[0] - 1);
			}
		}

		selectablePlatforms = new List<int>();

		// Merge walk over 0..9 that skips the kept indices. It relies on selectedPlatforms being
		// ascending, which the contiguous build guarantees.
		int j = 0;
		int k = 0;
		for (; j < 10; j++)
		{
			if (k < selectedPlatforms.Count)
			{
				if (j != selectedPlatforms[k])
				{
					selectablePlatforms.Add(j);
				}
				else
				{
					k++;
				}
			}
			else
			{
				selectablePlatforms.Add(j);
			}
		}
	}

	private void ReturnPlatforms()
	{
		// Same merge walk as in PreparePlatforms: it reactivates every index outside the kept run,
		// which are exactly the platforms hidden this round.
		int j = 0;
		int k = 0;
		for (; j < 10; j++)
		{
			if (k < selectedPlatforms.Count)
			{
				if (j != selectedPlatforms[k])
				{
					platforms[j].ActivatePlatform();
				}
				else
				{
					k++;
				}
			}
			else
			{
				platforms[j].ActivatePlatform();
			}
		}
	}
}
