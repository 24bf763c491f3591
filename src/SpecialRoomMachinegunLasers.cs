/*
 * Plays seven rounds in which the rotator turns to the next end angle and the laser machinegun
 * then fires until it stops. It polls both every physics step. Each round adds one to the gun's
 * timesToLoop. When a respawn finishes, StopRoom restarts the rotator and switches the laser off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRoomMachinegunLasers : Hazzard
{
	public AutoRotate autoRotate;
	public LaserShift laserMachinegun;
	public List<float> endAngles = new List<float> { 90, 180, 270, 360 };

	int currentEndAngle;
	int currentFight;

	bool isRespawning = false;
	bool hasStarted;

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

	void StartRoom()
	{
		if (!hasStarted)
		{
			hasStarted = true;
			currentFight = 0;
			StartCoroutine("MainUpdate");
		}
	}

	void StopRoom()
	{
		hasStarted = false;
		StopCoroutine("MainUpdate");
		autoRotate.Restart();
		laserMachinegun.ApagaRayo();
	}

	IEnumerator MainUpdate()
	{
		while (currentFight < 7)
		{
			// Only the first end angle is set, taken from endAngles in turn.
			autoRotate.endAnglePositions[0] = endAngles[currentEndAngle];
			autoRotate.Rotate();
			while (autoRotate.isRunning)
			{
				yield return new WaitForSeconds(Time.fixedDeltaTime);
			}
			laserMachinegun.StartHazzard();
			while (laserMachinegun.isRunning)
			{
				yield return new WaitForSeconds(Time.fixedDeltaTime);
			}

			currentFight++;
			currentEndAngle++;
			// currentEndAngle cycles through 0..3, so endAngles needs at least four entries; by
			// default that is 90, 180, 270, 360, then 90 again.
			if (currentEndAngle >= 4)
			{
				currentEndAngle = 0;
			}
			laserMachinegun.timesToLoop++;
		}
	}
}
