/*
 * When the collider named "RandallCC" enters this trigger, each listed entry whose OnEnter flag is
 * set tells its Station which connection to take next, by connection name, through
 * Station.SetNextPoint.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlatformPathTriggerObject{

	
	public Station station;
	public string NextConnectionName;
	/// <summary>
	/// Defaults to true, so a new entry fires on entry unless this is cleared.
	/// </summary>
	public bool OnEnter = true;
	public PlatformPathTriggerObject(Station _station){
		station = _station; 
	}
	
	
}


public class PlatformPathTrigger : MonoBehaviour {




	public List<PlatformPathTriggerObject> TriggerList = new List<PlatformPathTriggerObject>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider col){
				
		if(col.name == "RandallCC"){
			foreach(PlatformPathTriggerObject p in TriggerList){
				if(p.OnEnter){
					p.station.SetNextPoint(p.NextConnectionName);
				}
				
			}
			
		}
	}
}
