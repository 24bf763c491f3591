/*
 * Hit sensor on the Lavaman boss that turns player hitbox contacts into damage on myRandallCC.
 * _activated latches once a hit is handled, so the same contact is not processed every physics
 * step. Rejected hits clear the latch at once. Mental-reaction hits count only while the boss is
 * not hittable and not invincible, and they build a three-step dizzy counter that ends in a
 * special attack. The listed body, face, trip and Nada reactions deal the hitbox damage only while
 * CanBeHitted is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class LavamanSensorScript : MonoBehaviour
{
	public randallCharacterController 		myRandallCC;
	public LavamanBehaviour 				myBehaviour;
	public float 							stunSeconds;
	private bool 							_activated;
	private bool 							_canBeHitted;
	private hitBox_a_randall 				_hitBoxInfo;
	public GameObject 						MareoSymbol;
	/// <summary>
	/// Dizzy step from 0 to 2; it resets to 0 on the third Mental hit or in OnDisable.
	/// </summary>
	private int 							_mareoCounter;

	private Vector3 						PosCollision;

	#region Properties
	public bool Activated
	{
		get { return _activated; }
		set { _activated = value; }
	}

	public bool CanBeHitted
	{
		get { return _canBeHitted; }
		set { _canBeHitted = value; }
	}

	public int MareoCounter
	{
		get { return _mareoCounter; }
		set { _mareoCounter = value; }
	}
	#endregion

	/// <summary>
	/// Disabling clears the dizzy state, the latch and the behaviour's flagAccion.
	/// </summary>
	void OnDisable ()
	{
		MareoSymbol.SetActive (false);
		_mareoCounter = 0;
		_activated = false;
		myBehaviour.flagAccion = false;
	}

	/// <summary>
	/// Stops stunTime along with any other coroutine, makes the boss unhittable and releases the
	/// latch.
	/// </summary>
	public void ActivateInvisibility ()
	{
		StopAllCoroutines ();
		_canBeHitted = false;
		_activated = false;
	}

	IEnumerator stunTime ()
	{
		yield return new WaitForSeconds (stunSeconds);
		_activated = false;
	}

	private void HitFX (hitBox_a_randall hbCode)
	{
		if (Singleton<PoolFXManager>.Instance != null) {
			GameObject fxInGame = Singleton<PoolFXManager>.Instance.GetPooledObject (hbCode.AttackerCode.currentGolpe.fx);
			
			if (fxInGame != null) {
				// The effect appears at the midpoint of the overlapping bounds, or at the hitbox
				// position if they don't overlap.
				if (intersectObjects (gameObject, hbCode.gameObject)) {
					fxInGame.transform.position = PosCollision;
				} else {
					fxInGame.transform.position = hbCode.transform.position;
				}

				fxInGame.transform.localScale = hbCode.AttackerCode._randall.transform.localScale;
				fxInGame.SetActive (true);
			}
		}
	}

	public bool intersectObjects (GameObject objA, GameObject objB)
	{
		Bounds boundsA = objA.GetComponent<Collider> ().bounds;
		Bounds boundsB = objB.GetComponent<Collider> ().bounds;
		
		if (boundsA.Intersects (boundsB)) {
			// Midpoint of the two bound centres, which HitFX reads. For example, centres (0,0,0)
			// and (2,0,0) give (1,0,0).
			PosCollision = (boundsA.center + boundsB.center) * 0.5f;
			return true;
		}

		return false;
	}

	void OnTriggerStay (Collider col)
	{
		if (_activated == false) {
			if (col.name == "hitBox_a") {
				// A hitbox scaled to zero in both x and y is ignored.
				if(col.transform.localScale.x == 0.0f) {
					if(col.transform.localScale.y == 0.0f) {
						_activated = false;
						return;
					}
				}

				_hitBoxInfo = col.GetComponent<hitBox_a_randall> ();

				// Only hitboxes whose attacker object is named RandallCC are handled.
				if (_hitBoxInfo.Attacker.name == "RandallCC") {
					_activated = true;

					if (_hitBoxInfo == null || _hitBoxInfo.infoReacciones == null || _hitBoxInfo.infoReacciones.Length == 0) {
						_activated = false;
						return;
					}

					// Damage steps 3, then 4, then 5, for a total of 12. After a counted Mental
					// hit _activated stays true, because no timer clears it in this branch.
					if (_hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Mental) {
						if (_canBeHitted == false && myRandallCC.IsInvencible == false) {
							if (_mareoCounter == 0) {
								RandallHUDFrame.Instance.ObjetoBarras.ShowEnemyBar (myRandallCC);
								myRandallCC.LifeGauge.RemoveFromCurrentValue (3.0f);
								MareoSymbol.SetActive (true);
								++_mareoCounter;
								myBehaviour.AnimateMareo (1);
							} else if (_mareoCounter == 1) {
								RandallHUDFrame.Instance.ObjetoBarras.ShowEnemyBar (myRandallCC);
								myRandallCC.LifeGauge.RemoveFromCurrentValue (4.0f);
								++_mareoCounter;
								myBehaviour.AnimateMareo (2);
							} else {
								RandallHUDFrame.Instance.ObjetoBarras.ShowEnemyBar (myRandallCC);
								myRandallCC.LifeGauge.RemoveFromCurrentValue (5.0f);
								MareoSymbol.SetActive (false);
								_mareoCounter = 0;
								myBehaviour.StartSpecialAttack ();
							}
						} else {
							_activated = false;
						}
					} else if (_hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Crouch1 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Crouch2 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Crumple || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Face1 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Face2 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Face3 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Legs1 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Legs2 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Nada || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Torso1 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Torso2 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Torso3 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Trip1 || _hitBoxInfo.infoReacciones [0].reaccionAnima == Reacciones.reaccionName.Trip2) {
						if (_canBeHitted == true) {
							EncounterController.Instance.DoTheShake (ShakeIntensity.Medium);
							HitFX(_hitBoxInfo);
							RandallHUDFrame.Instance.ObjetoBarras.ShowEnemyBar (myRandallCC);
							myRandallCC.LifeGauge.RemoveFromCurrentValue (_hitBoxInfo.infoReacciones[0].Damage);
							// stunTime releases the latch after stunSeconds, which allows the next
							// hit.
							StartCoroutine ("stunTime");
						} else {
							_activated = false;
						}
					} else {
						_activated = false;
					}
				}
			}
		}
	}
}
