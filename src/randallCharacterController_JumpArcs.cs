/*
 * Drives the character's vertical movement one fixed step at a time through coroutines that write
 * the shared velocity vector: a gravity-slowed rise (jumpUp), a faster deceleration after an early
 * release (jumpRelease), a fall (jumpDw), a hop with a weightless hold, and a backward dash arc.
 * Rising coroutines hand off to jumpDw when they finish. Each start of jumpDw first stops the
 * coroutine held in jumpDown and stores the new one there. Wall contact starts a hold timer
 * (timerCanParkour) that pins vertical speed and then chooses a fall, a brake or a penalty.
 * collisionsTypes turns the CharacterController collision flags and ray results into grounded,
 * wall and ceiling state, and TopeTecho cuts a rise when the head hits a ceiling. State moves
 * between these through flags such as jumpActive, releaseJumpActive, jumpFalling, isGrounded and
 * canParkourTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class randallCharacterController : MonoBehaviour {
	/// <summary>
	/// Exposes the jumpDown handle. If something else replaces it without stopping the old fall,
	/// two jumpDw loops could write velocity.y in the same step.
	/// </summary>
	public Coroutine JumpDownCoroutine {
		get{ return jumpDown;}
		set{ jumpDown = value;}
	}
	/// <summary>
	/// velInit is the starting upward speed. Each unpaused step subtracts accY * fixedDeltaTime *
	/// AceleracionGeneral from it. For example, velInit 10, accY 30, AceleracionGeneral 1 and a
	/// step of 0.02 remove 0.6 per step, so the speed drops to -0.2 on step 17 and the loop exits.
	/// tMinJump is the earliest time at which a cut is honoured, and tFinal sets where
	/// bufferNewJump turns on.
	/// </summary>
	IEnumerator jumpUp(float tFinal, float tMinJump, float velInit) {
		Vector3 posController = controller.transform.position;
		if (GetComponent<HeightMaskTick>()) {
			GetComponent<HeightMaskTick>().EnableMask(true);
		}
		// Clears floor-ray results and the crouch platform counter left over from standing before
		// the character leaves the ground.
		jumpUpShared = false;
		raysFloorHit = false;
		newDistanceHitRay = 0;
		oldDistanceHitRay = 0;
		platIgnoringInCrouch = 0;
		// Here the wall hitter is enabled only for non-vertical jumps. After the loop it is
		// enabled in every case.
		if (someJumpVert == false) {
			hitterWall.GetComponent<Collider>().enabled = true;
		}
		anim.SetBool ("UploadCorner", false);
		anim.SetBool ("CrouchActive", false);
		anim.SetFloat ("TypeCrouch", 0); 
		anim.SetFloat ("FrameCrouch", 0); 
		float tStart = 0;
		float valStart = 1.0f;
		float valChange = 0.0f;
		float count = 0;
		float ease = 0;
		minJump = tMinJump;
		float accumulatedTime = 0;
		float fixedFrameTime = Time.fixedDeltaTime;
		releaseJumpActive = false;
		noMinJump = false;
		stopUpJump = false;
		float totFrame = tFinal * FPS;
		timerVertical = false;
		// When airborne but not yet marked as falling, the object named RandallCC detaches from
		// any platform parent. Any other object with an initialised enemy controller is parented
		// to that enemy's MyParent instead.
		if (jumpFalling == false && isGrounded == false) {
			if (gameObject.name == "RandallCC") {
				transform.parent.parent = null;
				plataformContainer = null;
			}
			else if (IObj.GetComponent<EnemyStateControllerBase> ().EnemigoInicializado) {
				transform.parent.parent = IObj.GetComponent<EnemyStateControllerBase> ().MyParent;
				plataformContainer = IObj.GetComponent<EnemyStateControllerBase>().MyParent;
			}
		}
		float Dist = transform.position.y;
		if (gameObject.name == "RandallCC") {
			Debug.DrawLine (controller.transform.position - Vector3.one / 4, controller.transform.position, Color.white, 6);
		}
		int _frame = 0;
		float _SpeedY = velInit;
		// The string overload of StopCoroutine only stops a collisionInWallRise that was started
		// by name.
		StopCoroutine ("collisionInWallRise");
		anim.SetBool ("WallCollisionActive", false);
		while (_SpeedY > 0.01f && releaseJumpActive == false
			&& pauseGravity == false && respawnActive == false
			&& hitGolpeInAir == false) {
			jumpActive = true;
			anim.SetFloat ("FrameJumpUp", _frame);
			anim.SetFloat ("JumpUpDown", 0);
			// During pauseStateByReaction both axes are held at zero, while tStart and the
			// animation frame stay where they are.
			if (!pauseStateByReaction) {
				// A hit stop or grab freezes the rise and sets stopUpJump. Because the cut test
				// below also requires no hit stop or grab, the cut fires on the first free step
				// once tStart is past minJump.
				if (!hitStop && !hitGrab) {//Tiempo real o no
					_SpeedY -= accY * Time.fixedDeltaTime * AceleracionGeneral;
					velocity.y = _SpeedY;
					_frame++;
				} else {
					velocity.y = 0;
					stopUpJump = true;
				}

				if (hitStop == false && hitGrab == false)
					tStart += fixedFrameTime;

				if (someJumpVert) {
					direction = _randall.transform.localScale.x;
					timerVertical = true;
					timeCanParkour = timerInWallParVertical + 0.001f;
				} else {
					timeCanParkour = timerInWallNormal;
				}



				// bufferNewJump is true only during the last TimeBufferNewJump seconds of a
				// vertical wall jump. For example, with tFinal 0.5 and a buffer of 0.1, it turns
				// on from tStart 0.4.
				if (someJumpVert) {
					if (tStart >= tFinal - TimeBufferNewJump) {
						bufferNewJump = true;
					} else {
						bufferNewJump = false;
					}
				} else {
					bufferNewJump = false;
				}

				//Corte de Salto
				if (!hitStop && !hitGrab && tStart > minJump) {
					// Cut: during parry, pound or grab animations, or when already falling,
					// vertical speed is dropped to zero. Otherwise the current velocity.y goes to
					// jumpRelease. Setting releaseJumpActive ends this loop at its next check, so
					// from then on the release is the only coroutine rising the character.
					if (stopUpJump == true || _stopDispatchJump == true) {
						if (ANIM == "parryAir" || ANIM == "fierceAirPound" || ANIM == "GrabAirOk") {
							velocity.y = 0;
							_SpeedY = 0;
						} else if (jumpFalling) {
							velocity.y = 0;
							_SpeedY = 0;
						}
						noMinJump = true;
						jumpActive = false;
						tStart = tFinal;
						releaseJumpActive = true;
						stopUpJump = false;
						_stopDispatchJump = false;
						StartCoroutine (jumpRelease (velocity.y));
					}
				}
			} else {
				velocity.y = 0;
				velocity.x = 0;
				SpeedX = 0;
			}
			yield return new WaitForFixedUpdate ();
		}
		isJumpFromLedgeSolo = false;
		// If both impulse flags are set, the wall probe runs twice.
		if (parkImpulse) {
			rayParkourVertical ();
		}
		if (vertImpulse) {
			rayParkourVertical ();
		}
		someJumpVert = false;
		hitterWall.GetComponent<Collider>().enabled = true;
		stopUpJump = false;
		if (pauseGravity == false) {
			if (jumpActive)
				jumpActive = false;

			// A fall starts here only when no release took over, because jumpRelease starts its
			// own fall when it ends. In the parkour branch the fall is skipped while
			// doReboteHorizontalRandyEnemy is set.
			if (releaseJumpActive == false) {
				if (jumpParkour == false) {
					if (jumpDown != null) StopCoroutine(jumpDown);
					jumpDown = StartCoroutine (jumpDw(0,-1,false));
				} else if(doReboteHorizontalRandyEnemy == false){
					jumpActive = false;
					if (jumpDown != null)
						StopCoroutine(jumpDown);
					jumpDown = StartCoroutine (jumpDw(0,-1,false));
				}
			}
		}
		// A queued jump fires at once if a wall is still touchable. The queue flag is cleared
		// whether or not it fires.
		if (_dispatchNewJump && canParkour == true) {
			countPV = 1;
			jumpEfective (false, 0,0);
			jumpActive = true;
			_dispatchNewJump = false;
		}
		_dispatchNewJump = false;
		restartTime = true;
		parkImpulse = false;
		vertImpulse = false;
	}
	/// <summary>
	/// Continues a cut rise with gravity multiplied by factorReleaseAceleracion. For example, vel
	/// 6, accY 30, AceleracionGeneral 1, factor 2 and a step of 0.02 remove 1.2 per step, which
	/// reaches zero in 5 steps. Starting a new jump sets jumpActive, and that ends this loop.
	/// </summary>
	IEnumerator jumpRelease (float vel) {
		if (ANIM == "parryAir" || ANIM == "fierceAirPound" || ANIM == "GrabAirOk") {
			vel = 0;
			velocity.y = 0;
		}
		float _SpeedY = vel;
		releaseJumpActive = true;
		while (_SpeedY > 0.01f
			&& velocity.y > 0
			&& pauseGravity == false
			&& releaseJumpActive == true
			&& respawnActive == false
			&& hitGolpeInAir == false
            && !jumpActive
            && ANIM != "parryAir") {
			if (!pauseStateByReaction) {
				_SpeedY -= accY * Time.fixedDeltaTime * (AceleracionGeneral * factorReleaseAceleracion);
				velocity.y = _SpeedY;
			} else {
				velocity.y = 0;
				velocity.x = 0;
			}
			if (ANIM == "fierceAirPound" || ANIM == "GrabAirOk") {
				_SpeedY = 0;
				velocity.y = _SpeedY;
			}
			yield return new WaitForFixedUpdate ();
		}
		//Es importante que el release termine.
		if (pauseGravity == false) {
			releaseJumpActive = false;
			if (canParkourTime == true || canParkour == true) {
				if (jumpActive == true) {
					jumpActive = false;
					jumpFalling = false;
				}

				if (jumpDown != null)
					StopCoroutine(jumpDown);
				jumpDown = StartCoroutine (jumpDw(0,-1,false));
			} else if (jumpActive == false) {
				if (jumpDown != null)
					StopCoroutine(jumpDown);
				jumpDown = StartCoroutine (jumpDw(0,-1,false));
			}
		}
	}
	/// <summary>
	/// Falls in two phases. The first accelerates downward by _accY, clamped to ±_limitSpeedY. The
	/// second holds that speed until a landing or a new action. The magnitude of initVel gives the
	/// starting downward speed, and its sign is ignored. A flipped Y scale negates the starting
	/// speed.
	/// </summary>
	public IEnumerator jumpDw(float initVel = 0, float indiceAnima = -1, bool noTransition = false) {
		if (releaseJumpActive == true) {
			releaseJumpActive = false;
		}
		noActionInJumpIn = false;
		float tStart = 0;
		float tFinal = timeJumpDw;
		float valStart = Mathf.Abs (initVel);
		float valChange = DwSpeed;
		float fixedFrameTime = Time.fixedDeltaTime;
		float totFrame = tFinal * 60;
		jumpFalling = true;
		// velocity.y takes the starting speed before the first step, so the character already
		// moves on the frame the fall begins.
		velocity.y = -Mathf.Abs (initVel);
		extraTimePoundActive = false;
		float extraTimePound = 0;
		float tStartSecond = 0;
		int _frame = 0;
		float transitionUpDown = 0;
		bool transitionActive = true;
		// For TypeJump 5, 6 and 7 the up-to-down blend stays at 0. For a non-player object with
		// TypeJump 1, noTransition starts the blend at 1.
		if (anim.GetFloat ("TypeJump") == 5 ||
			anim.GetFloat ("TypeJump") == 6 ||
			anim.GetFloat ("TypeJump") == 7) {
			transitionActive = false;
		}
		if (gameObject.name != "RandallCC" && anim.GetFloat ("TypeJump") == 1) {
			noTransition = true;
		}
		if (noTransition) {
			transitionUpDown = 1;
		}
		float _SpeedY = Mathf.Abs(initVel) * -1 * _randall.transform.localScale.y;
		float _limitSpeedY = DwSpeed;
		if (limitArea != null && limitArea.activeInHierarchy == false) {
			limitArea.SetActive (true);
		}
		// The same detach or reparent as in jumpUp, except that the player keeps its parent while
		// a ledge is grabbed.
		if (isGrounded == false && raysFloorHit == false) {
			if (gameObject.name == "RandallCC") {
				if (transform.parent.parent != null) {
				}
				if (ledgeGrabbed == false && transform.parent.parent != null) {
					transform.parent.parent = null;
					plataformContainer = null;
				}
			}
			else if (IObj.GetComponent<EnemyStateControllerBase> ().EnemigoInicializado) {
				transform.parent.parent = IObj.GetComponent<EnemyStateControllerBase> ().MyParent;
				plataformContainer = IObj.GetComponent<EnemyStateControllerBase>().MyParent;
			}
		}
		float _accY = accY;
		// When isMinero is set and the Y scale is negative, gravity is reversed so the speed grows
		// upward.
		if (isMinero) {
			if (_randall.transform.localScale.y < 0)
				_accY = -_accY;
		}
		// With a positive DwSpeed, a downward speed is clamped at -_limitSpeedY and never fails
		// _SpeedY < _limitSpeedY. Under normal gravity this phase therefore lasts until a flag
		// changes, such as a landing, a wall hold, a new jump or braking. Under reversed gravity
		// it ends when the speed reaches +_limitSpeedY.
		while (_SpeedY < _limitSpeedY && isGrounded == false && canParkourTime == false
			 && jumpActive == false && pauseGravity == false && inFrenado == false
			 && raysFloorHit == false && respawnActive == false
			 && hitGolpeInAir == false && endDown == false && RunningOnWall == false
			) {
			if (!pauseStateByReaction) {
				// Entering a fall clears all parkour jump flags.
				if (jumpParkour) {
					jumpParkour = false;
					jumpParkourVertical = false;
					someJumpVert = false;
				}

				if (hitStop == false && hitGrab == false) {//Tiempo real o no
					if (extraTimePoundActive == false) {//La pausa de la anima del pound
						_SpeedY -= _accY * Time.fixedDeltaTime * AceleracionGeneral;
							if (_SpeedY < -_limitSpeedY)
								_SpeedY = -_limitSpeedY;
							else if (_SpeedY > _limitSpeedY)
								_SpeedY = _limitSpeedY;
						velocity.y = _SpeedY;
						tStart += Time.fixedDeltaTime;
						_frame++;
						// The blend grows by 0.2 per unpaused step, so it reaches about 1 after
						// five steps.
						if (transitionActive == true && transitionUpDown < 1) {
							transitionUpDown += 0.2f;
						}
					} else {//Pausa de la anima del pound
						velocity.y = 0;
						if (tStartSecond >= extraTimePound) {
							extraTimePoundActive = false;
						}
						tStartSecond += Time.fixedDeltaTime;
					}
				} else {
					velocity.y = 0;
				}

				anim.SetFloat ("FrameJumpDw", _frame);
				if (transitionActive) {
					anim.SetFloat ("JumpUpDown", transitionUpDown);
				} else {
					anim.SetFloat ("JumpUpDown", 0);
				}
				// During a hop the facing stays fixed. Otherwise a pending brake direction is
				// applied once and then consumed.
				if (ANIM == "hop") {

				} else if (changeDirInFrenado && DirInFrenadoActive && DirInFrenado != 0) {
						_randall.transform.localScale = new Vector3 (DirInFrenado, _randall.transform.localScale.y, 1);
						direction = DirInFrenado;
						DirInFrenadoActive = false;
				}
				ANIM_NAME = "jump";
                // Floor rays mark the character as grounded, and that ends this loop at its next
                // check.
                if (raysFloorHit || raysFloorHitUp) {
					velocity.y = 0;
					isGrounded = true;
				}
			} else {
				velocity.y = 0;
				velocity.x = 0;
			}
			yield return new WaitForFixedUpdate ();
		}
		// Second phase: constant speed, with the fall frame capped at 48. Unlike the first phase,
		// this loop does not test pauseGravity, and it stops when a release starts.
		while (isGrounded == false 
			&& isGroudedVolante == false
			&& hitGolpeInAir == false
			&& endDown == false
			&& reactionActive == false
			&& !jumpActive
			&& !inFrenado
			&& releaseJumpActive == false
            && !RunningOnWall
            ) {

			if (hitStop || hitGrab || pauseStateByReaction) {
				velocity.y = 0;
			} else {
				if (extraTimePoundActive == false) {
					velocity.y = _SpeedY;
					if (_frame < 48) {
						_frame++;
					}
					anim.SetFloat ("FrameJumpDw", _frame);
				} else {
					velocity.y = 0;
					if (tStartSecond >= extraTimePound) {
						extraTimePoundActive = false;
					}
					tStartSecond += Time.fixedDeltaTime;
				}
			}
			yield return new WaitForFixedUpdate ();
		}
		// Restores the fall time and speed limit, so any change a caller makes to them applies to
		// one fall only.
		timeJumpDw = timeJumpDwOriginal;
		DwSpeed = DwSpeedOriginal;
		// While grounded with the pound pause still active, waits for tStartSecond to reach
		// extraTimePound.
		while (isGrounded == true && extraTimePoundActive == true && hitGolpeInAir == false && endDown == false) {
			if (tStartSecond >= extraTimePound) {
				extraTimePoundActive = false;
			}
			tStartSecond += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}
		// When a hit in the air or endDown stops the fall, both axes are zeroed and the animator
		// is left at the end of the fall blend.
		if (hitGolpeInAir || endDown) {
			anim.SetFloat ("FrameJumpDw", 0);
			anim.SetFloat ("JumpUpDown", 1);
			velocity.y = 0;
			velocity.x = 0;
			jumpFalling = false;
		}
		changeDirInFrenado = false;
		yield break;
	}
	/// <summary>
	/// Moves the hop through three stages: a gravity-slowed rise that also moves sideways at
	/// xSpeedHopStart, a hold with zero vertical speed and xSpeedHopContinue for up to tNoGravity,
	/// and then a fall. Both the rise and the hold end early unless the current attack is named
	/// dash or hop.
	/// </summary>
	IEnumerator jumpHop(float tFinal, float tMinNoGravity, float tNoGravity, float velInit) {
		if (cancelHop) {
			cancelHop = false;
		}
		raysFloorHit = false;
		if (someJumpVert == false) {
			hitterWall.GetComponent<Collider>().enabled = true;
		}
		float tStart = 0;
		float valStart = 1.0f;
		float valChange = 0.0f;
		float ease = 0;
		releaseJumpActive = false;
		startPosHop = transform.position.y;
		// Forces an upright Y scale and the facing from getDirection before the hop starts.
		_randall.transform.localScale = new Vector3 (getDirection(), 1, 1);
		float totFrame = tFinal * FPS;
		int _frame = 0;
		anim.SetFloat ("TypeJump", 8);
		anim.SetFloat ("JumpUpDown", 0);
		anim.SetFloat ("FrameJumpUp", 0);
		anim.SetFloat ("FrameJumpDw", 0);
		float _SpeedY = velInit;
		isGrounded = false;
		while (_SpeedY > 0.01f
			&& respawnActive == false && cancelHop == false && reactionActive == false) {
			if (currentGolpe != null) {
				if (currentGolpe.NAME != "dash" && currentGolpe.NAME != "hop") {
					_SpeedY = 0;
				}
			} else {
				_SpeedY = 0;
			}

			anim.SetFloat ("FrameJumpUp", _frame);
			if (hitStop == false && hitGrab == false) {//Tiempo real o no
				
					_SpeedY -= accY * Time.fixedDeltaTime * AceleracionGeneral;
				velocity.y = _SpeedY;
				float velX = xSpeedHopStart;
				// The sign is applied twice, so velocity.x equals velX * directionRandy. For
				// example, velX 5 with directionRandy -1 gives SpeedX 5 and velocity.x -5.
				SpeedX = -(velX) * directionRandy;
				velocity.x = -SpeedX;
				_frame++;
					tStart += Time.fixedDeltaTime;

			} else {
				velocity.y = 0;
			}
			if (tStart > 0.083333336f) {//Tiene max 2 frames de tiempo para cancelar el hop
				canCancelHop = true;
			} else {
				canCancelHop = false;
			}
			yield return new WaitForFixedUpdate ();
		}
		canCancelHop = true;
		int oldFrame = _frame;
		limitHopY = true;
		tStart = 0;
		tFinal = tNoGravity;
		totFrame = tFinal * FPS;
		// The hold requires jumpActive, which this coroutine never sets, so the hold ends at once
		// unless the caller set it. stopUpJump ends it once tMinNoGravity has passed.
		while (tStart < tFinal
			&& jumpActive == true
			&& colWall == false
			&& colWallRise == false
			&& reactionActive == false
			&& cancelHop == false		
			) {
			if (currentGolpe != null) {
				if (currentGolpe.NAME != "dash" && currentGolpe.NAME != "hop") {
					tStart = tFinal;
				}
			} else {
				tStart = tFinal;
			}
			anim.SetFloat ("FrameJumpUp", _frame);
			velocity.y = 0;

			if (hitStop == false && hitGrab == false) {//Tiempo real o no
				float velX = xSpeedHopContinue;
				SpeedX = -(velX) * directionRandy;
				velocity.x =  -SpeedX;
				tStart += Time.fixedDeltaTime;
				_frame++;
			}
			//Corte de Salto cuanco supera el tiempo de gravedad anulada mos
			if (tStart > tMinNoGravity && stopUpJump == true) {
				tStart = tFinal;
			}
			yield return new WaitForFixedUpdate ();
		}
		// Clamps the hop's horizontal speed to MaxSpeed and switches to air acceleration and
		// deceleration before the fall.
		SpeedX = Mathf.Clamp (SpeedX, -MaxSpeed, MaxSpeed);
		velocity.x = -SpeedX;
		anim.SetBool ("hopActive", false);
		cancelHop = false;
		Acceleration = AccelerationJump;
		Deceleration = DecelerationJump;
		// Without a reaction, a fall starts only when gravity is not paused and no release is
		// running. With a reaction, a fall always starts.
		if (reactionActive == false) {
			stopUpJump = false;
			if (pauseGravity == false) {
				if (jumpActive)
					jumpActive = false;

				if (releaseJumpActive == false) {
					if (jumpParkour == false) {
						if (jumpDown != null) StopCoroutine(jumpDown);
						jumpDown = StartCoroutine (jumpDw(0,-1,false));
					}  else {
						jumpActive = false;
						if (jumpDown != null)
							StopCoroutine(jumpDown);
						jumpDown = StartCoroutine (jumpDw(0,-1,false));
					}
				}
			} 
		} else {
			jumpActive = false;
			if (jumpDown != null)
				StopCoroutine(jumpDown);
			jumpDown = StartCoroutine (jumpDw (0f, -1, false));
		}
		yield break;
	}
	/// <summary>
	/// Moves in an arc backward from the facing direction: velocity.x equals -velX *
	/// directionRandy, so velX 4 with directionRandy 1 gives -4. Vertical speed is velInit scaled
	/// by a linear ease with start 1 and change -1 over tFinal. The arc ends at tFinal or on wall
	/// contact.
	/// </summary>
	public IEnumerator jumpBackDash(float tFinal, float velInit, float velX) {
		isGrounded = false;
		raysFloorHit = false;
		Acceleration = AccelerationRun;
		Deceleration = DecelerationRun;
		acc = MaxVelRunOriginal;
		cancelDirection = false;
		pauseGravity = false;
		ledgeGrabbed = false;
		jumpFalling = false;
		releaseJumpActive = false;
		jumpActive = true;
		stopUpJump = false;
		velocity.y = velInit;
		showFXRandall("FX2-Hop(In)", 1, 1);
		if (someJumpVert == false) {
			hitterWall.GetComponent<Collider>().enabled = true;
		}
		float tStart = 0;
		float valStart = 1.0f;
		float valChange = 0.0f;
		float ease = 0;
		releaseJumpActive = false;
		_randall.transform.localScale = new Vector3 (getDirection(), 1, 1);
		float totFrame = tFinal * FPS;
		int _frame = 0;
		anim.SetBool ("UploadCorner", false);
		anim.SetBool ("CrouchActive", false);
		anim.SetFloat ("TypeCrouch", 0); 
		anim.SetFloat ("FrameCrouch", 0); 
		anim.SetFloat ("JumpUpDown", 0);
		while (tStart < tFinal && colWall == false && colWallRise == false) {
			// During pauseStateByReaction, time stands still and velocity keeps its last value. In
			// this loop it is not zeroed.
			if (!pauseStateByReaction) {
				backDashRunning = true;
				anim.SetFloat ("FrameJumpUp", _frame);
				if (hitStop == false && hitGrab == false) {//Tiempo real o no
					ease = easeTypes.linearTween (tStart, valStart, (valChange - valStart), tFinal);
					velocity.y = ease * velInit;
					SpeedX = -(velX) * -directionRandy;
					velocity.x = -SpeedX;
					_frame++;
					tStart += Time.fixedDeltaTime;
				} else {
					velocity.y = 0;
					velocity.x = 0;
					SpeedX = 0;
				}
			}
			yield return new WaitForFixedUpdate ();
		}
		stopUpJump = false;
		if (jumpActive)
			jumpActive = false;

		if (releaseJumpActive == false) {
			if (jumpParkour == false) {
				if (jumpDown != null) StopCoroutine(jumpDown);
				jumpDown = StartCoroutine (jumpDw(0,-1,false));
			} else {
				jumpActive = false;
				if (jumpDown != null)
					StopCoroutine(jumpDown);
				jumpDown = StartCoroutine (jumpDw(0,-1,false));
			}
		}
	}
	/// <summary>
	/// Casts a 0.2-unit ray in the facing direction from 0.55 ahead of and 2 above the controller.
	/// A hit on an object named Pared while _newHitSidesFull is set triggers a wall collision.
	/// Otherwise, under parkImpulse, a wall hold starts with withX true.
	/// </summary>
	void rayParkourVertical() {//Al usar los impulsos le cambio el valor de la posicion de abajo arriba
		float dist = 0.2f;
		Vector3 pos,Direccion;
		pos = new Vector3 (controller.transform.position.x + 0.55f * directionRandy,controller.transform.position.y + 2f , 0f);		
		RaycastHit hit;
		Direccion = new Vector3(directionRandy ,0f , 0f);
		Ray ray = new Ray(pos, Direccion);
		if (Physics.Raycast (ray, out hit, dist)) {//Raycast happened
			if (hit.transform.gameObject.name != "Pared") {
				_newHitSides = false;
				//Para el impulso				
				if (parkImpulse) {
					canParkourTime = true;
					jumpActive = false;
					StartCoroutine (timerCanParkour (timeCanParkour, true));
				}
			} else if (_newHitSidesFull == true) {
                _newHitSides = true;
                jumpActive = false;
                collisionWallTrigger (_randall.transform.localScale.x, 0);

            } else if (parkImpulse) {
                canParkourTime = true;
				jumpActive = false;
				StartCoroutine (timerCanParkour (timeCanParkour, true));
			}
		} else {//No hit from raycast
				//Para el impulso
			_newHitSides = false;
			// With only vertImpulse set and no hit, the only effect is clearing _newHitSides.
			if (parkImpulse) {
				canParkourTime = true;
				jumpActive = false;
				StartCoroutine (timerCanParkour (timeCanParkour, true));
			}
		}
	}
	/// <summary>
	/// dirParkour always points away from the contact, and canParkour is always set. The hold timer
	/// starts only when a side flag is set, no hold is running, and there is no ledge grab or
	/// braking. A timeRandaAndEnemy of 0 means the current timeCanParkour is used.
	/// </summary>
	public void collisionWallTrigger(float dirCollision, float timeRandaAndEnemy = 0){
		dirParkour = dirCollision * -1;
		canParkour = true;
		if(_hitSides || _newHitSides || _newHitSidesFull)
		{
			if (canParkourTime == false 
				&& ledgeGrabbed == false && inFrenado == false) {
				if (timeRandaAndEnemy == 0) {
					StartCoroutine (timerCanParkour (timeCanParkour, false));
				} else {
					StartCoroutine (timerCanParkour (timeRandaAndEnemy, false));
				}
			}
		}
	}
	/// <summary>
	/// Plays the wall-settle animation for 0.1333 seconds. With a 0.02 step that is 7 steps,
	/// because 0.14 is the first time at or above 0.1333. For collision types 1, 2, 4, 5 and 6 that
	/// are already playing, the type and frame are left unchanged. Otherwise FrameCollision
	/// continues from its current value and stops being written at 9.
	/// </summary>
	IEnumerator playAnimaAcomodoInWall() { 
		float tStart = 0;
		float tEnd = 0.13333334f;
		bool anima = false;
		int _frame = 0;
		if (anim.GetBool ("WallCollisionActive") == true) {
			if (anim.GetFloat ("TypeCollision") == 4 ||
				anim.GetFloat ("TypeCollision") == 5 ||
				anim.GetFloat ("TypeCollision") == 6 ||
				anim.GetFloat ("TypeCollision") == 2 ||
				anim.GetFloat ("TypeCollision") == 1 ) {
				//No aplica
			}
			else {
				anima = true;
			}
		} else {
			anima = true;
		}
		if (anima) {
			anim.SetBool ("WallCollisionActive", true);
			if (RunningOnWall == false) {
				anim.SetFloat ("TypeCollision", 3);
			}
			_frame = (int)anim.GetFloat ("FrameCollision");
		}
		if(audios != null && audiosActive && uploadToFloorLedgeActive == false)
			audios.playSound (audios._audioWallGrab.nameAudio, true);
		AcomodoInWallAnimaActive = true;
		while (tStart < tEnd && respawnActive == false && isGrounded == false) {
			if (_frame < 9) {
				anim.SetFloat ("FrameCollision", _frame);
			}
			_frame++;
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}
		AcomodoInWallAnimaActive = false;
		if (isGrounded == true) {
			anim.SetBool ("WallCollisionActive", false);
		}
		yield break;
	}
	/// <summary>
	/// tStart advances only while velocity.y is at or below 0 with no release, and velocity.y is
	/// held at 0 meanwhile. The character is therefore pinned to the wall for tiempo seconds of
	/// such steps. Landing ends the hold at once.
	/// </summary>
	IEnumerator timerCanParkour(float tiempo, bool withX) {
		// The hold lasts tiempo, and tiempo chooses what follows it (timerInWallNormal,
		// timerInWallParVertical or timerInEnemyWall, compared below).
		canParkourTime = true;
		timerCanParkourNoX = withX;
		float newTime = Time.time + tiempo;
		float tStart = 0;
		float tEnd = tiempo;
		if (ledgeGrabbed == false && anim.GetBool ("RespawnActive") == false) {
			StartCoroutine (playAnimaAcomodoInWall ());
		}
		if (ledgeGrabbed == false) {
			if (gameObject.name == "RandallCC") {
				transform.parent.parent = null;
				plataformContainer = null;
			} else if (IObj.GetComponent<EnemyStateControllerBase> ().EnemigoInicializado) {
				transform.parent.parent = IObj.GetComponent<EnemyStateControllerBase> ().MyParent;
				plataformContainer = IObj.GetComponent<EnemyStateControllerBase>().MyParent;
			}			
		}
		bool cancelTimeCanParkour = false;
        while (tStart < tEnd && jumpActive == false && ledgeGrabbed == false
            && respawnActive == false && anim.GetBool ("RespawnActive") == false && cancelTimeCanParkour == false &&
            RunningOnWall == false) 
        {
            // This exit skips the reset below, so timeCanParkour, canParkour and canParkourTime
            // keep their values. It can only trigger if something else cleared canParkourTime.
            if (!canParkourTime && !colWall && !colWallRise && !canParkour
                && releaseJumpActive && velocity.y > 0 && Mathf.Abs (velocity.x) == MaxSpeed) {
				cancelTimeCanParkour = true;
				yield break;
			}
			if (isGrounded) {
				newTime = Time.time;
				tStart = tEnd;
			}
			if (velocity.y <= 0 && releaseJumpActive == false && cancelTimeCanParkour == false) {//Cuando el salto de pared es hacia abajo
				velocity.y = 0;
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate ();
		}
		timeCanParkour = timerInWallNormal;
		timerCanParkourNoX = false;
		timerVertical = false;
		if (anim.GetBool ("RespawnActive") == false) {
			if (ledgeGrabbed == false && RunningOnWall == false) {
				bool canDW = true;
				// No new fall starts when one is already heading down or a release is running, so
				// a fall or release already in progress is left undisturbed.
				if (jumpActive == false && jumpFalling == true && velocity.y < 0) {
					canDW = false;
				}
				if (releaseJumpActive == true) {
					canDW = false;
				}
				canParkour = false;
				canParkourRise = false;
				canParkourTime = false;
				if (canDW)
					jumpFalling = false;
				if (jumpActive == false && canDW == true) {
					if (jumpDown != null)
						StopCoroutine(jumpDown);
					jumpDown = StartCoroutine (jumpDw(0,-1,false));

				}
			}
			if (jumpActive == false && ledgeGrabbed == false) {
				// Because the tests run in order, if two timer fields hold the same value the
				// first match wins. For example, timerInEnemyWall equal to timerInWallNormal gives
				// the brake, not the penalty.
				if (tiempo == timerInWallNormal) {
					StartCoroutine (frenadoinWall (_randall.transform.localScale.x));

				} else if (tiempo == timerInWallParVertical) {
					StartCoroutine (frenadoinWall (_randall.transform.localScale.x));

				} else if (tiempo == timerInEnemyWall) {
					StartCoroutine (NoMoveSameDirection (_randall.transform.localScale.x, penaParkourEnemyTime, penaParkourEnemyImpulse));
				}
			}
		}
		yield break;
	}
	void OnCollisionEnter(Collision col) {
	}
	/// <summary>
	/// Reads the flags from the controller's last Move together with the ray results. Later blocks
	/// overwrite collisionType. For example, Sides|Below gives "Sides +", fails the exact Sides
	/// test, and ends as "Below" while the character is upright. Possession clears suelo and skips
	/// everything.
	/// </summary>
	public void collisionsTypes(){
		if (randyInPosesion) {
			suelo = string.Empty;
			return;
		}
		
		if (controller.collisionFlags == CollisionFlags.None) {//NO COLISIONES
			suelo = string.Empty;
			/*En la parte bajo del escenario con el random hay que se vuelve a grounded porque en el borde hay un punto que por la gravedad
			 * el floor mask lo detecta desapareciendo el isground este bloque salva cuando hay una caida encima y lo anterior se verifica*/
			if (raysFloorHit == false || raysFloorHitUp == true) {
				// While _canSaveSpawnPosition is set, grounded and wall state survive a step with
				// no contact.
				if (_canSaveSpawnPosition == false) {
					isGrounded = false;
					//Se coloco para que los muros detengan la gravedad con el colider a mano derecha inicial
					_hitSides = false;
					collisionType = "None";
					pushWall = false;
				}
			}
		}
		// A bitwise test, so any side contact counts, even together with floor or ceiling contact.
		// raysCurvesHit counts as a side as well.
		if((controller.collisionFlags & CollisionFlags.Sides) != 0 ||  raysCurvesHit){//PERLAS - PAREDES
			if (isGrounded) {
				_hitSides = false;
                _newHitSides = false;
            }
			collisionType = "Sides +";
			pushWall = true;
		}
		// An exact match: sides alone. Horizontal speed is zeroed unless ParedPlataformaIgnore is
		// nonzero, and a moving pushed object is released.
		if (controller.collisionFlags == CollisionFlags.Sides || raysCurvesHit) {//PAREDES
			pushWall = false;
			if (objPushOn != null) {
				if (objPushOn.velocity.x != 0) {
					cancelPushOn ();
				}
			}
			if (ParedPlataformaIgnore == 0) {
				velocity.x = 0;
				SpeedX = 0;
			}
			isGrounded = false;
			collisionType = "Sides";
		}
		bool verificarPisos = (((controller.collisionFlags & CollisionFlags.Below) != 0) || (raysFloorHit));
		if (verificarPisos) {//PISO $ ARRIBA DE TODO
			ParedPlataformaIgnore = 0;

			// A floor found by rays calls inGround(false). A floor found only by the flags calls
			// inGround(true), and only when suelo is non-empty. Both require an upright scale.
			if (!isVolante) {
				if (raysFloorHit) {
					if (_randall.transform.localScale.y > 0) {
						inGround (false);
					}
				} else {
					if (suelo != string.Empty) {
						if (_randall.transform.localScale.y > 0) {
							inGround (true);
						}
					}
				}
			}
			if (_randall.transform.localScale.y > 0)
				collisionType = "Below";
			
			randyMovingToCorner = false;
		}
		// A pure Above contact while rising matches both blocks, so TopeTecho runs twice. The
		// second call finds jumpActive and releaseJumpActive already cleared by the first call and
		// the jumpDw it started, so only one fall begins.
		if (!isMinero || _randall.transform.localScale.y > 0) {
			if (controller.collisionFlags == CollisionFlags.Above && velocity.y > 0) {//TECHO
				suelo = string.Empty;
				collisionType = "Above";
				TopeTecho ();
				ParedPlataformaIgnore = 0;
			}
			if ((controller.collisionFlags & CollisionFlags.Above) != 0 && velocity.y > 0) {
				suelo = string.Empty;
				pushWall = false;
				collisionType = "Above +";
				TopeTecho ();
				ParedPlataformaIgnore = 0;
			}
		} else {
			// Under reversed gravity, ceiling contact or the upper rays count as ground.
			bool verificarTechoDownGravity = (((controller.collisionFlags & CollisionFlags.Above) != 0 || (raysFloorHitUp)));
			if (verificarTechoDownGravity) {//TECHO
				ParedPlataformaIgnore = 0;
				collisionType = "Above";
				inGround (false);
			}
		}



	}
	/// <summary>
	/// Stops a rise on the ceiling. Setting minJump to 0 with stopUpJump makes jumpUp's cut test
	/// pass on its next free step. A fall starts only outside a reaction and when not already
	/// falling, with a quarter of the current vertical speed: velocity.y 8 becomes -2.
	/// </summary>
	public void TopeTecho(){
		colTecho = true;
		stopUpJump = true;
		_stopDispatchJump = false;
		minJump = 0f;
		if (inGrabOfChango) {
			inGrabOfChango = false;
		}
		isGrounded = false;
		raysFloorHit = false;
		jumpUpShared = false;
        RunningOnWall = false;
        platIgnoringInCrouch = 0;
        if (jumpActive == true || releaseJumpActive == true) {//Llamara el corte de salto
			if (reactionActive == false && jumpFalling == false) {
				if (releaseJumpActive)
					jumpActive = false;
				else if (jumpActive) {
					jumpActive = false;
					releaseJumpActive = true;
				}
				jumpFalling = false;
				if (jumpDown != null)
					StopCoroutine(jumpDown);
				jumpDown = StartCoroutine (jumpDw (Mathf.Abs (velocity.y) * 0.25f, -1, false));

			}
		}
	}
}
