/*
 * Runs six rounds of spike traps over four rooms, starting itself from Start. Each round waits,
 * picks distinct random rooms and warns them with PrepareSpikes. After timeRoomPreShows it raises
 * their spikes with SetSpikes, and after timeRoomRemainsActive it lowers them with ReturnSpikes.
 * All three steps read the shared roomsToActivate, so ActivateRooms must run first in each round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRoomKillingSpikes : MonoBehaviour
{
	public List<SpikeHazzard> room1Initial;
	public List<SpikeHazzard> room2Initial;
	public List<SpikeHazzard> room3Initial;
	public List<SpikeHazzard> room4Initial;

	public float timeBetweenRoomActivation;
	public float timeRoomRemainsActive;
	public float timeRoomPreShows;

	private int currentLoop;
	private List<int> roomsToActivate;

	// Use this for initialization
	void Start()
	{
		StartRoom();
	}

	public void StartRoom()
	{
		currentLoop = 0;
		StartCoroutine(MainUpdate());
	}

	IEnumerator MainUpdate()
	{
		while (currentLoop < 6)
		{
			yield return new WaitForSeconds(timeBetweenRoomActivation);
			ActivateRooms();
			
			yield return new WaitForSeconds(timeRoomPreShows);
			ActivateAllRooms();

			yield return new WaitForSeconds(timeRoomRemainsActive);
			HideAllRooms();
			currentLoop++;
		}
	}

	private void ActivateRooms()
	{		
		// Integer division gives rounds 0 and 1 one room, rounds 2 and 3 two, and rounds 4 and 5
		// three. The count never reaches past the four rooms, so the redraw loop below always
		// ends.
		int numberOfRooms = (currentLoop/2)+1;
		roomsToActivate = new List<int>();
		for (int i = 0; i < numberOfRooms; i++)
		{
			// The int Random.Range excludes 4, giving room indices 0..3; a room already chosen is
			// redrawn.
			int currentRoom = Random.Range(0, 4);
			while (roomsToActivate.Contains(currentRoom))
			{
				currentRoom = Random.Range(0, 4);
			}
			roomsToActivate.Add(currentRoom);
		}

		for (int i = 0; i < roomsToActivate.Count; i++)
		{
			// Room index 0..3 maps to room1Initial..room4Initial.
			switch (roomsToActivate[i])
			{
				case 0:
					for (int j = 0; j < room1Initial.Count; j++)
					{
						room1Initial[j].PrepareSpikes();
					}
					break;
				case 1:
					for (int j = 0; j < room2Initial.Count; j++)
					{
						room2Initial[j].PrepareSpikes();
					}
					break;
				case 2:
					for (int j = 0; j < room3Initial.Count; j++)
					{
						room3Initial[j].PrepareSpikes();
					}
					break;
				case 3:
					for (int j = 0; j < room4Initial.Count; j++)
					{
						room4Initial[j].PrepareSpikes();
					}
					break;
			}
		}
	}

	private void ActivateAllRooms()
	{
		// Only the rooms chosen in the current round are raised, not all four.
		for (int i = 0; i < roomsToActivate.Count; i++)
		{
			switch (roomsToActivate[i])
			{
				case 0:
					for (int j = 0; j < room1Initial.Count; j++)
					{
						room1Initial[j].SetSpikes();
					}
					break;
				case 1:
					for (int j = 0; j < room2Initial.Count; j++)
					{
						room2Initial[j].SetSpikes();
					}
					break;
				case 2:
					for (int j = 0; j < room3Initial.Count; j++)
					{
						room3Initial[j].SetSpikes();
					}
					break;
				case 3:
					for (int j = 0; j < room4Initial.Count; j++)
					{
						room4Initial[j].SetSpikes();
					}
					break;
			}
		}
	}

	private void HideAllRooms()
	{
		// Lowers the same rooms that were raised, since roomsToActivate is still unchanged.
		for (int i = 0; i < roomsToActivate.Count; i++)
		{
			switch (roomsToActivate[i])
			{
				case 0:
					for (int j = 0; j < room1Initial.Count; j++)
					{
						room1Initial[j].ReturnSpikes();
					}
					break;
				case 1:
					for (int j = 0; j < room2Initial.Count; j++)
					{
						room2Initial[j].ReturnSpikes();
					}
					break;
				case 2:
					for (int j = 0; j < room3Initial.Count; j++)
					{
						room3Initial[j].ReturnSpikes();
					}
					break;
				case 3:
					for (int j = 0; j < room4Initial.Count; j++)
					{
						room4Initial[j].ReturnSpikes();
					}
					break;
			}
		}
	}

}
