/*
 * Turns a character's joystick angle into a cannon aim angle that slides between 90, 45 and 0
 * degrees, and fires when a button is held and the aim sits on one of the allowed steps. Update
 * sorts the stick angle into three bands and calls joystickFront, joystickAngular or joystickUp.
 * These start transitionTime coroutines that move the shared transition value between -1 and 1.
 * That value is turned into currAngle. shootWait then spaces out shots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class recolectorExtension : MonoBehaviour {

/// <summary>
/// Aim angles that allow a shot; currAngle must be within anglesStepRange of one of them.
/// </summary>
public float[] anglesStep = new float[]{0, 15, 30, 45, 60, 75, 90};
public float anglesStepRange = 1;
public float timeTransition = 0.5f;
public float framesWaitToShoot = 15f;
public float timeTotalTransition;

public randallCharacterController randallCC;

/// <summary>
/// Slide position: -1 gives currAngle 90, 0 gives 45 and 1 gives 0. It starts at -1, matching the
/// initial front state and currAngle 90.
/// </summary>
float transition = -1;
float currAngle = 90;
/// <summary>
/// Set while a transitionTime coroutine is running, so the joystick methods never start a second
/// one at the same time.
/// </summary>
bool runningTransition;
bool canShoot;
enum statesJoystick{
	front,
	angular,
	up,
}
statesJoystick joystickState;
statesJoystick joystickStateTransition;
float angleToShoot;
bool shooting;

public GunCannon _GunCannon;
	
	// Use this for initialization
	void Start () {
		joystickState = statesJoystick.front;
		_GunCannon = gameObject.GetComponent<GunCannon>();		
	}
	
	// Update is called once per frame
	void Update () {
		// Both times are recomputed each frame from framesWaitToShoot at 60 frames per second.
		// With 15 frames and 7 steps, timeTransition is 0.25 s and timeTotalTransition is 6 × 0.25
		// = 1.5 s.
		timeTotalTransition = (anglesStep.Length-1)*(framesWaitToShoot/60);
		timeTransition = framesWaitToShoot/60;
		
		// A stick angle below 22.5 degrees, with the stick active, heads for up. If the slide is
		// still on the front side (transition below 0), it goes through angular first. An
		// unfinished move into front or angular is finished before that.
		if(Mathf.Abs(randallCC._axisAngle) >= 0 && Mathf.Abs(randallCC._axisAngle) < 22.5f && randallCC._axisAngleActive){
			if(((transition < 0 && transition >= -1) || 
			   (joystickStateTransition == statesJoystick.angular && joystickState != statesJoystick.angular) ||
			   (joystickStateTransition == statesJoystick.front && joystickState != statesJoystick.front))){
				if(joystickStateTransition == statesJoystick.front && joystickState != statesJoystick.front){
					joystickFront();
				}
				else if(joystickStateTransition == statesJoystick.angular && joystickState != statesJoystick.angular){
					joystickAngular();
				}
				else{
					joystickAngular();
				}
			}
			else{
				joystickUp();	
			}
		}

		// Between 22.5 and 67.5 degrees heads for angular, unless a move into front or up has
		// started but not finished.
		if(Mathf.Abs(randallCC._axisAngle) >= 22.5f && Mathf.Abs(randallCC._axisAngle) <= 67.5f){
			if(joystickStateTransition == statesJoystick.front && joystickState != statesJoystick.front){
				joystickFront();
			}
			else if(joystickStateTransition == statesJoystick.up && joystickState != statesJoystick.up){
				joystickUp();
			}
			else{
				joystickAngular();
			}
		}
		
		// Above 67.5 degrees, or with the stick released, heads for front. If the slide is still
		// on the up side (transition above 0), it goes through angular first.
		if((Mathf.Abs(randallCC._axisAngle) > 67.5f && Mathf.Abs(randallCC._axisAngle) <= 180) || !randallCC._axisAngleActive){
			if((transition > 0 && transition <= 1) || 
			   (joystickStateTransition == statesJoystick.angular && joystickState != statesJoystick.angular) ||
			   (joystickStateTransition == statesJoystick.up && joystickState != statesJoystick.up)){
				if(joystickStateTransition == statesJoystick.up && joystickState != statesJoystick.up){
					joystickUp();
				}
				else if(joystickStateTransition == statesJoystick.angular && joystickState != statesJoystick.angular){
					joystickAngular();
				}
				else{
					joystickAngular();
				}
			}
			else{
				joystickFront();
			}
		}
		
		canShoot = false;
		// Snaps currAngle to the first step within ±anglesStepRange. With range 1, 44.5 snaps to
		// 45, while 40 matches no step and blocks firing.
		for(int i = 0; i < anglesStep.Length; i++){
			float numInf = anglesStep[i]-anglesStepRange;
			float numSup = anglesStep[i]+anglesStepRange;
			if(currAngle >= numInf && currAngle <= numSup){
				angleToShoot = anglesStep[i];
				canShoot = true;
				break;
			}
		}
		
		if(RandallInputManager.Instance.CharacterActions.Fire1.IsPressed && canShoot && !shooting){
			// The aim angle is multiplied by the character's direction, so the shot mirrors to the
			// side it faces.
			_GunCannon.ShootWeapon(angleToShoot*randallCC.direction, false);
			shooting = true;
			StartCoroutine(shootWait(timeTransition));
		}
	}

	/// <summary>
	/// Starts a 0-to-1 slide unless one is already running. Up only becomes the settled state once
	/// transition reaches 1, where currAngle is 0.
	/// </summary>
	void joystickUp(){
		if(transition < 1){
			joystickStateTransition = statesJoystick.up;
			if(!runningTransition){
				StartCoroutine(transitionTime(0, 1, timeTransition));
			}
		}
		else{
			joystickState = statesJoystick.up;
		}
		transition = Mathf.Clamp(transition, -1, 1);
		currAngle = 45 - Mathf.Abs(transition)*45;
	}
	
	void joystickAngular(){
		// A small dead zone of ±0.01 counts as centred. Outside it the slide is started from the
		// full 1 or -1 toward 0, whatever the current value. The clamps keep transition on its own
		// side of zero meanwhile.
		if(transition > 0.01f){
			if(!runningTransition){
				StartCoroutine(transitionTime(1, 0, timeTransition));
			}
			transition = Mathf.Clamp(transition, 0, 1);
			joystickStateTransition = statesJoystick.angular;
		}else if(transition < -0.01f){
			if(!runningTransition){
				StartCoroutine(transitionTime(-1, 0, timeTransition));
			}
			transition = Mathf.Clamp(transition, -1, 0);
			joystickStateTransition = statesJoystick.angular;
		}
		else{
			joystickState = statesJoystick.angular;
		}
				
		// At 0 or below, currAngle goes from 45 (at 0) to 90 (at -1); above 0 it goes from 45 down
		// to 0 (at 1).
		if(transition <= 0){
			currAngle = Mathf.Abs(transition)*45 + 45;
		}else if(transition > 0){
			currAngle = 45 - Mathf.Abs(transition)*45;
		}
	}
	
	/// <summary>
	/// Starts a 0-to--1 slide unless one is already running. Front only becomes the settled state
	/// once transition reaches -1, where currAngle is 90.
	/// </summary>
	void joystickFront(){
		if(transition > -1){
			joystickStateTransition = statesJoystick.front;
			if(!runningTransition){
				StartCoroutine(transitionTime(0, -1, timeTransition));
			}
		}
		else{
			joystickState = statesJoystick.front;
		}
		transition = Mathf.Clamp(transition, -1, 1);
		currAngle = Mathf.Abs(transition)*45 + 45;
	}
	
	IEnumerator transitionTime(float from, float to, float timeTrans){
		float tStart = 0;
		// One extra fixed step is added to the duration, and the value is snapped to 'to' at the
		// end. This way the slide always ends exactly on its target.
		float tEnd = timeTrans+Time.fixedDeltaTime;
		float ease = 0;
		
		while(tStart < tEnd){
			runningTransition = true;
			ease = randallCC.easeTypes.linearTween(tStart, from, to-from, tEnd);
			transition = ease;
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		transition = to;
		runningTransition = false;
	}
	
	IEnumerator shootWait(float timeTrans){
		float tStart = 0;
		float tEnd = timeTrans;
		float ease = 0;
		
		shooting = true;
		// Holds shooting for timeTrans seconds of fixed steps. It ends early if canShoot turns
		// false, so the next shot can come as soon as the aim returns to a step.
		while(tStart < tEnd && canShoot){
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		shooting = false;
	}
}
