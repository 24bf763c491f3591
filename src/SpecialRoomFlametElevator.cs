/*
 * Runs flamethrower sweeps while two movers carry the lower and upper floors between waypoint
 * pairs. Each MainUpdate iteration fires up/down flamethrower pairs one at a time. It then moves
 * the lower floor one waypoint and lights the pairs back from the last, toggling lastFlamethrower.
 * After putting them out, it sweeps the upper flames and moves the upper floor one waypoint.
 * StopRoom puts out all flames, points both movers back at their first two waypoints and restarts
 * them. Update calls it when a respawn finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRoomFlametElevator : Hazzard
{
	public List<Lanzallamas> flamethrowerUp;
	public Lanzallamas lastFlamethrowerUp;
	public List<Lanzallamas> flamethrowerDown;
	public Lanzallamas lastFlamethrower;

	public List<Transform> pointsUp;
	public List<Transform> pointsDown;

	public EnterExitScreen movementUp;
	public EnterExitScreen movementDown;

	public float timeBetweenFire;
	public float deadTime;
	public float timeBetweenFireOnChange;

	bool isRespawning;
	bool hasStarted;

	// Use this for initialization
	void Start()
	{
		hasStarted = false;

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
			StartCoroutine("MainUpdate");
		}
	}

	public void StopRoom()
	{
		StopCoroutine("MainUpdate");

		// flamethrowerDown is indexed with flamethrowerUp's count, so it needs at least as many
		// entries.
		for (int i = 0; i < flamethrowerUp.Count; i++)
		{
			flamethrowerUp[i].StopFlame();
			flamethrowerDown[i].StopFlame();
		}

		lastFlamethrower.StopFlame();
		lastFlamethrowerUp.StopFlame();

		// Resets the movers to their first waypoint pair before restarting, so the next run begins
		// at the bottom.
		movementDown.positionsToCover[0] = pointsDown[0];
		movementDown.positionsToCover[1] = pointsDown[1];

		movementDown.StopMovement();
		movementDown.RestartMovement();

		movementUp.positionsToCover[0] = pointsUp[0];
		movementUp.positionsToCover[1] = pointsUp[1];

		movementUp.StopMovement();
		movementUp.RestartMovement();


		hasStarted = false;
	}

	IEnumerator MainUpdate()
	{
		int currentIteration = 0;

		// Iteration i moves between waypoints i and i+1, hence Count - 1 iterations; pointsDown
		// needs at least as many points as pointsUp.
		while (currentIteration < pointsUp.Count-1)
		{
			yield return new WaitForSeconds(2f*Time.fixedDeltaTime);
			for (int i = 0; i < flamethrowerUp.Count; i++)
			{
				flamethrowerUp[i].StartFlame();
				flamethrowerDown[i].StartFlame();
				yield return new WaitForSeconds(timeBetweenFire);
				flamethrowerUp[i].StopFlame();
				flamethrowerDown[i].StopFlame();
				yield return new WaitForSeconds(deadTime);
			}

			bool startLastFlame = true;
			MoveLowerFloor(currentIteration);

			for (int i = flamethrowerUp.Count-1; i >= 0; i--)
			{
				flamethrowerUp[i].StartFlame();
				flamethrowerDown[i].StartFlame();
				if (startLastFlame)
				{
					lastFlamethrower.StartFlame();
				}
				else
				{
					lastFlamethrower.StopFlame();
				}
				startLastFlame = !startLastFlame;
				yield return new WaitForSeconds(timeBetweenFireOnChange);
			}

			yield return new WaitForSeconds(deadTime);
			
			for (int i = flamethrowerUp.Count-1; i >= 0; i--)
			{
				flamethrowerUp[i].StopFlame();
				flamethrowerDown[i].StopFlame();
			}

			lastFlamethrower.StopFlame();

			// Lights the upper flames from the last pair to the first, 0.2 seconds apart, before
			// lastFlamethrowerUp joins for one second.
			for (int i = flamethrowerUp.Count-1; i >= 0; i--)
			{
				flamethrowerUp[i].StartFlame();
				yield return new WaitForSeconds(0.2f);
			}

			lastFlamethrowerUp.StartFlame();
			yield return new WaitForSeconds(1f);

			for (int i = flamethrowerUp.Count-1; i >= 0; i--)
			{
				flamethrowerUp[i].StopFlame();
			}
			lastFlamethrowerUp.StopFlame();
			lastFlamethrower.StopFlame();
			MoveUpperFloor(currentIteration);
			currentIteration++;
		}
	}

	private void MoveLowerFloor(int currentIteration)
	{
		movementDown.positionsToCover[0] = pointsDown[currentIteration].transform;
		movementDown.positionsToCover[1] = pointsDown[currentIteration + 1];
		movementDown.StartMovement();
	}

	private void MoveUpperFloor(int currentIteration)
	{
		movementUp.positionsToCover[0] = pointsUp[currentIteration];
		movementUp.positionsToCover[1] = pointsUp[currentIteration + 1];
		movementUp.StartMovement();
	}
}
