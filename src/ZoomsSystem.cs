/*
 * Holds a list of zoom objects, matching foldout flags and a count for editing. It draws the
 * "zooms.png" gizmo icon at its position in the Scene view.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoomsSystem : MonoBehaviour {

	private static void InstantatePlatformPrefab()
	{
		GameObject mainActorObject = new GameObject("Zooms System");		
		mainActorObject.AddComponent<ZoomsSystem>();
		
	}

	public List<GameObject>ZoomsList = new List<GameObject>();

	public List<bool>myFoldouts = new List<bool>();
	
	
	public int ZoomsCount;
	
	void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position,"zooms.png",true);
	}

	public void DisplayStationLabels(){
		
		
		
		foreach(GameObject _zooms in ZoomsList){
			
			
		}
		
		
		
	}

}
