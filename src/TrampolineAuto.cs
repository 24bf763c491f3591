/*
 * Squashes this object's Y scale when a collider named Area enters its trigger, moves the optional
 * pistonGrafico with it, and springs back on exit. The character that Start finds by tag is
 * launched only from the end of Bajar, with the full _velMaxJump and _timeMaxJump. That happens if
 * Area is still inside once the tiempoBajada tween finishes. puedeBrincar is set on entry and
 * cleared on exit or after that launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrampolineAuto : MonoBehaviour {
	float scaleYOriginal; 
	public float velMaxJump;
	public float timeMaxJump;
	bool puedeBrincar=false;
	public Transform pistonGrafico;
	randallCharacterController randallCC;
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
		// Keeps velMaxJump and timeMaxJump in step with the squash depth while contact lasts, but
		// Bajar replaces them with the full values right before launching.
		if (other.transform.name == "Area" && puedeBrincar == true) {
			velMaxJump=Mathf.Clamp(_velMaxJump*(scaleYOriginal-transform.localScale.y),10f,_velMaxJump);
			timeMaxJump=Mathf.Clamp(_timeMaxJump*(scaleYOriginal-transform.localScale.y),0.1f,_timeMaxJump);
		}
	}
	void OnTriggerEnter(Collider other){
		if (other.transform.name == "Area") {
			Debug.Log ("trampolinsote -------!!!!");
			puedeBrincar=true;
			StopCoroutine("Bajar");
			StopCoroutine("Subir");
			object[] parms = new object[2]{transform.localScale.y,.1f};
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
		float timeEnd=tiempoBajada;
		float valStart= (float)parms[0];
		float valEnd=(float)parms[1];
		float ease = 0;
		Vector3 _escala = transform.localScale;

		// cancelAnyGolpe runs whenever the character's keys list is non-empty, once as the squash
		// starts and again just before the launch, because the list can change during the tween's
		// fixed steps.
		if(randallCC.keys.Count>0) {
			randallCC.cancelAnyGolpe();
		}

		while(timeStart<timeEnd) {
			ease = linearTween(timeStart,valStart,valEnd-valStart,timeEnd);
			_escala.y=ease;
			if(pistonGrafico!=null)
			{
				Vector3 nuevaPos=pistonGrafico.localPosition;
				nuevaPos.y=_escala.y;
				pistonGrafico.localPosition=nuevaPos;
			}

			Debug.Log("wait salto "+randallCC.isGrounded );
			transform.localScale = _escala;
			timeStart=timeStart+Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		// Clearing puedeBrincar before launching stops OnTriggerStay from overwriting the full
		// values loaded here.
		if (puedeBrincar) {
			puedeBrincar=false;
			velMaxJump=_velMaxJump;
			timeMaxJump=_timeMaxJump;


			if(randallCC.keys.Count>0) {
				randallCC.cancelAnyGolpe();
			}
			randallCC.jumpEfective(true, timeMaxJump, velMaxJump);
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
		// The loop ends before t reaches 0.12, so the final value is written here to land exactly
		// on valEnd, the original scale.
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
