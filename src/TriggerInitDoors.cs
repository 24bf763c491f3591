/*
 * On the first RandallCC entry while an encounter is current and the grandparent EncounterObject
 * reports itself active, closes every door of that encounter and calls ResetDoorTrigger(true). It
 * then latches, so later entries do nothing until ActivoTrigger is set to false.
 */
using UnityEngine;
using System.Collections;

public class TriggerInitDoors : MonoBehaviour {
	EncounterObject myEncounterObject;
	public bool nuevoFollowCam = false;
	public GameObject newTarget;
	private bool _activoTrigger =false;
	private bool trigerOn=false;
	private CameraSmoothFollow2D  camClass;
	public float delayParaActivar;
	public bool ActivoTrigger{
		set{_activoTrigger = value;}
	}
	// Use this for initialization
	void Start () {
		// Requires a scene object named Main Camera that has a CameraSmoothFollow2D component.
		camClass = GameObject.Find("Main Camera").GetComponent<CameraSmoothFollow2D>();
		// The EncounterObject must sit two levels up the hierarchy.
		myEncounterObject = this.transform.parent.parent.GetComponent<EncounterObject>();
	}
	
	void OnTriggerEnter(Collider col){
		
		if(EncounterController.Instance.currentEncounter == -1)
			return;
		
		if(col.transform.name=="RandallCC" && !_activoTrigger && myEncounterObject.IsEncounterActive()){
			
			for(int cont = 0; cont < myEncounterObject.EncounterDoorCollection.Count; cont++){
				myEncounterObject.EncounterDoorCollection[cont].CloseDoor();				
			}
			myEncounterObject.ResetDoorTrigger( true );
			_activoTrigger=true;
			
		}
	}
	
	private IEnumerator EnciendeTriger() {
		yield return new WaitForSeconds(delayParaActivar);
		trigerOn=true;
	}
	
	private void BloqueCamara() {
		CameraEvents.Instance.BloqueoCamara();
		this.gameObject.SetActive(false);
	}
}
