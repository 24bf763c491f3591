/*
 * After SecondsToClearEffects, counted in physics steps, destroys every child of this spawn point.
 * Calls made while a clear is pending are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnPointObject : MonoBehaviour {
	public int PlatformID;
	public bool allowWardenSpawn = false;
	public float SecondsToClearEffects = 2.5f;
	private bool clearingEffects = false;
	public void ClearEffects(){
		if(clearingEffects)
			return;
		
		clearingEffects = true;	
		
		StartCoroutine("clear");
	}
	
	IEnumerator clear(){
		float _seconds = 0;
		while(_seconds < SecondsToClearEffects){
			yield return new UnityEngine.WaitForFixedUpdate();
			_seconds += UnityEngine.Time.fixedDeltaTime;
		}
		
    	// Destroy takes effect at the end of the frame, so the child list does not shrink while
    	// this loop walks it.
    	foreach (Transform hijo in this.transform) {
    		UnityEngine.Object.Destroy(hijo.gameObject);
    	}
		
		clearingEffects = false;
	}
}
