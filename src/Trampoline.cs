/*
 * Squashes this object's Y scale when a collider named Area enters its trigger, and springs it
 * back when Area leaves. Each move is a linear tween over 0.12 seconds of fixed steps. Entry and
 * exit stop both tween coroutines by name before starting one, so only one coroutine writes the
 * scale at a time. Bajar ends by launching the character that Start finds by tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Trampoline : MonoBehaviour {
	float scaleYOriginal; 
	public float velMaxJump;
	public float timeMaxJump;
	float bounceHeight=10f;
	bool puedeBrincar=false;
	randallCharacterController randallCC;

	public float _velMaxJump=90f;
	public float _timeMaxJump=.4f;

	public float _velMaxJumpFail=10f;
	public float _timeMaxJumpFail=0.3f;
	public float esperaFail=0.05f;



	/// <summary>
	/// Linear interpolation that gives b at t=0 and b+c at t=d. For example, b=1, c=-0.9, d=0.12
	/// and t=0.06 give 0.55.
	/// </summary>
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
		if (other.transform.name == "Area" && puedeBrincar == true) {
			// Strength follows how far the scale is pushed down. With an original of 1 and a
			// current value of 0.55, speed is 0.45*90=40.5, kept within 10..90, and time is
			// 0.45*0.4=0.18, kept within 0.1..0.4.
			velMaxJump=Mathf.Clamp(_velMaxJump*(scaleYOriginal-transform.localScale.y),10f,_velMaxJump);
			timeMaxJump=Mathf.Clamp(_timeMaxJump*(scaleYOriginal-transform.localScale.y),0.1f,_timeMaxJump);
			Debug.Log("trazo2");
		}
	}
	void OnTriggerEnter(Collider other){
		if (other.transform.name == "Area") {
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
		float timeEnd=0.12f;
		float valStart= (float)parms[0];
		float valEnd=(float)parms[1];
		float ease = 0;
		Vector3 _escala = transform.localScale;
		while(timeStart<timeEnd) {
			ease = linearTween(timeStart,valStart,valEnd-valStart,timeEnd);
			_escala.y=ease;
			transform.localScale = _escala;
			timeStart=timeStart+Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		// OnTriggerExit stops this coroutine, so after the esperaFail wait Area is still inside.
		// The launch then uses the _Fail values, and clearing puedeBrincar ends OnTriggerStay's
		// updates.
		yield return new WaitForSeconds(esperaFail);
		if (puedeBrincar) {
			puedeBrincar=false;
			Debug.Log("trazo1");
			velMaxJump=_velMaxJumpFail;
			timeMaxJump=_timeMaxJumpFail;
			randallCC.jumpEfective(true, timeMaxJump, velMaxJump);
			Debug.Log("trazo3");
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
			transform.localScale = _escala;
			timeStart=timeStart+Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		_escala.y=valEnd;
		transform.localScale = _escala;
	}

}
