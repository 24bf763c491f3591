/*
 * Registers itself as the static Instance on Awake, so the last RoomsSystem to wake is the one
 * reachable, and it looks up rooms by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomsSystem : MonoBehaviour {


	public static RoomsSystem Instance;

	private static void InstantateRoomConteiner()
	{
		GameObject mainActorObject = new GameObject("Rooms Conteiner");		
		mainActorObject.AddComponent<RoomsSystem>();
		
	}
	
	public GameObject[]RoomsArray;
	
	public List<GameObject>RoomsList = new List<GameObject>();
	public List<string>RoomsListName = new List<string>();
	
	void Awake(){
		Instance = this;
	}
	
	/// <summary>
	/// Scans RoomsList in order and returns the first Room whose ID matches, or null when none
	/// does. Every list entry must carry a Room component.
	/// </summary>
	public Room GetRoom(int id){
		
		Room roomTemp = null;
		
		for(int i = 0; i < RoomsList.Count; i++){
			
			if(RoomsList[i].GetComponent<Room>().ID == id){
				
				roomTemp = RoomsList[i].GetComponent<Room>();
				break;
			}
		}
		return roomTemp;
	}
}
