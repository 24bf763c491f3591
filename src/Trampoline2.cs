/*
 * Squashes this object's Y scale while a collider named Area touches its trigger, and moves the
 * optional pistonGrafico's local Y along with it. Entry launches the character at once with the
 * current velMaxJump and timeMaxJump. While Area stays inside, OnTriggerStay relaunches with the
 * full _velMaxJump and _timeMaxJump, gated by brincandoTrampolin. When Bajar's tween ends with
 * Area still inside, it loads the full values for the next entry launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Trampoline2 : MonoBehaviour {
	float scaleYOriginal; 
	public float velMaxJump;
	public float timeMaxJump;
	bool puedeBrincar=false;
	public Transform pistonGrafico;
	randallCharacterController randallCC;
	bool brincandoTrampolin = false;
	float bounceHeight=10f;
	
	public float _velMaxJump=90f;
	public float _timeMaxJump=.4f;
	
	public float _velMaxJumpFail=10f;
	public float _timeMaxJumpFail=0.3f;
	public float esperaFail=0.05f;
	public float tiempoBajada=0.12f;
	
	
	
	public float linearTween(float t, float b, float c, float d) {
		return c*t/d + b;
	}
	
	
	void Start () {
		scaleYOriginal=transform.localScale.y;
		randallCC = GameObject.FindGameObjectWithTag ("RandallCC").GetComponent<randallCharacterController> ();
	}                               
	void Update () {}
	
	void FixedUpdate() {
	}
	void OnTriggerStay(Collider other){
		// SaltandoTimeOff clears brincandoTrampolin 0.025 seconds after it is set here, so the
		// relaunch repeats at most about once per 0.025 seconds while Area stays in the trigger.
		if (other.transform.name == "Area" && brincandoTrampolin==false) {

			brincandoTrampolin=true;
			velMaxJump=Mathf.Clamp(_velMaxJump*(scaleYOriginal-transform.localScale.y),10f,_velMaxJump);
			timeMaxJump=Mathf.Clamp(_timeMaxJump*(scaleYOriginal-transform.localScale.y),0.1f,_timeMaxJump);
			velMaxJump=_velMaxJump;
			timeMaxJump=_timeMaxJump;
			randallCC.jumpEfective(true, timeMaxJump, velMaxJump);
			StartCoroutine(SaltandoTimeOff());
		}
	}
	
	IEnumerator SaltandoTimeOff(){
		yield return new WaitForSeconds (0.025f);
		brincandoTrampolin = false;
	}
	void OnTriggerEnter(Collider other){
		if (other.transform.name == "Area") {
			Debug.Log ("trampolinsote -------!!!!");
			puedeBrincar=true;
			StopCoroutine("Bajar");
			StopCoroutine("Subir");
			object[] parms = new object[2]{transform.localScale.y,.1f};
			// Launches before the squash starts, using whatever velMaxJump and timeMaxJump hold
			// now: the inspector values on first contact, or the values last written by
			// OnTriggerStay or Bajar.
			randallCC.jumpEfective(true, timeMaxJump, velMaxJump);
			StartCoroutine("Bajar",parms);
		}
	}
	void OnTriggerExit(Collider other){
		if (other.transform.name == "Area") {
			puedeBrincar=false;
			object[] parms = new object[2]{transform.localScale.y,scaleYOriginal};
			StopCoroutine("Bajar");
			StopCoroutine("Subir");
			StartCoroutine("Subir",parms);
		}
	}
	
	IEnumerator Bajar(object[] parms) {
		float timeStart=0;
		// tiempoBajada sets the length of the squash, while Subir keeps a fixed 0.12 seconds.
		float timeEnd=tiempoBajada;
		float valStart= (float)parms[0];
		float valEnd=(float)parms[1];
		float ease = 0;
		Vector3 _escala = transform.localScale;
		while(timeStart<timeEnd) {
			ease = linearTween(timeStart,valStart,valEnd-valStart,timeEnd);
			_escala.y=ease;
			// When pistonGrafico is set, its local Y takes the same number as the scale, for
			// example 0.55 halfway through a tween from 1 to 0.1.
			if(pistonGrafico!=null)
			{
				Vector3 nuevaPos=pistonGrafico.localPosition;
				nuevaPos.y=_escala.y;
				pistonGrafico.localPosition=nuevaPos;
			}
			transform.localScale = _escala;
			timeStart=timeStart+Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		if (puedeBrincar) {
			puedeBrincar=false;
			velMaxJump=_velMaxJump;
			timeMaxJump=_timeMaxJump;
		}
	}
	
	IEnumerator Subir(object[] parms) {
		float timeStart=0;
		float timeEnd=0.12f;
		float valStart= (float)parms[0];
		float valEnd=(float)parms[1];
		float ease = 0;
		Vector3 _escala = transform.localScale;
		while(timeStart<timeEnd) {
			ease = linearTween(timeStart,valStart,valEnd-valStart,timeEnd);
			_escala.y=ease;
			if(pistonGrafico!=null)
			{
				Vector3 nuevaPos=pistonGrafico.localPosition;
				nuevaPos.y=_escala.y;
				pistonGrafico.localPosition=nuevaPos;
			}
			transform.localScale = _escala;
			timeStart=timeStart+Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		_escala.y=valEnd;
		if(pistonGrafico!=null)
		{
			Vector3 nuevaPos=pistonGrafico.localPosition;
			nuevaPos.y=_escala.y;
			pistonGrafico.localPosition=nuevaPos;
		}
		transform.localScale = _escala;
	}
	
}
