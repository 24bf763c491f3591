/*
 * Drives the hit-reaction chain for this character with coroutines that run one step per physics
 * tick and hand off to each other by starting the next. jumpDwbyReaction handles the fall of one
 * bounce. After it, ReboteWait starts another bounce, or bounceReactionYup and bounceReactionYdown
 * bounce the body on the floor, and then Espaldazo, LoopAnima and RecoveryAnima play the floor
 * sequence and restore normal control. desliceReactionX runs beside them and owns horizontal
 * sliding. Every loop re-reads shared flags (cancelOldReaction, inGrabOfChango, respawnActive,
 * isGrounded, raysFloorHit, runningBounce) each tick, so another hit, a grab or a respawn stops
 * the chain at the next step.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class randallCharacterController : MonoBehaviour
{
	//*************************COROUTINES***********************************

	IEnumerator jumpDwbyReaction(object[] paramsReaction)
	{
		// Arguments come packed as object[]: index 0 is the reaction data, 1 is the index of the
		// current entry in bounceReaction, 2 is the id into _reaccionesFramesScript.ReaccionObj;
		// the casts throw if the types differ.
		PeleaReacciones.reactionObject reaction = (PeleaReacciones.reactionObject)paramsReaction [0];
		int countBounce = (int)paramsReaction [1];
		int idInfoReaccion = (int)paramsReaction [2];
		//ANIMACION DE LA REACCION
		float tStart = 0f;
		float tFinal = reaction.bounceReaction [countBounce].timeDw;
		float valStart = 0f;
		float valChange = reaction.bounceReaction [countBounce].yVelDw; // aceleracion constante (figura de U recostada)
		float ease = 0f;
		float accumulatedTime = 0f;
		float fixedFrameTime = Time.fixedDeltaTime;  
		//el frame rate lo tomaremos de la fase 1 del frameObjeto
		float totFrame = tFinal * FPS;
		// Puts the character into the falling state, with vertical speed reset, before the fall
		// loop takes over velocity.y.
		jumpFalling = true;
		jumpActive = false;
		velocity.y = 0;
		float selecDwAnima = 1f;
        bool endReactionAirReset=false;
        bool endReactionAirResetEnemy = false;


        int currF = _reaccionesFramesScript.ReaccionObj[idInfoReaccion].Fase1;
		anim.SetBool ("ReactionActive", true);
		anim.SetInteger ("StateReaction", 2); //animacion 2 se refiere a caida
		// Only repeat bounces (countBounce above 0) of a Hard_Knockdown2 reaction switch on the
		// StateReactionDown animator flag.
		if (countBounce > 0) {
			if (reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown2) {
				anim.SetBool ("StateReactionDown", true);
			}
		}

       
        bool exitObligado = false;

		//DESPLAZAMIENTO HORIZONTAL
		float velDesplazaInX = Mathf.Abs (velocity.x); // lo igualamos a la velocidad actual de movimiento
		float velYForBounce = 0f;
        //REACCIONANDO, DOMINA AUN EN EL AIRE EL AIR RESET
        //CAIDA----------------------------------------------------------------
        if (reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.Air_Reset || reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.MentalAir) {
            // A volante character hit by Air_Reset or MentalAir ends the reaction at once, so the
            // fall loop below never runs.
            if (isVolante)
            {
                exitObligado = true;
                endReactionAirReset = true;
                endReactionAirResetEnemy = true;
                reactionEndObligado();
            }
        }
		float _SpeedY = 0;
		float _limitSpeedY = DwSpeedOriginal;
		// Falls until vertical speed reaches DwSpeedOriginal, the body touches ground, or a
		// respawn, forced exit, grab or newer reaction interrupts.
		while (_SpeedY < _limitSpeedY && !isGrounded && !raysFloorHit && !respawnActive && !exitObligado && !inGrabOfChango && !cancelOldReaction) {
			// *****CUANDO LLEG AL 0.4 ---->anim3   usando float
		
			if (reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.UpperCut) {
				// For UpperCut, the animation switches to state 3 once more than 0.367 s of fall
				// has passed.
				if (tStart > 0.367f) {
					if (!cancelOldReaction) {
						anim.SetInteger ("StateReaction", 3);
					}
				}
			}

			// The hurtbox stays enabled during the fall unless an air reset already ended the
			// reaction.
			if (!endReactionAirReset) {
				myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = true;
			}

            if (reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Air_Reset || reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.MentalAir) {
                // The object named RandallCC ends the reaction but keeps falling under this loop;
                // any other object also sets exitObligado, so its loop stops after this step.
                if (this.gameObject.name=="RandallCC") {
                    endReactionAirReset = true;
                    reactionEndObligado();
                }
                else
                {
                    exitObligado = true;
                    endReactionAirReset = true;
                    reactionEndObligado();
                    endReactionAirResetEnemy = true;

                }
            }


			// Speed grows linearly each tick; for example accY 20, a 0.02 s step and
			// AceleracionGeneral 1 add 0.4 per step, so a limit of 10 is reached after 25 steps.
			_SpeedY += accY * Time.fixedDeltaTime * AceleracionGeneral;
            Mathf.Clamp(_SpeedY, 0f, _limitSpeedY);

			// Negative y is downward; velYForBounce keeps the last value to decide later between
			// bouncing and lying on the floor.
			velocity.y = -_SpeedY;
			velYForBounce = velocity.y; //con este sabre si ascender o no

			//DESPLAZAMIENTO HORIZONTAL
			SpeedX = velDesplazaInX * directionRandy;
            //COLISION CON PARED
            if (reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.Air_Reset && reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.MentalAir) { 
                // The wall test applies only when the collision flags are exactly Sides, the body
                // is moving sideways and is still airborne.
                if (controller.collisionFlags == CollisionFlags.Sides && SpeedX != 0f && !isGrounded && !raysFloorHit) {
                    //DOBLE RAYCAST
                    bool raysColDown = false;
                    Vector3 dirRay = Vector3.down;
                    Vector3 pos = Vector3.zero;
                    float distRay = 1;
                    //BORDE DERECHO
                    float distRay1 = 0f;
                    pos = controller.transform.position;
                    // Two short downward rays are cast from points half the object's x scale to
                    // the right and to the left of the controller.
                    pos.x += transform.transform.localScale.x / 2;
                    Ray ray1 = new Ray(pos, dirRay);//right
                    RaycastHit hit1;

                    // A hit on a non-trigger collider whose name starts with "Piso" means floor
                    // lies under that edge, so the side contact is not treated as a wall.
                    if (Physics.Raycast(ray1, out hit1, distRay) && !hit1.collider.isTrigger && hit1.collider.name.StartsWith("Piso")) {
                        raysColDown = true;
                    }

                    float distRay2 = 0f;
                    pos = controller.transform.position;
                    pos.x -= transform.transform.localScale.x / 2;
                    Ray ray2 = new Ray(pos, dirRay);//right
                    RaycastHit hit2;

                    if (Physics.Raycast(ray2, out hit2, distRay) && !hit2.collider.isTrigger && hit2.collider.name.StartsWith("Piso"))
                    {
                        raysColDown = true;
                    }

                    // With no floor under either edge, the side contact counts as a wall:
                    // direction flips, horizontal speed is scaled by factorCollisionInReactionX
                    // and the sprite's x scale mirrors.
                    if (!raysColDown)
                    {
                        if (SpeedX > 0)
                        {
                            collisionWallRight = false;
                            collisionWallLeft = true;
                            directionRandy = -1;
                            direction = -1;
                            velDesplazaInX *= factorCollisionInReactionX;
                            _randall.transform.localScale = new Vector3(direction, 1, 1);
                        }else if (SpeedX < 0)
                        {
                            collisionWallRight = true;
                            collisionWallLeft = false;
                            directionRandy = 1;
                            direction = 1;
                            velDesplazaInX *= factorCollisionInReactionX;
                            _randall.transform.localScale = new Vector3(direction, 1, 1);
                        }
                    }
                    
                }
            }
			// velocity.x uses the opposite sign of SpeedX, the same convention every coroutine
			// here follows.
			velocity.x = -SpeedX;

			tStart += fixedFrameTime;


			//COLISION EN EL FIT!
			if (raysFloorHit) {
					// Landing during the fall zeroes vertical speed and marks the body grounded,
					// which ends this loop.
					velocity.y = 0f;
					isGrounded = true;
			}

           
            // A volante character that has reached its ground forces the fall loop to exit.
            if (isVolante && isGroudedVolante) {
				exitObligado = true;
			}

			// One iteration per physics step keeps the speed sums tied to Time.fixedDeltaTime.
			yield return new WaitForFixedUpdate ();
		}

		// When this bounce entry has a zero timeDw, the floor state is settled here: zero speed on
		// a ray hit, or a steady -25 push when grounded by the controller.
		if (tFinal == 0f) {
			//SI SE TOPO CON EL PISO
			if (raysFloorHit) {
				velocity.y = 0f;
				isGrounded = true;
			}else if(isGrounded){
				velocity.y = -25f; //poder trasponer rampas sin mucha mierda
			}
		}


		//ASCENDIENDO------------------------------------------------------------------------

		tStart = 0f;

		//ASCENDIENDO
		while (!isGrounded && !raysFloorHit && !cancelOldReaction && !endReactionAirReset && !respawnActive && !isGroudedVolante && !inGrabOfChango) {

			// The hurtbox stays on only while elapsed time plus timeUp and timeDw is under
			// juggleTime; for example timeUp 0.3, timeDw 0.4 and juggleTime 1.0 keep it on for the
			// first 0.3 s.
			if ( (tStart + reaction.bounceReaction [countBounce].timeUp + reaction.bounceReaction [countBounce].timeDw) < reaction.bounceReaction [countBounce].juggleTime) {
				myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = true;
			} else {
				myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = false;
			}

			//CONTROL DE ANIMACION Y DE GOLPE EN PISO
			anim.SetInteger ("StateReaction", 100);
			// A non-negative vertical speed while airborne ends the reaction and flags the
			// air-reset exit.
			if (velocity.y >= 0f && !isGrounded) {
                exitObligado = true;
                endReactionAirReset = true;
                endReactionAirResetEnemy = true;
                reactionEndObligado();
			}

			tStart += fixedFrameTime;
			// From here the body falls at the constant speed _limitSpeedY, with no further
			// acceleration.
			velocity.y =- _limitSpeedY;

			velYForBounce = velocity.y; //con este sabre si ascender o no

			//DESPLAZAMIENTO HORIZONTAL
			SpeedX = velDesplazaInX * directionRandy;
            //COLISION CON PARED

            if (reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.Air_Reset && reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.MentalAir) { 
                if (controller.collisionFlags == CollisionFlags.Sides && SpeedX != 0f && !isGrounded && !raysFloorHit) {

                    //DOBLE RAYCAST
                    bool raysColDown = false;
                    Vector3 dirRay = Vector3.down;
                    Vector3 pos = Vector3.zero;
                    float distRay = 1;
                    //BORDE DERECHO
                    float distRay1 = 0f;
                    pos = controller.transform.position;
                    pos.x += transform.transform.localScale.x / 2;
                    Ray ray1 = new Ray(pos, dirRay);//right
                    RaycastHit hit1;

                    if (Physics.Raycast(ray1, out hit1, distRay) && !hit1.collider.isTrigger && hit1.collider.name.StartsWith("Piso")) {
                        raysColDown = true;
                    }

                    float distRay2 = 0f;
                    pos = controller.transform.position;
                    pos.x -= transform.transform.localScale.x / 2;
                    Ray ray2 = new Ray(pos, dirRay);//right
                    RaycastHit hit2;

                    if (Physics.Raycast(ray2, out hit2, distRay) && !hit2.collider.isTrigger && hit2.collider.name.StartsWith("Piso"))
                    {
                        raysColDown = true;
                    }

                    if (!raysColDown)
                    {
                        if (SpeedX > 0)
                        {
                            collisionWallRight = false;
                            collisionWallLeft = true;
                            directionRandy = -1;
                            direction = -1;
                            velDesplazaInX *= factorCollisionInReactionX;
                            _randall.transform.localScale = new Vector3(direction, 1, 1);
                        }else if (SpeedX < 0)
                        {
                            collisionWallRight = true;
                            collisionWallLeft = false;
                            directionRandy = 1;
                            direction = 1;
                            velDesplazaInX *= factorCollisionInReactionX;
                            _randall.transform.localScale = new Vector3(direction, 1, 1);
                        }
                    }

                }
            }
			velocity.x = -SpeedX;

			yield return new WaitForFixedUpdate ();
		}		//DESCENDIR
		//FIN ASCENDIENDO
		MaxSpeed = MaxVelRunOriginal; //volvemos a normalizar
		jumpActive = false;

		// Moves on to the next entry of bounceReaction; it decides below whether another bounce
		// remains.
		countBounce++;

		// An enemy air reset that was not interrupted, or any volante character, ends here with
		// horizontal motion and the reaction flags cleared.
		if ((endReactionAirResetEnemy && !cancelOldReaction) || isVolante) {
			reactionEndObligado ();
			endReactionAirReset = true;
			//END DEL AIRRESET DE ENEMIGO COMO PLAYER
			//RESET A LOS PARAMETROS
			SpeedX = 0f;
			velocity.x = 0f;
			runningBounce = false;
			cancelOldReaction = false;
            if (!isVolante && jumpFalling)
            {
                jumpFalling = false;
            }
		}

		if (!isVolante) {
			// Only an uninterrupted chain continues; a newer reaction or an ended air reset takes
			// the branches below.
			if (!cancelOldReaction && !endReactionAirReset) {
				//SI REBOTA OTRA VEZ SE NECESITA HACER UNA ESPERA PARA QUE VOLVAMOS A REBOTAR
				if (countBounce < reaction.bounceReaction.Length) {
					//ESPERAMOS UN TIEMPO RETORNAMOS A LA LLAMADA
					Debug.LogError ("entrando a rebotewait");
					// While entries remain in bounceReaction, ReboteWait plays the wait animation
					// and then starts the next bounce with the increased count.
					StartCoroutine (ReboteWait (reaction, countBounce, idInfoReaccion));
				} else if (!cancelOldReaction && !inGrabOfChango) {
					//FIN DE REBOTES

					if (reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.Air_Reset && reaction.TypeReaccion != PeleaReacciones.reactionObject.ReaacionType.MentalAir) {

						// After the last bounce, the object named RandallCC loses its hurtbox
						// while on the floor.
						if (gameObject.name == "RandallCC") {
							myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = false;
						}

						//ESPALDAZO
						if (velYForBounce < minVelYBounce) {
							reactionActive = true;
							// velYForBounce is negative while falling, so its absolute value
							// becomes the upward start speed for bounceReactionYup.
							object[] parmsSendReactionBounce = new object[]{ reaction, 0, idInfoReaccion, Mathf.Abs (velYForBounce) };
							StartCoroutine ("bounceReactionYup", parmsSendReactionBounce);
						} else {
							// Without a floor bounce, the body is pinned down (zero on a ray hit,
							// -25 otherwise) before Espaldazo starts.
							if (raysFloorHit) {
								velocity.y = 0f;
							} else {
								velocity.y = -25f; //poder trasponer rampas sin mucha mierda
							}
							jumpActive = false;
							runningBounce = false;
							anim.SetBool ("StateReactionDown", false);
							anim.SetBool ("StateReactionUp", false);
							anim.SetBool ("StateReactionWait", false);
							// *****CUANDO LLEGA A 0.433-->anim4
							object[] parmsSendReactionEspaldazo = new object[]{ reaction };
							StartCoroutine ("Espaldazo", parmsSendReactionEspaldazo);
						}
						// Each floor contact scales the slide speed by factorCollisionInReactionX;
						// desliceReactionX then carries the slide on its own.
						velDesplazaInX *= factorCollisionInReactionX; //desacelera en X en cada rebote
						SpeedX = velDesplazaInX;
						velocity.x = -SpeedX;
						object[] parmsSendReactionBounceX = new object[]{ reaction, 0, idInfoReaccion, SpeedX };
						StartCoroutine ("desliceReactionX", parmsSendReactionBounceX);
					} else {
						//esto es porque estabamos en el airRecovery
						reactionEndObligado ();
						// Air_Reset and MentalAir reactions end here instead of sliding, with
						// horizontal motion and the cancel flag cleared.
						endReactionAirReset = true;
						SpeedX = 0f;
						velocity.x = 0f;
						runningBounce = false;
						cancelOldReaction = false;
                        if (!isVolante && jumpFalling)
                        {
                            jumpFalling = false;
                        }
                    }

				}
			//ESTE ELSE CANCELOLDREACTION ES PARA PODER PEGARLE MANUELITO Y SEGUIR REBOTANDO
			}
            else if (!endReactionAirReset)
            {
				// A newer reaction leaves this bounce to stop sideways motion and clear
				// cancelOldReaction, so the newly started chain can keep bouncing.
				SpeedX = 0f;
				velocity.x = 0f;
				runningBounce = false;
				cancelOldReaction = false;
			}
		} else {
			// Volante characters hand the end of the reaction to movesVolador; enemies also resume
			// their BarraMentalPausada bar.
			GetComponent<movesVolador> ().endReactionCabezita (0f);
            if (this.gameObject.name != "RandallCC") {
                IObj.GetComponent<EnemyStateControllerBase>().BarraMentalPausada = false;
            }
		}
	}

	IEnumerator desliceReactionX(object[] paramsReaction)
	{
		// Reads the slide speed from index 3; indices 0 and 2 are passed on unchanged if the slide
		// restarts a fall. MaxVelX caps the ground deceleration below.
		float velDesplazaInX = (float)paramsReaction [3];
		float MaxVelX = Mathf.Abs((float)paramsReaction [3]);
		float newVelX = (float)paramsReaction [3];
		// The first phase lasts while runningBounce is set, meaning a bounce is still in progress.
		while(!cancelOldReaction && newVelX != 0 && runningBounce && !inGrabOfChango)
		{
            // The sign of the slide follows the sprite's x scale, so a wall flip that mirrors the
            // sprite also reverses the slide.
            newVelX = velDesplazaInX * _randall.transform.localScale.x;
			SpeedX = newVelX;
			// Same two-ray wall test as in jumpDwbyReaction: side contact with no "Piso" floor
			// under either edge reverses the slide and damps it by factorCollisionInReactionX.
			if (controller.collisionFlags == CollisionFlags.Sides && newVelX != 0f && !isGrounded && !raysFloorHit) {
				//DOBLE RAYCAST
				bool raysColDown = false;
				Vector3 dirRay = Vector3.down;
				Vector3 pos = Vector3.zero;
				float distRay = 1;
				//BORDE DERECHO
				float distRay1 = 0f;
				pos = controller.transform.position;
				pos.x += transform.transform.localScale.x / 2;
				Ray ray1 = new Ray(pos, dirRay);//right
				RaycastHit hit1;

				if (Physics.Raycast(ray1, out hit1, distRay) && !hit1.collider.isTrigger && hit1.collider.name.StartsWith("Piso")) {
					raysColDown = true;
				}

				float distRay2 = 0f;
				pos = controller.transform.position;
				pos.x -= transform.transform.localScale.x / 2;
				Ray ray2 = new Ray(pos, dirRay);//right
				RaycastHit hit2;

				if (Physics.Raycast(ray2, out hit2, distRay) && !hit2.collider.isTrigger && hit2.collider.name.StartsWith("Piso"))
				{
					raysColDown = true;
				}

				if (!raysColDown)
				{
					if (newVelX > 0 )
					{
						directionRandy = -1;
						direction = -1;
						velDesplazaInX *= factorCollisionInReactionX;
                        _randall.transform.localScale = new Vector3(direction, 1, 1);
					}
					else if (newVelX < 0 )
					{
						directionRandy = 1;
						direction = 1;
						velDesplazaInX *= factorCollisionInReactionX;
                        _randall.transform.localScale = new Vector3(direction, 1, 1);
					}

				}

			}

			if (isGrounded || raysFloorHit) {
				if (runningBounce) {
					// On each grounded tick of a bounce the speed is multiplied by the factor
					// again; with a factor of 0.5, a speed of 8 becomes 4, then 2.
					velDesplazaInX *= factorCollisionInReactionX; // en el piso descelera mas rapido que en el aire
				}
			}
			velocity.x = -newVelX;

			yield return new WaitForFixedUpdate ();
		}

		// Recomputes the slide from the damped speed and the current facing before the ground
		// phase.
		newVelX = velDesplazaInX * _randall.transform.localScale.x;
		SpeedX = newVelX;

		// After bouncing ends on the floor, speed drops linearly by MaxVelX × 1.2 per second,
		// clamped so it never crosses zero; with MaxVelX 6 and a 0.02 s step it loses 0.144 per
		// step and stops in under a second.
		while(!cancelOldReaction && newVelX != 0f && !runningBounce && (isGrounded || raysFloorHit) && !inGrabOfChango)
		{
			if (newVelX > 0f)
			{
				newVelX -= MaxVelX * 1.2f * Time.fixedDeltaTime;
				newVelX = Mathf.Clamp (newVelX, 0f, MaxVelX);

			}
			if (newVelX < 0f)
			{
				
				newVelX += MaxVelX * 1.2f * Time.fixedDeltaTime;
				newVelX = Mathf.Clamp (newVelX, -MaxVelX, 0f);

			}
			// A steady downward push keeps the controller pressed to the floor while sliding.
			velocity.y = -25f; //poder trasponer rampas sin mucha mierda
			SpeedX = newVelX;
			velocity.x = -newVelX;
			yield return new WaitForFixedUpdate ();
		}

		//entonces seguimos rebotando si es que quedo en el aire
		if (!isGrounded && !raysFloorHit && !runningBounce && !inGrabOfChango)
		{
			// If the slide carried the body off the floor, it re-enters the airborne bounce state
			// and starts a fall from zero vertical speed.
			velocity.y = 0f;
			cancelDirection = false;
			pauseGravity = false;
			isGrounded = false;
			jumpActive = true;
			reactionActive = true;
			jumpFalling = false;
			releaseJumpActive = false;
			ledgeGrabbed = false;
			stopUpJump = false;
			releaseJumpActive = false;
			runningBounce = true;

			//ESTO ES PORQUE RUNNING BOUNCE NO HA SIDO ACTIVADO AQUI, ESO IMPLICA QUE NO SE ESTA VOLVIENDO A DEFINIR EN LA ANIMACION
			//EN ESOS CASOS SE AGREGO ESTO PARA CUIDARLO
			anim.SetInteger ("StateReaction", 2);
			anim.SetInteger ("BounceState", 2);

			object[] parmsSendReactionBounce = new object[] {paramsReaction[0], 0, paramsReaction[2], 0 };
			StartCoroutine ("bounceReactionYdown", parmsSendReactionBounce);
			//VELOCIDAD DE DESLICE
			if (newVelX != 0f) {
				SpeedX = newVelX;
				velocity.x = -newVelX;
				// A slide that still has speed starts a fresh desliceReactionX, so horizontal
				// motion continues through the new fall.
				object[] parmsSendReactionBounceX = new object[] {paramsReaction[0], 0, 0, newVelX };
				StartCoroutine ("desliceReactionX", parmsSendReactionBounceX);
			}
		}



	}


	IEnumerator bounceReactionYup(object[] paramsReaction)
	{
		//asi como en el jump 
		anim.SetInteger ("StateReaction", 2);
		anim.SetInteger ("BounceState", 1);
		// Index 3 holds the upward start speed; anything above 0.01 is first damped by
		// factorCollisionInReactionY.
		float _SpeedY = (float)paramsReaction [3];
		//pasaremos el valor de y into y YVEL DOWN ANTERIOR
		if (_SpeedY > 0.01f) {
			_SpeedY *= factorCollisionInReactionY;
		}

		float DecelerationNormal = AceleracionGeneral; //los que caen son como un meteoro

		// Clears jump, ledge and gravity-pause state so the bounce starts clean, and sets
		// runningBounce, which keeps desliceReactionX in its bounce phase.
		isGrounded = false;
		jumpActive = true;
		cancelDirection = false;
		pauseGravity =  false;
		ledgeGrabbed = false;
		anim.SetBool("LedgeGrabbed",false);
		jumpFalling = false;
		releaseJumpActive = false;
		stopUpJump = false;
		releaseJumpActive = false;
		runningBounce = true;

		// Upward speed falls linearly to 0.01 or below; for example 6 with a 0.4 decrease per step
		// lasts 15 steps.
		while(!cancelOldReaction && _SpeedY > 0.01f && !inGrabOfChango) {
			isGrounded = false;
			_SpeedY -= accY * Time.fixedDeltaTime * DecelerationNormal;
			velocity.y = _SpeedY;

			yield return new WaitForFixedUpdate ();
		}

		// At the top of the arc the descent starts from zero speed, with the reaction and id
		// passed on.
		object[] parmsSendReactionBounce = new object[] {paramsReaction[0], 0, paramsReaction[2], 0 };
		StartCoroutine ("bounceReactionYdown", parmsSendReactionBounce);

	}

	IEnumerator bounceReactionYdown(object[] paramsReaction)
	{
		anim.SetInteger ("StateReaction", 2);
		anim.SetInteger ("BounceState", 2);
		float _SpeedY = 0;
		float AccelerationNormal = AceleracionGeneral;

        bool cancelDwByGround = false;

        // Speeds up downward until DwSpeedOriginal, or stops early once the body touches ground.
        while(!cancelOldReaction && _SpeedY < DwSpeedOriginal && !cancelDwByGround && !inGrabOfChango)
		{
			_SpeedY += accY * Time.fixedDeltaTime * AccelerationNormal;
            UnityEngine.Mathf.Clamp(_SpeedY, 0f, DwSpeedOriginal);
            velocity.y = -_SpeedY;

			if (isGrounded || raysFloorHit) {
				cancelDwByGround = true;
			}

			yield return new WaitForFixedUpdate ();
		}

		// After reaching the speed limit, keeps falling at that speed until ground contact.
		while(!cancelOldReaction && !cancelDwByGround && !inGrabOfChango)
		{
			//MIENTRAS ESTE EN EL AIRE
			if (isGrounded || raysFloorHit) {
				cancelDwByGround = true;
			}

            UnityEngine.Mathf.Clamp(_SpeedY, 0f, DwSpeedOriginal);
            velocity.y = -_SpeedY;
            yield return new WaitForFixedUpdate ();

		}

		//ENTONCES SI ES MENOR REBOTA NUEVAMENTE
		if(!cancelOldReaction && cancelDwByGround)
		{
			// A landing faster than minVelYBounce (more negative) bounces again with the landing
			// speed; for example with minVelYBounce -8, landing at -10 bounces, while landing at
			// -5 goes to Espaldazo.
			if (velocity.y < minVelYBounce) {
				object[] parmsSendReactionBounce = new object[] {paramsReaction[0], 0, paramsReaction[2], Mathf.Abs(_SpeedY) };
				StartCoroutine ("bounceReactionYup", parmsSendReactionBounce);
			}else
			{
				//DIRECTAMENTE CAE Y ESPALDAZO
				if (raysFloorHit) {
						// Zero vertical speed on a ray floor hit, otherwise a -25 push to hold the
						// controller to sloped ground.
						velocity.y = 0f;
				}else{
						velocity.y = -25f; //poder trasponer rampas sin mucha mierda
				}
				jumpActive = false;
				runningBounce = false;
				anim.SetBool ("StateReactionDown", false);
				anim.SetBool ("StateReactionUp", false);
				anim.SetBool ("StateReactionWait", false);
				// *****CUANDO LLEGA A 0.433-->anim4
				object[] parmsSendReaction = new object[]{ paramsReaction[0]};
				StartCoroutine ("Espaldazo", parmsSendReaction);
			}
		}


	}
		

	IEnumerator ReboteWait(PeleaReacciones.reactionObject reaction, int countBounce, int idInfoReaccion)
	{
		// Clears particle effects, then holds the wait animation for TimeReboteWait seconds.
		hideFXparticles (string.Empty);
		float tStart = 0;
		float tEnd = reaction.TimeReboteWait;
		//ANIMACION DE ESPERA EN BOUNCERS
		anim.SetBool("StateReactionWait",true);
		// Time advances one physics step per iteration; a cancel, respawn or grab only shortens
		// the wait.
		while (tStart < tEnd && !cancelOldReaction && !respawnActive && !inGrabOfChango) {
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}
		object[] parmsSendReaction = new object[]{ reaction, countBounce, idInfoReaccion };
		// The next bounce starts after the wait even if it was cut short, with the updated
		// countBounce passed on.
		StartCoroutine ("jumpByReaction", parmsSendReaction);
	}

	IEnumerator Espaldazo(object[] paramsReaction)
	{
		// Floor-hit phase: plays state 4 for about 0.433 s (about 22 steps at a 0.02 s step) while
		// the body stays on the floor.
		PeleaReacciones.reactionObject reaction = (PeleaReacciones.reactionObject) paramsReaction [0];
		float tStart = 0;
		float tEnd = 0.43333334f;

		bool fastRecovery = false;

		anim.SetInteger ("BounceState", 3);
		anim.SetInteger ("StateReaction", 4); //espaldazo
		anim.SetInteger ("TypeReaction", 5); //rebote golpe caida
		hideFXparticles (string.Empty);

		// The floor-hit sound plays only when an audio source exists and audio is enabled.
		if (audios != null && audiosActive) {
			playAudioReactionAirRebote (reaction.TypeReaccion);
		}

        // Leaving the floor, a cancel, respawn, grab or a fast recovery request ends this phase
        // early.
        while(tStart < tEnd && !cancelOldReaction && !fastRecovery && !respawnActive && !inGrabOfChango && (isGrounded || raysFloorHit))
		{

            // While down, the object named RandallCC cannot be hit, while any other object stays
            // hittable.
            if (this.gameObject.name == "RandallCC")
            {
                myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
            }
            else
            {
                myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = true;
            }

			// poundPosibilty stays set through the floor phases; LoopAnima clears it.
			poundPosibilty = true;

			//ACCIONES DE ESPALDAZO
			//SOFT KNOCKDOWN----LE DAN LEVANTES MUY RAPIDO
			if (reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Soft_Knockdown && IObj.ButtonValueDown_jump && this.gameObject.name=="RandallCC") {
				// For the RandallCC player on a Soft_Knockdown, pressing jump requests the fast
				// recovery path.
				fastRecovery = true;
			}

			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}

		// Waits for desliceReactionX to bring SpeedX to zero while grounded.
		while(SpeedX != 0 && (isGrounded || raysFloorHit) && !cancelOldReaction) {
            if (this.gameObject.name == "RandallCC")
            {
                myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
            }
            else
            {
                myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
            }
            yield return new WaitForFixedUpdate ();
		}
		//SI de cumple la siguiente linea, quiere decir que el metodo de reaccion se llamo de nuevo, luego ya despues de esto si puedo proceder a la recuperacion de pie del enemigo
		while (!isGrounded && !raysFloorHit) {
			// Holds the sequence while the body is airborne, so recovery starts only after it
			// lands again.
			yield return new WaitForSeconds (Time.fixedDeltaTime);
		}
		//pasamos al ultimo y mas largo estado de espaldazo
		if (!cancelOldReaction && !fastRecovery) {
			object[] parmsSendReaction = new object[]{ reaction };
			StartCoroutine ("LoopAnima", parmsSendReaction);
		}
		if (fastRecovery) {
			// A fast recovery skips LoopAnima and RecoveryAnima and runs fastRecoveryFN instead.
			StartCoroutine(fastRecoveryFN());
		}
	}

	IEnumerator ReboteAnima(object[] paramsReaction)
	{
		// Floor-hit phase like Espaldazo that also pushes the body sideways at VelReboteAnima for
		// the first TimeVelReboteAnima seconds; the jump check here has no object-name condition.
		PeleaReacciones.reactionObject reaction = (PeleaReacciones.reactionObject)paramsReaction [0];
		float tStart = 0;
		float tEnd = 0.43333334f;
		bool fastRecovery = false;
		anim.SetInteger ("StateReaction", 4); //espaldazo
		hideFXparticles (string.Empty);

		if (audios != null && audiosActive) {
			playAudioReactionAirRebote (reaction.TypeReaccion);
		}

		while(tStart < tEnd && !cancelOldReaction && !fastRecovery && !respawnActive && !inGrabOfChango)
		{
			poundPosibilty = true;

			//ACCIONES DE ESPALDAZO
			if (tStart < reaction.TimeVelReboteAnima) {
				// A negative push needs canMoveLimitRight and a positive one needs
				// canMoveLimitLeft; otherwise, or with a zero push, the body stays still.
				if (reaction.VelReboteAnima * directionRandy < 0f) {
					if (canMoveLimitRight) {
					SpeedX = reaction.VelReboteAnima * directionRandy;
					velocity.x = -SpeedX;
					} else {
						SpeedX = 0f;
						velocity.x = SpeedX;
					}
				} else if (reaction.VelReboteAnima * directionRandy > 0f) {
					if (canMoveLimitLeft) {
					SpeedX = reaction.VelReboteAnima * directionRandy;
					velocity.x = -SpeedX;
					} else {
						SpeedX = 0f;
						velocity.x = SpeedX;
					}
				}else{
					SpeedX = 0f;
					velocity.x = SpeedX;
				}
			} else {
				velocity.x = 0;
				SpeedX = 0f;
			}
			//SOFT KNOCKDOWN----LE DAN LEVANTES MUY RAPIDO
			if (reaction.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Soft_Knockdown && IObj.ButtonValueDown_jump ) {
				fastRecovery = true;
			}

			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}
		// Sideways motion is always cleared after this phase.
		velocity.x = 0;
		SpeedX = 0f;
		//pasamos al ultimo y mas largo estado de espaldazo
		if (!cancelOldReaction && !fastRecovery ) {
			object[] parmsSendReaction = new object[]{ reaction };
			StartCoroutine ("LoopAnima", parmsSendReaction);
		}
		if (fastRecovery) {
			StartCoroutine(fastRecoveryFN());
		}
	}

	IEnumerator LoopAnima(object[] paramsReaction)
	{

		// Holds the loop animation state 7 for 0.0167 s, which at a 0.02 s step is one iteration,
		// then hands off to RecoveryAnima unless cancelled.
		PeleaReacciones.reactionObject reaction = (PeleaReacciones.reactionObject) paramsReaction [0];
		float tStart = 0;
		float tEnd = 0.016666668f; //tiempo en que se toma por un frame

		if (this.gameObject.name != "RandallCC") {
			myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = true;
		} else {
			myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = false;
		}
		//CAMBIAMOS A LOOOP IDLE
		anim.SetInteger ("StateReaction", 7); //Loop
		//LOOP EN ESPALDAZO MIENTRAS TIEMPO LO INDIQUE
		while(tStart < tEnd && !cancelOldReaction && !respawnActive && !inGrabOfChango)
		{
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}

		// From here the body can no longer be hit by a pound.
		poundPosibilty = false;

		//pasamos al ultimo y mas largo estado de espaldazo
		if (!cancelOldReaction) {
			object[] parmsSendReaction = new object[]{ reaction };
			StartCoroutine ("RecoveryAnima", parmsSendReaction);
		}

	}

	IEnumerator RecoveryAnima(object[] paramsReaction)
	{
		// A player with no life left, as opposed to an enemy, skips the recovery: reaction flags
		// are cleared, Idle plays and damageKillRandall runs.
		if (LifeGauge.CurrentValue <= 0f && !ThisIsAnEnemy) {
			anim.SetBool ("ReactionAir",false);
			anim.SetBool ("ReactionActive",false);
			reactionActive = false;
			_reaccionandoUppercutEnemigo = false;
            anim.Play("Idle");
        //El random muere y se reinicia el nivel
		damageKillRandall ();
			yield break;
		}

		// Plays the recovery animation (state 8) for about 0.683 s with locomotion and joystick
		// input cleared, so the stand-up is not interrupted by movement.
		PeleaReacciones.reactionObject reaction = (PeleaReacciones.reactionObject) paramsReaction [0];
		float tStart = 0;
		float tEnd = 0.68333334f;

		if (this.gameObject.name != "RandallCC") {
			myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = true;
		} else {
			myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = false;
		}

		accActive = false;
		decActive = false;
		anim.SetInteger ("StateReaction", 8);
		anim.SetFloat ("TypeMotion", 0f);
		anim.SetBool ("LocomotionActive", false);
		anim.SetFloat ("SpeedMotion", 0f);
		anim.SetFloat ("FrameMotion", 0f);
		_frameIn = 0;
		_frameOut = 0;
		_frameLoop = 0;
		joystickLeftActive = false;
		joystickRightActive = false;

		while(tStart < tEnd && !cancelOldReaction && !respawnActive && !inGrabOfChango)
		{
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();

		}

		// After the wait, movement, animator locomotion values and frame counters are cleared
		// again, because input may have set them during the animation.
		accActive = false;
		decActive = false;
		joystickLeftActive = false;
		joystickRightActive = false;
		SpeedX = 0f;
		velocity.x = 0f;
		anim.SetFloat ("TypeMotion", 0f);
		anim.SetBool ("LocomotionActive", false);
		anim.SetFloat ("SpeedMotion", 0f);
		anim.SetFloat ("FrameMotion", 0f);
		_frameIn = 0;
		_frameOut = 0;
		_frameLoop = 0;

		//VOLVEMOS A APLICAR EL CONTROL DE COLISION DE PARED SI NO SE DESACTIVA...
		anim.SetBool ("WallCollisionActive", false);
		anim.SetBool ("CrouchActive", false);
		if (!isGrounded) {
			anim.SetBool ("A_grounded", false);
		}
		anim.SetBool ("ReactionAir",false);
		anim.SetFloat ("TypeCrouch", 0f);
		anim.SetFloat ("FrameCrouch", 0f);
		// Every object gets its hurtbox back once recovery ends.
		myHurtBox.GetComponent<hurtBox_a_randall> ()._enabled = true;
		_reaccionandoUppercutEnemigo = false;
		anim.SetBool ("StateReactionDown",false);
		anim.SetBool ("StateReactionUp",false);
		anim.SetBool ("StateReactionWait",false);
		anim.SetBool ("ReactionActive",false);
		//CUANDO TERMINA LA RECUPERCACION SE PONE FALSE Y DEFINITIVO NO EXISTE MAS
		hitGolpeInAir = false;
		// Clears all reaction state, including cancelOldReaction and the first-hit type, so the
		// next hit starts a new chain.
		underMentalReaction = false;
		runningSTUN = false;
		runningBounce = false;
		reactionActive = false;
		cancelOldReaction = false;
		stateFirstGolpe = PeleaReacciones.reactionObject.GolpeType.Nulo;
		idEnemy = 0;

		_reaccionandoUppercutEnemigo = false;

		// Life is checked again because it may have dropped to zero during the recovery wait.
		if (LifeGauge.CurrentValue <= 0f && !ThisIsAnEnemy) {
		//El random muere y se reinicia el nivel
		damageKillRandall ();
		}
		// Enemies resume their BarraMentalPausada bar once standing.
		if (this.gameObject.name != "RandallCC") {
			IObj.GetComponent<EnemyStateControllerBase> ().BarraMentalPausada = false;
		}


		//DIG FASES
		if(isSpider && PLAYERCONTROLLED && !spiderUnderGround && !reactionActive && faseDig == 1 && endFase1){
			//TERMINAMOS DE ESCUPIR Y VA AJUNTANDO TELARAÑA CON UNA ANIMACION
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
			// A player-controlled spider above ground in dig phase 1 with fase 1 ended continues
			// into DigFasesIn with its hurtbox off.
			StartCoroutine(DigFasesIn());
		}

		// Invincibility ends only after the full recovery.
		IsInvencible = false;

	}


	

	public void randallHitToEnemy(PeleaReacciones.reactionObject reaction)
	{
		
	}

	/// <summary>
	/// Linear, case-sensitive scan of the animator's parameters; it lets callers skip setting a
	/// parameter the controller lacks.
	/// </summary>
	public bool ContainsParam (Animator _Anim, string _ParamName) {
		foreach (AnimatorControllerParameter param in _Anim.parameters)
			if (param.name == _ParamName) return true;

		return false;
	}

	/// <summary>
	/// Aborts the current attack, unless ANIM is "platformJump".
	/// </summary>
	public void cancelAnyGolpe()
	{
		if (ANIM == "platformJump")	return;
		// Air attacks also clear their landing and in-air hit flags.
		if (ANIM == "fierceAirPound" || ANIM == "especialAir") {
			endDown = false;
			hitGolpeInAir = false;
		}


		// The jump-recovery cancel flag is set only when the fight component allows it and the
		// animator defines that parameter.
		if (_fightComponent.canCancelToAirRecovery)	if (ContainsParam (anim, "CancelToJumpRecovery"))	anim.SetBool ("CancelToJumpRecovery", true);

		anim.SetBool ("FightActive", false);

		// Removes the current attack's key, marks the animation for change and resets its phases
		// before the attack speed is zeroed.
		removeKey (ANIM);

		changeAnima = true;

		resetFasesAnima ();

		SpeedXGolpes = 0f;

		// The hit box is collapsed to zero scale at the local origin, so it can no longer register
		// hits.
		triggerHitBox.transform.localPosition = Vector3.zero;
		triggerHitBox.transform.localScale = Vector3.zero;

	}
		

}
