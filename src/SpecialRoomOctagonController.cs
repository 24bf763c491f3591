/*
 * Runs an octagon room where each spin brings one more laser on screen, rotates the room and fires
 * every laser brought in so far. MainUpdate moves laser currentSpin in for each of seven spins,
 * starts StopWorking and polls lasersActive. StopWorking rotates for rotationTime, increments
 * currentSpin, warns, fires and then switches off lasers 0..currentSpin-1. startCalled, isIn and
 * hasStarted decide whether StartHazzard starts the room or only resets it and lights the lasers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRoomOctagonController : Hazzard
{
	public float timeBetweenRotations = 10;
	public float rotationTime = 5;
	public float laserPrepTime = 5;
	public float laserTime = 5;
	public List<Rayo> lasers;
	public AutoRotate autoRotate;

	public List<float> firstPossiblePositions = new List<float> { 0f, 45f, -45f };
	public List<float> secondPossiblePositions = new List<float> { 90, -90, 45, -45, 135, -135, 180 };

	int currentSpin;
	bool isIn;

	bool startCalled;
	bool hasStarted;
	public bool EncendidoEnStart;

	bool encendido;
	public bool Encendido { get { return encendido; } }

	bool isRespawning = false;

	bool lasersActive = false;
	// Use this for initialization
	void Start()
	{
		// Without EncendidoEnStart the lasers are simply lit and no spin sequence runs.
		if (EncendidoEnStart)
		{
			StartRoom();
		}
		else
		{
			for (int i = 0; i < lasers.Count; i++)
			{
				lasers[i].PrendeRayo();
			}
		}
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
			// StopAllCoroutines also ends a running StopWorking, which ResetRoom's
			// StopCoroutine("MainUpdate") does not. Start then sets the room up again.
			autoRotate.Restart();
			ResetRoom();
			StopAllCoroutines();
			hasStarted = false;
			Start();

			isRespawning = false;
		}
	}

	public override void EnteredTrigger()
	{
		// isIn marks that the player is inside, so StartHazzard runs the full sequence rather than
		// the reset path.
		isIn = true;
		if (!startCalled)
		{
			StartHazzard();
		}
	}

	public override void StartHazzard()
	{
		if (hasStarted)
		{
			return;
		}
		startCalled = true;
		if (isIn)
		{
			isIn = false;
			StartRoom();
		}
		else
		{
			ResetRoom();
			for (int i = 0; i < lasers.Count; i++)
			{
				lasers[i].PrendeRayo();
			}
		}
	}

	public override void PrepareHazzard()
	{
		ResetRoom();
	}

	public void StartRoom()
	{
		hasStarted = true;
		encendido = true;

		currentSpin = 0;
		StartCoroutine("MainUpdate");
	}

	public void StopRoom()
	{
		startCalled = false;
		isIn = false;
		encendido = false;

		currentSpin = 0;
		StopCoroutine("MainUpdate");
		StopLasers();
		autoRotate.Stop();
	}

	public void ResetRoom()
	{
		hasStarted = false;
		startCalled = false;
		isIn = false;
		encendido = false;

		currentSpin = 0;
		StopCoroutine("MainUpdate");

		for (int i = 0; i < lasers.Count; i++)
		{
			lasers[i].ApagaRayo();
			lasers[i].GetComponent<EnterExitScreen>().RestartMovement();
		}
	}

	IEnumerator MainUpdate()
	{
		while (currentSpin < 7)
		{
			if (currentSpin == 0)
			{
				// Spin 0 draws targets from firstPossiblePositions. Spin 1 swaps in
				// secondPossiblePositions, which spins 2..6 keep.
				autoRotate.endAnglePositions = new List<float>();
				foreach (var possiblePosition in firstPossiblePositions)
				{
					autoRotate.endAnglePositions.Add(possiblePosition);
				}
			}
			else if (currentSpin == 1)
			{
				autoRotate.endAnglePositions = new List<float>();
				foreach (var possiblePosition in secondPossiblePositions)
				{
					autoRotate.endAnglePositions.Add(possiblePosition);
				}
			}
			if (currentSpin != 0)
			{
				yield return new WaitForSeconds(timeBetweenRotations);	
			}
			ActivateLaser();
			// lasers[currentSpin] is read for spins 0..6, so at least seven lasers are needed.
			while (lasers[currentSpin].GetComponent<EnterExitScreen>().isRunning)
			{
				yield return new WaitForSeconds(2f * Time.fixedDeltaTime);
			}

			yield return new WaitForSeconds(1);

			// Example: spin 0 brings laser 0 in, then StopWorking raises currentSpin to 1 and
			// fires laser 0 alone. Spin 1 brings laser 1 in and fires lasers 0 and 1.
			StartCoroutine("StopWorking");
			while (lasersActive)
			{
				yield return new WaitForSeconds(2f * Time.fixedDeltaTime);
			}
		}
	}

	public IEnumerator StopWorking()
	{
		lasersActive = true;
		autoRotate.Rotate();
		yield return new WaitForSeconds(rotationTime);
		autoRotate.Stop();
		currentSpin++;
		PrepareLasers();
		yield return new WaitForSeconds(laserPrepTime);
		ActivateLasers();
		yield return new WaitForSeconds(laserTime);
		StopLasers();
		lasersActive = false;
	}

	void ActivateLaser()
	{
		lasers[currentSpin].GetComponent<EnterExitScreen>().StartMovement();
	}

	void ActivateLasers()
	{
		for (int i = 0; i < currentSpin; i++)
		{
			lasers[i].PrendeRayo();
		}
	}

	void PrepareLasers()
	{
		for (int i = 0; i < currentSpin; i++)
		{
			lasers[i].PreparaRayo();
		}
	}

	void StopLasers()
	{
		// Only lasers below currentSpin are switched off, matching those PrepareLasers and
		// ActivateLasers turned on.
		for (int i = 0; i < currentSpin; i++)
		{
			lasers[i].ApagaRayo();
		}
		encendido = false;
	}

}
