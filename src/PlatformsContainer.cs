/*
 * Keeps a list of the direct children that carry a PlatformSystem. RepopulatePlatformSystemsList
 * clears the list and rebuilds it, so grandchildren are never included.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformsContainer : MonoBehaviour {

	
	public List<GameObject>PlatformSystemsList = new List<GameObject>();

	private static void InstantatePlatformPrefab()
	{
		GameObject mainActorObject = new GameObject("Platforms Container");		
		mainActorObject.AddComponent<PlatformsContainer>();
		
	}
	public void RepopulatePlatformSystemsList(){

		PlatformSystemsList.Clear ();

		foreach(Transform p in transform){

			if(p.GetComponent< PlatformSystem>()){
				PlatformSystemsList.Add(p.gameObject);
				
			}


		}

	}
}
