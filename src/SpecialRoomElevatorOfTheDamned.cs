/*
 * Elevator tied to an encounter. Each time it is enabled it snaps to the start height and polls
 * each physics step until the encounter turns hostile. It then sinks 15 units over fightTime
 * seconds with iTween. When the encounter is no longer active it stops that tween and rises 15
 * units in 5 seconds. Disabling stops both polling coroutines and any tween.
 */
using UnityEngine;
using System.Collections;

public class SpecialRoomElevatorOfTheDamned : MonoBehaviour
{
    public EncounterObject encounter;
    public Transform start;
    public Transform end;
    public const int ARRIBA = 1;
    public const int ABAJO = 0;

    private int direction;

    public float fightTime = 180.0f;

	// Use this for initialization
	void Start ()
	{
	
	}

    void OnEnable()
    {
        // Stopping tweens first keeps a leftover move from shifting the elevator after the snap.
        iTween.Stop(gameObject);
        ReturnToStartPos();
        StartCoroutine("StartScanningEncounter");

    }

    void OnDisable() 
	{
        StopAllCoroutines();
        iTween.Stop(gameObject);
    }

    public bool ScanEncounter()
    { 
		return encounter.IsEncounterActive();
	}

    public void ElevatorDown()
    {
        iTween.MoveBy(gameObject, new Vector3(0, -15, 0), fightTime);
	}
	
    public void ElevatorUp()
    {
        iTween.MoveBy(gameObject, new Vector3(0, 15, 0), 5);
	}

    public void ReturnToStartPos()
    {
        // Only y comes from start; x and z keep their current values.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, start.transform.position.y, gameObject.transform.position.z);
    }


    IEnumerator StartScanningEncounter()
    {
        while (true)
        {
            if (encounter.EncounterIsHostile)
            {
				break;
            }

            yield return new WaitForFixedUpdate();
        }

        ElevatorDown();

        // Started only after the downward move, so active-state polling begins once the encounter
        // is hostile.
        StartCoroutine("ScanningActiveEncounter");

    }

    IEnumerator ScanningActiveEncounter()
    {
        while (true)
        {
            if (!ScanEncounter())
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }
                
        // The rise is a fixed 15 units from wherever the descent stopped. Stopped 6 units down,
        // the elevator ends 9 above start until the next OnEnable resets it.
        iTween.Stop(gameObject);

        ElevatorUp();

    }
}
