/*
 * Runs this character's side of being hit. hitStopReceiver holds the character in place for the
 * hit-stop, sets the hurtbox and audio, and then branches to one of three follow-ups: an air grab
 * (reacttionAirGrab, then grabAirReactionJuntitos, then jumpDw), a ground stun
 * (reactionStunGround), or an airborne bounce (reactionAir, then jumpByReaction, then
 * jumpDwbyReaction). These coroutines share controller state such as SpeedX, velocity,
 * runningSTUN, runningBounce, reactionActive and cancelOldReaction. They drive the animator
 * through parameters like StateReaction, TypeReaction and FrameReactionGround. The end of a stun,
 * fastRecoveryFN and reactionEndObligado each clear this state and call damageKillRandall when a
 * non-enemy's life gauge is empty. showFXparticles starts the element effects and hideFXparticles
 * stops them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class randallCharacterController : MonoBehaviour
{	
	/// <summary>
	/// Coroutine started when a hit lands. It unpacks the reaction and its element flags, freezes
	/// horizontal motion for the hit-stop, and then picks the follow-up.
	/// </summary>
	public IEnumerator hitStopReceiver (hitStopReceiverParams paramsSendReaction)	{

		PeleaReacciones.reactionObject reaction = paramsSendReaction.reaction;
		int idInfoReaccion = paramsSendReaction.idInfoReaccion;
		bool electricidad = paramsSendReaction.electricidad;
		bool veneno = paramsSendReaction.veneno;
		bool fuego = paramsSendReaction.fuego;
		bool humo = paramsSendReaction.humo;

		// Clears two flags that grabAirReactionJuntitos sets to true, so a new hit starts from a
		// cleared air-grab state.
		endDown = false;
		hitGolpeInAir = false;
		//se para la recoleccin no importa
		if(isRecolector) anim.SetLayerWeight(1,0f);
	
		
		float tStart = 0f;
		float tEnd = reaction.HitStopTime;
		
		//MinStun en proporcion a frames del juego obligar a que primer frame reaccion dure

		float oneFrameTime = 0.016666668f;
		// Raises the hit-stop to at least one 60 fps frame, so the hold loop runs at least once.
		// For example, a HitStopTime of 0 becomes 0.0167, and with a fixedDeltaTime of 0.02 the
		// loop runs exactly one step.
		if(tEnd < oneFrameTime)
			tEnd = oneFrameTime;
		
		// An air grab turns off the hurtbox, zeroes vertical velocity and clears the jump and
		// ground flags, leaving the character floating until grabAirReactionJuntitos pins it.
		if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.AirGrab)
		{
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
	
			jumpFalling = false;
			isGrounded = false;
			
			velocity.y = 0;
			
			jumpActive = false;
			
			raysFloorHit = false;
		}
		else if(reaction.reaccionAnima == Reacciones.reaccionName.GrabDash || reaction.reaccionAnima == Reacciones.reaccionName.GrabGround)
		{
			// Grab dash and grab ground also turn off the hurtbox. Every other reaction turns it
			// back on, because an earlier reaction may have left it off.
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
		}
		else
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;	
		
		// The four ground stun types play ground audio keyed on the animation name, and every
		// other type plays air audio keyed on the reaction type. The same four types choose
		// reactionStunGround below.
		if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Stunt_Regular ||
			reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Crumple ||
			reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Soft_Trip ||
			reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Hard_Trip	)
        {
			if(audios != null && audiosActive) playAudioReactionGround(reaction.reaccionAnima);
        }
        else
        {
            if(audios != null && audiosActive) playAudioReactionAir(reaction.TypeReaccion);
        }
		
		// The camera shakes only for a Rocks reaction that also has shakeCamera set.
		if(reaction.reaccionAnima == Reacciones.reaccionName.Rocks && reaction.shakeCamera)
		{
			EncounterController.Instance.CameraShakeController.Shake(reaction.shake_decay,reaction.coef_shake_intensity);
		}

		anim.SetFloat("FrameReactionGround",0f);
		
		// Each physics step zeroes horizontal speed and marks runningHS. The loop counts fixed
		// steps, so a HitStopTime of 0.1 with a fixedDeltaTime of 0.02 gives 5 steps. It ends
		// early on respawn or when inGrabOfChango is set.
		while(tStart < tEnd && !respawnActive && !inGrabOfChango)
		{
			SpeedX = 0f;
			velocity.x = 0;

			runningHS = true;
			
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		anim.SetFloat("FrameReactionGround",0f);
		anim.SetBool("CancelOldReaction",false);
		
		// Only when the animator already shows an air reaction, TypeReaction is mapped from the
		// reaction type: Soft_Knockdown 1, Air_Reset 2, Hard_Knockdown 3, Hard_Knockdown2 4,
		// UpperCut 5, AirGrab 6, MentalAir 0. Any other type leaves TypeReaction as it was.
		if(anim.GetBool("ReactionAir"))
		{
			anim.SetInteger("StateReaction",0);
			
			if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Soft_Knockdown)
				anim.SetInteger("TypeReaction",1);
			else if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Air_Reset)
				anim.SetInteger("TypeReaction",2);
			else if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown)
				anim.SetInteger("TypeReaction",3);
			else if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown2)
				anim.SetInteger("TypeReaction",4);
			else if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.UpperCut)
				anim.SetInteger("TypeReaction",5);
			else if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.AirGrab)
				anim.SetInteger("TypeReaction",6);
			else if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.MentalAir)
				anim.SetInteger("TypeReaction",0);
		}
		
		// Element effects start only after the hit-stop, and any combination of them can play
		// together.
		if(electricidad) showFXparticles("electricidad");
		if(veneno) showFXparticles("veneno");
		if(fuego) showFXparticles("fuego");
		if(humo) showFXparticles("humo");
		
		// Jump and gravity flags are cleared before the follow-up coroutine takes over vertical
		// motion.
		jumpActive = false;
		releaseJumpActive = false;
		jumpFalling = false;
		pauseGravity = false;

		hitStop = false;
		
		runningHS = false;
		// The follow-up is chosen with the same type tests used for the audio: air grab, ground
		// stun, or anything else as an air reaction.
		if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.AirGrab)
		{
			reacttionAirGrab(reaction,idInfoReaccion);
		}
		else if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Stunt_Regular ||
				reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Crumple ||
				reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Soft_Trip ||
				reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Hard_Trip	)
		{
			StartCoroutine("reactionStunGround",paramsSendReaction);
		}
		else
			reactionAir(reaction,idInfoReaccion);
	}
	
	/// <summary>
	/// For the named element, each particle system in its list is stopped, given the emission rate
	/// at the same index in the matching rate list, and played again, so the effect restarts. Each
	/// rate list needs at least as many entries as its effect list. A name that is not one of the
	/// four does nothing.
	/// </summary>
	void showFXparticles(string who)
	{
		
		
		switch (who)
		{
		case "electricidad":

			for(int i = 0; i < reaccion_electricidad_FX.Count; i++)
			{
				reaccion_electricidad_FX[i].GetComponent<ParticleSystem>().Stop();
				reaccion_electricidad_FX[i].GetComponent<ParticleSystem>().emissionRate = reaccion_electricidad_FX_rate[i];
				reaccion_electricidad_FX[i].GetComponent<ParticleSystem>().Play();
				
			}

			
			break;
		case "veneno":
			for(int i = 0; i < reaccion_veneno_FX.Count; i++)
			{
				reaccion_veneno_FX[i].GetComponent<ParticleSystem>().Stop();
				reaccion_veneno_FX[i].GetComponent<ParticleSystem>().emissionRate = reaccion_veneno_FX_rate[i];
				reaccion_veneno_FX[i].GetComponent<ParticleSystem>().Play();
			}
			break;
		case "fuego":
			for(int i = 0; i < reaccion_fuego_FX.Count; i++)
			{
				reaccion_fuego_FX[i].GetComponent<ParticleSystem>().Stop();
				reaccion_fuego_FX[i].GetComponent<ParticleSystem>().emissionRate = reaccion_fuego_FX_rate[i];
				reaccion_fuego_FX[i].GetComponent<ParticleSystem>().Play();
				
			}
			break;

		case "humo":
			for(int i = 0; i < reaccion_humo_FX.Count; i++)
			{
				reaccion_humo_FX[i].GetComponent<ParticleSystem>().Stop();
				reaccion_humo_FX[i].GetComponent<ParticleSystem>().emissionRate = reaccion_humo_FX_rate[i];
				reaccion_humo_FX[i].GetComponent<ParticleSystem>().Play();
				
			}
			break;
		}
	}
	
	/// <summary>
	/// Sets emission to zero without stopping the systems, so particles already emitted live out
	/// their lifetime. Any name other than the four, including the empty string used by the stun
	/// and forced-end code, silences all four groups.
	/// </summary>
	void hideFXparticles(string who)
	{
		
		
		switch (who)
		{
		case "electricidad":
			
			for(int i = 0; i < reaccion_electricidad_FX.Count; i++)
			{
				reaccion_electricidad_FX[i].GetComponent<ParticleSystem>().emissionRate = 0f;
			}
			break;
		case "veneno":
			for(int i = 0; i < reaccion_veneno_FX.Count; i++)
			{
				reaccion_veneno_FX[i].GetComponent<ParticleSystem>().emissionRate = 0;
			}
			break;
		case "fuego":
			for(int i = 0; i < reaccion_fuego_FX.Count; i++)
			{
				reaccion_fuego_FX[i].GetComponent<ParticleSystem>().emissionRate = 0;
			}
			break;
		case "humo":
			for(int i = 0; i < reaccion_humo_FX.Count; i++)
			{
				reaccion_humo_FX[i].GetComponent<ParticleSystem>().emissionRate = 0;
			}
			break;
		default:
			for(int i = 0; i < reaccion_electricidad_FX.Count; i++)
			{
				reaccion_electricidad_FX[i].GetComponent<ParticleSystem>().emissionRate = 0f;
			}
			for(int i = 0; i < reaccion_veneno_FX.Count; i++)
			{
				if( reaccion_veneno_FX[i].GetComponent<ParticleSystem>() )
				{
					reaccion_veneno_FX[i].GetComponent<ParticleSystem>().emissionRate = 0;
				}
			}
			for(int i = 0; i < reaccion_fuego_FX.Count; i++)
			{
				reaccion_fuego_FX[i].GetComponent<ParticleSystem>().emissionRate = 0;
			}
			for(int i = 0; i < reaccion_humo_FX.Count; i++)
			{
				reaccion_humo_FX[i].GetComponent<ParticleSystem>().emissionRate = 0;
			}
			break;
		}
	}
	
	/// <summary>
	/// Puts the animator in the air-grab state and starts grabAirReactionJuntitos by name. The
	/// object array order (reaction, then id) must match the casts in that coroutine.
	/// </summary>
	void reacttionAirGrab(PeleaReacciones.reactionObject reaction,int idInfoReaccion)
	{
		anim.SetInteger("StateReaction",1);
		anim.SetInteger("TypeReaction",6);
		
		object[] paramsReaction = new object[2]{reaction,idInfoReaccion};
		StartCoroutine("grabAirReactionJuntitos",paramsReaction);
	}
	
	/// <summary>
	/// Pins the character at the player controller's x, keeping its own y and z, for 0.45 s with
	/// all speeds zeroed and the grab flags set. It then sets the fall parameters and starts the
	/// descent through jumpDw.
	/// </summary>
	IEnumerator grabAirReactionJuntitos(object[] paramsReaction)
	{
		PeleaReacciones.reactionObject reaction = (PeleaReacciones.reactionObject)paramsReaction[0];
		int idInfoReaccion = (int)paramsReaction[1];
		
		float tStart = 0f;
		float tEnd = 0.45f;
		
		SpeedX = 0f;
		SpeedXGolpes = 0f;
		velocity.x = 0f;
		velocity.y = 0f;
		
		endDown = true;
		
		stopUpJump = true;
		
		hitGolpeInAir = true;
		
		inGrabAirReactionDown = true;
		
		anim.SetInteger("StateReaction",1);
		anim.SetInteger("TypeReaction",6);


		// When reached from reacttionAirGrab the type is AirGrab, so the first branch applies and
		// the hurtbox stays off.
		if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.AirGrab)
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
		else if(reaction.reaccionAnima == Reacciones.reaccionName.GrabDash || reaction.reaccionAnima == Reacciones.reaccionName.GrabGround)
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
		else
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;

		Vector3 posOriginal = new Vector3(EncounterController.Instance.ThePlayerController.transform.position.x,transform.position.y,transform.position.z);
		
		while(tStart < tEnd)
		{
			// The position is written again on every step, so any motion from other code is
			// overridden while the grab lasts.
			transform.position = posOriginal;
			
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		hitGolpeInAir = false;
		
		// These fall settings must be set before jumpDw starts so the descent uses them.
		timeJumpDw = 0.05f;
		
		DwSpeed = DwSpeedGolpesAzotones;
		
		endDown = false;
		
		anim.SetInteger("StateReaction",2);
		
		// Any earlier jumpDw coroutine is stopped first so only one runs, and the new handle is
		// kept for the next call.
		if(jumpDown != null) StopCoroutine(jumpDown);
		jumpDown = StartCoroutine(jumpDw(60,-1,false));
		
	}
	
	/// <summary>
	/// With an empty bounceReaction array the method does nothing. Otherwise it starts
	/// jumpByReaction at bounce index 0. jumpByReaction reads only the first three entries of the
	/// seven-entry array.
	/// </summary>
	void reactionAir(PeleaReacciones.reactionObject reaction, int idInfoReaccion)
	{
		if(reaction.bounceReaction.Length > 0)
		{
			runningBounce = true;
			object[] parmsSendReaction = new object[7]{reaction,0,idInfoReaccion,false,0,0,0};
			StartCoroutine("jumpByReaction",parmsSendReaction);
		}
	}
	
	/// <summary>
	/// Ground stun lasting reaction.Stun seconds, split into a movement phase and a rest phase. The
	/// movement phase covers the first MoveXPercent of the stun and animates the Fase1 frames. The
	/// rest phase animates the Fase4 frames, numbered after them. The frame number goes to
	/// FrameReactionGround each step. An optional knockdown-recovery wait and the state reset
	/// follow.
	/// </summary>
	IEnumerator reactionStunGround (hitStopReceiverParams paramsReaction)
	{
		PeleaReacciones.reactionObject reaction = paramsReaction.reaction;
		int idInfoReaccion = paramsReaction.idInfoReaccion;
		
		pauseVelocityReactionStun = false;

		float tStart = 0f;
		float tEnd = reaction.Stun;
		
		// For example, a MoveXPercent of 40 with a Stun of 1.0 gives a movement phase of 0.4 s.
		float PercentMove = (reaction.MoveXPercent/100f) * reaction.Stun;
		float xVel = reaction.MoveXVel;
		
		float _t1 = 0f;
		float _t2 = 0f;
		
		int currF = 0;
		float thisFPS = 60f;
		
		bool startupAdjust = false;
		
		int frameS = _reaccionesFramesScript.ReaccionObj[idInfoReaccion].Fase1;
		int frameR = _reaccionesFramesScript.ReaccionObj[idInfoReaccion].Fase4;
		
		// If the startup frames at 60 fps last longer than the movement phase, they are stretched
		// to fit it. For example, frameS 30 takes 0.5 s, which is more than 0.4 s, so
		// startupAdjust is true.
		if(((float) frameS / thisFPS) > PercentMove)
			startupAdjust = true;
		
		int _frameFreeze = 0;
		int _frameNormal = 0;
		
		bool intercambiaDesplaza = false;
		
		// GrabGround swaps the phases: it slides during the rest phase instead of the movement
		// phase.
		if(reaction.reaccionAnima == Reacciones.reaccionName.GrabGround) intercambiaDesplaza = true;
		
		bool escapeReaction = false;
		
		RandallHasEscapedDashAttack = false;
		
		float juggleTime = reaction.juggleTime;
		
		while(tStart < tEnd && !respawnActive && !escapeReaction && !inGrabOfChango)
		{
			// A full stun release bar ends the loop after this step. It zeroes juggleTime so the
			// hurtbox stays off and records the escape, which leads to a crouch at the end.
			if(stunReleaseBarra != null && stunReleaseBarra.CurrentValue >= stunReleaseBarra.MaxValue)
			{
				escapeReaction = true;
				RandallHasEscapedDashAttack = true;
				juggleTime = 0f;//al terminar termina su time lo que hay que hacer es que se queda en su posicion despues del desplazamiento
				myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
				
			}
			
			// A cancel sets the time to the end, so this pass is the last one.
			if(cancelOldReaction)
				tStart = tEnd;
			
			
			//////////////DEFINIMOS SI TENGO HURTBOX O NO TENGO/////////////
			
			if(reaction.reaccionAnima == Reacciones.reaccionName.GrabDash || 
				reaction.reaccionAnima == Reacciones.reaccionName.GrabGround || 
				reaction.reaccionAnima == Reacciones.reaccionName.vsEscudo)
			{
				// Grab and shield reactions keep the hurtbox off for the whole stun. Other
				// reactions can be hit only while the stun time is below juggleTime.
				myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
			}
			else if(tStart < juggleTime)
			{
				myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
			}
			else
			{
				myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
			}
			
			/////////////////////////////////////////////////////////////
			
			runningSTUN = true;

			// Facing comes from the sign of _randall's x scale. It is copied to directionRandy,
			// which jumpByReaction later reads.
			direction = _randall.transform.localScale.x;
		
			directionRandy = direction;

			
			if(tStart < PercentMove)
			{
				if(!pauseVelocityReactionStun)
				{
					if(!intercambiaDesplaza)
					{
						// The sign of xVel times direction picks which wall limit must allow
						// motion: canMoveLimitRight for negative, canMoveLimitLeft for positive.
						// When motion is blocked, or the product is zero, speed and velocity.x are
						// zeroed.
						if(xVel * direction < 0)
						{
							if(canMoveLimitRight)
							{
								SpeedX = xVel * direction;
								velocity.x -= SpeedX;
							}
							else
							{
								SpeedX = 0;
								velocity.x = SpeedX;
							}
						}
						else if (xVel * direction > 0)
						{
							if(canMoveLimitLeft)
							{
								SpeedX = xVel * direction;
								velocity.x -= SpeedX;
							}
							else
							{
								SpeedX = 0;
								velocity.x = SpeedX;
							}
						}
						else
						{
							SpeedX = 0;
							velocity.x = SpeedX;
						}
					}
					else
					{
						SpeedX = 0;
						velocity.x = SpeedX;
					}
				}
				else
				{
					SpeedX = 0;
					velocity.x = SpeedX;
				}
				
				
				// _frameFreeze plays startup at 60 fps: _t1 of 0.1 gives floor(6)+1 = 7.
				// _frameNormal spreads frameS over the movement phase minus one step: PercentMove
				// 0.4, step 0.02, frameS 30 and _t1 0.19 give 0.19/0.38*30 = 15, then 16. Both are
				// clamped to the range 1 to frameS.
				_frameFreeze = Mathf.Clamp( (Mathf.FloorToInt((_t1/((float)frameS/thisFPS)) * frameS)) + 1,1,frameS); 
				_frameNormal = Mathf.Clamp( (Mathf.FloorToInt((_t1/(PercentMove - Time.fixedDeltaTime))*frameS)) + 1,1,frameS);
				
				if(!startupAdjust)
					currF = _frameFreeze;
				else
					currF = _frameNormal;
				
				_t1 += Time.fixedDeltaTime;
			}
			else
			{
				if(!pauseVelocityReactionStun)
				{
					if(intercambiaDesplaza)
					{
						if(xVel * direction < 0)
						{
							if(canMoveLimitRight)
							{
								SpeedX = xVel * direction;
								velocity.x -= SpeedX;
							}
							else
							{
								SpeedX = 0;
								velocity.x = SpeedX;
							}
						}
						else if (xVel * direction > 0)
						{
							if(canMoveLimitLeft)
							{
								SpeedX = xVel * direction;
								velocity.x -= SpeedX;
							}
							else
							{
								SpeedX = 0;
								velocity.x = SpeedX;
							}
						}
						else
						{
							SpeedX = 0;
							velocity.x = SpeedX;
						}
					}
					else
					{
						SpeedX = 0;
						velocity.x = SpeedX;
					}
				}
				else
				{
					SpeedX = 0;
					velocity.x = SpeedX;
				}
				
				
				// Maps _t2 over the remaining time onto frames 1 to frameR, then adds frameS. For
				// example, tEnd 1.0, PercentMove 0.4 and step 0.02 give a span of 0.58. With
				// frameR 20 and _t2 0.29 this is frame 11, so currF is 41.
				_frameNormal = Mathf.Clamp( (Mathf.FloorToInt((_t2/(tEnd - PercentMove - Time.fixedDeltaTime))*frameR))+1,1,frameR);
				currF = _frameNormal + frameS;
				
				_t2 += Time.fixedDeltaTime;
			}
			
			// A side collision while moving sets the left-wall flag for positive SpeedX and the
			// right-wall flag otherwise. Zero speed clears both flags. Moving without a side hit
			// leaves them unchanged.
			if((controller.collisionFlags & CollisionFlags.Sides) != 0 && SpeedX != 0)
			{
				if(SpeedX > 0)
				{
					collisionWallRight = false;
					collisionWallLeft = true;
				}
				else
				{
					collisionWallRight = true;
					collisionWallLeft = false;
				}
			}
			else if(SpeedX == 0)
			{
				collisionWallRight = false;
				collisionWallLeft = false;
			}
			
			anim.SetFloat("FrameReactionGround",currF);
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		// If the release bar is showing, it is reset and hidden together with the stun ray effect.
		if(stunReleaseBarra != null && stunReleaseBarra.gameObject.activeSelf)
		{
			stunReleaseBarra.InicializaBarra();
			stunReleaseBarra.gameObject.SetActive(false);
			efectoRayosStun.SetActive(false);
		}

		collisionWallRight = false;
		collisionWallLeft = false;
		
		SpeedX = 0f;
		velocity.x = SpeedX;

		//Ahora cuento la fase 4
		float timeWaitRecovery = 0f;
		float tStartWait = 0f;
		
		// KDDownRecovery takes precedence over KDUpRecovery and sets animator recovery state 1 or
		// 2. The hurtbox stays off during the wait. With neither flag the wait is 0 and the loop
		// is skipped.
		if(_reaccionesFramesScript.ReaccionObj[idInfoReaccion].KDDownRecovery)
		{
			timeWaitRecovery = _reaccionesFramesScript.ReaccionObj[idInfoReaccion].KDDownRecoveryTime;
			anim.SetInteger("ReactionKDRecovery",1);
		}
		else if(_reaccionesFramesScript.ReaccionObj[idInfoReaccion].KDUpRecovery)
		{
			timeWaitRecovery = _reaccionesFramesScript.ReaccionObj[idInfoReaccion].KDUpRecoveryTime;
			anim.SetInteger("ReactionKDRecovery",2);
		}
		
		while(tStartWait < timeWaitRecovery && !cancelOldReaction && !escapeReaction && !inGrabOfChango)
		{
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
			
			tStartWait += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		hideFXparticles("");
		
		SpeedX = 0f;
		velocity.x = 0f;
		
		anim.SetFloat("TypeMotion",0f);
		anim.SetBool("LocomotionActive",false);
		
		anim.SetFloat("SpeedMotion",0f);
		anim.SetFloat("FrameMotion",0f);
		
		_frameIn = 0;
		_frameOut = 0;
		_frameLoop = 0;
		
		anim.SetBool("CrouchActive",false);
		anim.SetFloat("TypeCrouch",0f);
		anim.SetFloat("FrameCrouch",0f);
		anim.SetInteger("ReactionKDRecovery",0);
		
		stateFirstGolpe = PeleaReacciones.reactionObject.GolpeType.Nulo;
		idEnemy = 0;


		
		// Only a stun that was not cancelled restores the hurtbox, ends the reaction flags and
		// checks for death. A cancelled stun leaves these as they are.
		if(!cancelOldReaction)
		{
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;

			anim.SetBool("ReactionActive",false);

			runningSTUN = false;
			runningBounce = false;
			
			reactionActive = false;
			
			cancelOldReaction = false;
			
			underMentalReaction = false;
			
			if(LifeGauge.CurrentValue <= 0 && !ThisIsAnEnemy)
			{
				damageKillRandall();
			}
			
			_reaccionandoUppercutEnemigo = false;
		}
		
		// The cancel flag is cleared in both cases, so the next reaction starts with it false.
		cancelOldReaction = false;
		
		// A stun escaped through the release bar ends in a crouch.
		if(RandallHasEscapedDashAttack)
		{
			anim.SetBool("CrouchActive",true);
			StartCoroutine(crouchDw(true));
		}
		
		if(isRecolector) anim.SetLayerWeight(1,1);
		
		// Any object not named RandallCC is treated as an enemy, and its mental bar is resumed.
		if(gameObject.name != "RandallCC")
		{
			IObj.GetComponent<EnemyStateControllerBase>().BarraMentalPausada = false;
		}
		
		underMentalReaction = false;
		
		// A player-controlled spider that is above ground, has no new reaction active, and has
		// finished dig phase 1 turns off its hurtbox and resumes digging.
		if(isSpider && PLAYERCONTROLLED && !spiderUnderGround && !reactionActive)
		{
			if(faseDig == 1 && endFase1)
			{
				myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
				
				StartCoroutine(DigFasesIn());
			}
		}
	}
	
	/// <summary>
	/// Acts on GameController's randallController, not necessarily this instance. It removes player
	/// control, resets its IObj, and moves to respawn with a normal death.
	/// </summary>
	public void damageKillRandall()
	{
			GameController.Instance.randallController.PLAYERCONTROLLED = false;
			GameController.Instance.randallController.IObj.ResetController();
			GameController.Instance.MoveToRespawnPoint(DeathType.Normal);
	}
	
	/// <summary>
	/// Picks the recovery animation from _axisAngle. It defaults to 5, which is also used for
	/// -157.5 to -22.5, while 22.5 to 157.5 gives 6, so 90 gives 6 and 0 gives 5. After 0.7 s, or
	/// on respawn, it runs the same cleanup as a finished stun, with no cancel check.
	/// </summary>
	IEnumerator fastRecoveryFN()
	{
		
		float tStart = 0f;
		float tEnd = 0.7f;
		
		int direction = 5;
		
		if(_axisAngle <= -22.5 && _axisAngle >= -157.5)
		{
			direction = 5; //down
		}
		if(_axisAngle >= 22.5 && _axisAngle <= 157.5)
		{
			direction = 6; //up
		}
		
		
		
		anim.SetInteger("StateReaction",direction);
		
		
		while(tStart < tEnd && !respawnActive)
		{
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		stateFirstGolpe = PeleaReacciones.reactionObject.GolpeType.Nulo;
		idEnemy = 0;
		
		anim.SetBool("ReactionActive",false);
		runningSTUN = false;
		runningBounce = false;
		reactionActive = false;
		cancelOldReaction = false;
		myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
		underMentalReaction = false;
		
		if(gameObject.name != "RandallCC")
		{
			IObj.GetComponent<EnemyStateControllerBase>().BarraMentalPausada = false;
		}
		
		if(LifeGauge.CurrentValue <= 0 && !ThisIsAnEnemy)
		{
			damageKillRandall();
		}
		
		_reaccionandoUppercutEnemigo = false;
		
	}
	
	/// <summary>
	/// Ends any reaction at once with no waiting. It zeroes the reaction, motion, crouch and bounce
	/// animator parameters and clears the reaction flags. It also silences every element effect and
	/// runs the same death check.
	/// </summary>
	private void reactionEndObligado()
	{
		underMentalReaction = false;
		
		hideFXparticles("");


		myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
		_reaccionandoUppercutEnemigo = false;

		if(isVolante) anim.SetBool("A_grounded",false);
		
		anim.SetBool("ReactionAir",false);
		
		anim.SetBool("ReactionActive",false);
		
		anim.SetInteger("StateReaction",0);
		anim.SetInteger("TypeReaction",0);
		
		anim.SetBool("WallCollisionActive",false);
		
		SpeedX = 0f;
		velocity.x = 0f;
		
		anim.SetFloat("TypeMotion",0f);
		anim.SetBool("LocomotionActive",false);
		
		anim.SetFloat("SpeedMotion",0f);
		anim.SetFloat("FrameMotion",0f);
		
		_frameIn = 0;
		_frameOut = 0;
		_frameLoop = 0;
		
		anim.SetBool("CrouchActive",false);
		anim.SetFloat("TypeCrouch",0f);
		anim.SetFloat("FrameCrouch",0f);
		
		anim.SetInteger("BounceState",0);
		
		
		runningSTUN = false;
		runningBounce = false;
		reactionActive = false;
		
		cancelOldReaction = false;

		endDown = false;
		hitGolpeInAir = false;


		stateFirstGolpe = PeleaReacciones.reactionObject.GolpeType.Nulo;
		idEnemy = 0;
		
		if(gameObject.name != "RandallCC")
		{
			IObj.GetComponent<EnemyStateControllerBase>().BarraMentalPausada = false;
		}
		
		if(LifeGauge.CurrentValue <= 0 && !ThisIsAnEnemy)
		{
			damageKillRandall();
		}
		
		_reaccionandoUppercutEnemigo = false;
		
	}
	
	/// <summary>
	/// Upward half of a bounce, taking the reaction, bounce index and frame-table id. Each step
	/// lowers _SpeedY by accY*AceleracionGeneral*dt. The loop stops at 0.01 or below, on a ceiling
	/// hit, respawn, grab or cancel. If not cancelled, jumpDwbyReaction continues with the same
	/// three values.
	/// </summary>
	IEnumerator jumpByReaction(object[] paramsReaction)
	{
		PeleaReacciones.reactionObject reaction = (PeleaReacciones.reactionObject)paramsReaction[0];
		int countBounce = (int)paramsReaction[1];
		int idInfoReaccion = (int)paramsReaction[2];
		
		if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Air_Reset ||
			reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.MentalAir)
		{
			// Air_Reset and MentalAir write 1 into this bounce entry's yVelUp, and the value stays
			// in the reaction's bounce array after the coroutine ends.
			reaction.bounceReaction[countBounce].yVelUp = 1f;
		}
		
		float tFinal = 0f;
		float velInit = 0f;
		float velDesplazaInX = 0f;
		
		tFinal = reaction.bounceReaction[countBounce].timeUp;
		
		// An uppercut on the listed miner enemy classes halves the launch, so a yVelUp of 20
		// becomes 10.
		if(reaction.AttackClass == TipoAtaque.UppercutRandall && _thisIsAnEnemy && (_myBotController.MyClass == EnemyClass.EnemigoMinero || _myBotController.MyClass == EnemyClass.EnemigoMineroAcelerado || _myBotController.MyClass == EnemyClass.EnemigoMinoBoss))
		{
			velInit = reaction.bounceReaction[countBounce].yVelUp * 0.5f;
		}
		else
		{
			velInit = reaction.bounceReaction[countBounce].yVelUp;
		}

		velDesplazaInX = reaction.bounceReaction[countBounce].xvel;
		
		ResultFactorVelY = velInit;
		ResultFactorTimeUp = timeVelYBounce;

		raysFloorHit = false;

		Acceleration = AccelerationRun;
		Deceleration = DecelerationRun;
		
		acc = MaxVelRunOriginal;

		
		cancelDirection = false;
		
		pauseGravity = false;
		ledgeGrabbed = false;
		anim.SetBool("LedgeGrabbed",false);

		
		jumpFalling = false;
		releaseJumpActive = false;
		jumpActive = true;
		stopUpJump = false;
		
		velocity.y = velInit;
		
		// The hitterWall collider is turned on only when someJumpVert is false.
		if(!someJumpVert && hitterWall != null)
			hitterWall.GetComponent<Collider>().enabled = true;

		float tStart = 0f;
		float valStart = 1f;
		float valChange = 0f;
		
		float ease = 0f;
		
		releaseJumpActive = false;
		
		anim.SetBool("ReactionActive",true);
		anim.SetInteger("StateReaction",1);
		
		
		// Only Hard_Knockdown2 on a bounce after the first sets StateReactionUp.
		if(countBounce > 0 && reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown2)
			anim.SetBool("StateReactionUp",true);
		
		int framesUp = _reaccionesFramesScript.ReaccionObj[idInfoReaccion].Fase1;
		
		int currF = 1;
		
		bool stopUp = false;
		
		float _SpeedY = velInit;
		
		// Animation speed scale for the hover types. A timeUp of 0.8 gives 48/48 = 1.0.
		if(reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Air_Reset ||
			reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.MentalAir)
			anim.SetFloat("porcentajeUpReaction",48/(tFinal * 60f));
		
		while( _SpeedY > 0.01f && 
              !respawnActive && 
              !stopUp && 
              !inGrabOfChango && 
              !cancelOldReaction)
		{
			// A ceiling contact ends the ascent after this step.
			if(controller.collisionFlags == CollisionFlags.Above || (controller.collisionFlags & CollisionFlags.Above) != 0)
			{
				stopUp = true;
			}

			isGrounded = false;
			
			// The hurtbox is on only during this bounce's juggleTime.
			if(tStart < reaction.bounceReaction[countBounce].juggleTime) myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
			else myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
			
			_SpeedY -= accY * Time.fixedDeltaTime * AceleracionGeneral;
			
			// Normal reactions rise with the decaying _SpeedY. Air_Reset and MentalAir hover with
			// no x motion, holding _SpeedY at 1 until timeUp and then setting it to 0, which ends
			// the loop.
			if(reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.Air_Reset &&
				reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.MentalAir)
			{
				velocity.y = _SpeedY;
			}
			else
			{
				velDesplazaInX = 0f;
				
				if(tStart >= tFinal) _SpeedY = 0;
				else _SpeedY = 1;
				
				velocity.y = 0;
			}
			
			SpeedX = velDesplazaInX * directionRandy;

			if(reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.Air_Reset &&
				reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.MentalAir)
			{
				// Hitting a wall while moving in the facing direction flips the facing and scale,
				// sets the wall flag, and multiplies the x speed by factorCollisionInReactionX.
				if( (controller.collisionFlags & CollisionFlags.Sides) != 0 && SpeedX != 0)
				{
					if(directionRandy > 0 && SpeedX > 0)
					{
						collisionWallRight = false;
						collisionWallLeft = true;
						directionRandy = -1;
						direction = -1;
						
						velDesplazaInX *= (factorCollisionInReactionX * 1);
						
						_randall.transform.localScale = new Vector3(direction, 1f, 1f);
					}
					else if (directionRandy < 0 && SpeedX < 0)
					{
						collisionWallRight = true;
						collisionWallLeft = false;
						directionRandy = 1;
						direction = 1;
						
						velDesplazaInX *= (factorCollisionInReactionX * 1);
						
						_randall.transform.localScale = new Vector3(direction, 1f, 1f);
					}
				}
			}
			
			// velocity.x takes the negated SpeedX, the same sign convention used in the stun code.
			velocity.x = -SpeedX;
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();

		}
		
		// Vertical velocity is zeroed before the descent coroutine starts.
		velocity.y = 0;
		
		// A cancelled bounce skips the descent and only clears runningBounce.
		if(!cancelOldReaction)
		{
			object[] parmsSendReaction = new object[3]{reaction,countBounce,idInfoReaccion};
			
			StartCoroutine("jumpDwbyReaction",parmsSendReaction);
		}
		else
		{
			runningBounce = false;
		}
	}
}
