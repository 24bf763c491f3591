/*
 * Rotates platforms when the collider named "RandallCC" enters or leaves this trigger. Entering
 * runs every entry in RotationsEnterList and leaving runs RotationsExitList, each calling
 * RotatingPlatform.Rotate with its amount, duration and ease.
 */
using UnityEngine;
using System.Collections.Generic;



[System.Serializable]
public class PlatformRotation{
	
	public RotatingPlatform Platform;
	public MovementPlatformEaseOptionsEnum easeType;
	public float GrandsToAdd = 90;
	public float RotatingTime = 1.0f;
}


public class PlatformRotationTrigger : MonoBehaviour {




	public List<PlatformRotation> RotationsEnterList ;
	public List<PlatformRotation> RotationsExitList ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider col){

		print (col.name);

		if(col.name == "RandallCC"){
			foreach(PlatformRotation p in RotationsEnterList){
				print ("trigger");
				p.Platform.Rotate(p.GrandsToAdd,p.RotatingTime,p.easeType);
				
			}
			
		}
	}
	/// <summary>
	/// The exit list is separate from the enter list, so a platform listed in both turns on entry
	/// and again on exit.
	/// </summary>
	void OnTriggerExit(Collider col){
		if(col.name == "RandallCC"){
			foreach(PlatformRotation p in RotationsExitList){
				print ("trigger");
				p.Platform.Rotate(p.GrandsToAdd,p.RotatingTime,p.easeType);
				
			}
			
		}
	}
}
