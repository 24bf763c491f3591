/*
 * Tracks whether this trigger is touching a collider named Piso and exposes the result through
 * CanRecordPosition. Entering sets it, exiting clears it, and disabling the component clears it
 * too.
 */
using UnityEngine;
public class CheckFloorForRespawn : MonoBehaviour {
	public bool _canRecordPosition=false;
	public bool CanRecordPosition{
		get{
			return _canRecordPosition;
		}set{
			_canRecordPosition=value;
		}
	}
	void OnDisable(){
		_canRecordPosition = false;
	}
	void OnTrigger (Collider col)
	{
		if(col.name=="Piso"){
			_canRecordPosition =true;
		}else{
			_canRecordPosition =false;
		}
	}
	
	
	void OnTriggerEnter(Collider col){
		if(col.name=="Piso"){
			_canRecordPosition =true;
		}
	}
	
	void OnTriggerExit(Collider col){
		if(col.name=="Piso"){
			_canRecordPosition =false;
		}		
	}
}
