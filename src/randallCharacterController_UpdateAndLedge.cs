/*
 * Handles per-frame input for the character and drives its crouch, flip and ledge animations.
 * Update does nothing until the level starts. The possession button attaches to or detaches from a
 * possessed enemy, and while possessing, Update handles only release and grab and then returns.
 * Otherwise it polls input or runs mind-control or dizzy logic for the kind of instance, then
 * dispatches jumps, ledge, fight and back dash. The coroutines advance once per physics step and
 * write animator frame parameters. A ledge attempt arms the hitter collider, and ledge() then
 * freezes motion when it is given a ledge collider. The shared flags ledgeGrabbed, respawnActive
 * and PLAYERCONTROLLED cut the coroutines short or gate them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public partial class randallCharacterController : MonoBehaviour
{
	private void Update()
	{
		// Every handler below, including possession, is skipped until HasLevelStarted is set.
		if (!HasLevelStarted) return;


		// A possession press only counts on the object named "RandallCC" and only when no
		// reaction, angle selection, dash, jab, ledge grab or braking is active. activePuppet is
		// set at once, so later presses fail this test until something clears it.
		if (RandallInputManager.Instance.CharacterActions.posesion.WasPressed && gameObject.name == "RandallCC" &&
			!reactionActive && !selecAngleInteraccionFisica && hasPuppet && !anim.GetBool("DashActive") &&
			!btnJabActive && !ledgeGrabbed && !inFrenado && PLAYERCONTROLLED && !activePuppet)
		{
            activePuppet = true;
            // ActivatePlayer is scheduled before any branch runs, so it still fires 0.5 s later
            // even when the spider check below returns early.
            Invoke("ActivatePlayer", 0.5f);
            // When not yet possessing, the code attaches, choosing the ground or air variant by
            // isGrounded.
            if (!this.randyInPosesion)
			{
				if (isGrounded)
				{
					addPosesionGround();
				}
				else
				{
					addPosesionAir();
				}
			}
			else
			{
				if (!IsInvencible && EnemyInPosesion != null)
				{
                    // For an underground spider, detaching needs all three TopeRandallSpiderJump
                    // flags to be true. When all three are false, the no-action icon is shown
                    // instead, and a mix of true and false does nothing.
                    if (EnemyInPosesion.isSpider && EnemyInPosesion.spiderUnderGround)
                    {
						if (!EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canJump && 
							!EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canInteraccion && 
							!EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canDesmontada)
						{
                            if (iconNoAction != null)
                            {
                                // The coroutine was started by name, so stopping it by name before
                                // restarting keeps only one instance running and restarts its
                                // timing.
                                if (quitNoActionActive)
                                    StopCoroutine("quitNoAction");
                                StartCoroutine("quitNoAction");
                            }
                            // Returning here skips all remaining handling for this frame.
                            return;
                        }
                        else if (EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canJump &&
							EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canInteraccion &&
							EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canDesmontada)
                        {
							Desmonta(4.0f);
						}
                    }
                    else
                    {
                        Desmonta(4.0f);
                    }
				}
			}
		}
		else if (randyInPosesion && !IsInvencible)
		{
			// Releasing the possession button, not pressing it, detaches through the interaction
			// path, and the same three-flag spider rule applies.
			if (RandallInputManager.Instance.CharacterActions.posesion.WasReleased && gameObject.name == "RandallCC")
			{
				if (EnemyInPosesion != null && EnemyInPosesion.isSpider && EnemyInPosesion.spiderUnderGround)
				{
					if (!EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canJump &&
						!EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canInteraccion &&
						!EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canDesmontada)
					{
						if (iconNoAction != null)
						{
							if (quitNoActionActive)
								StopCoroutine("quitNoAction");
							StartCoroutine("quitNoAction");
						}
						return;
					}
					else if (EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canJump &&
						EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canInteraccion &&
						EnemyInPosesion.tope.GetComponent<TopeRandallSpiderJump>().canDesmontada)
					{
						DemontaByInteraction();
					}
				}
				else
				{
					DemontaByInteraction(); 
				}
			}

			// Releasing Grab passes the possessed enemy to the physical-interaction hit box,
			// unless inGrabOfChango or inGrabOfSpider is set.
			if (RandallInputManager.Instance.CharacterActions.Grab.WasReleased && gameObject.name == "RandallCC" && !inGrabOfChango && !inGrabOfSpider)
				hitterInteraccionFisica.GetComponent<hitBoxInteraccionFisica>().ActivaInteraccionFisica(EnemyInPosesion);
			return;
		}

		// There are three kinds of instance: a player-controlled one reads input, an uncontrolled
		// "RandallCC" runs interaction and mind control, and any other object treats IObj as an
		// enemy.
		if (PLAYERCONTROLLED)
		{
			IObj.InputStatus();
			// Each jab press while the stun bar is shown adds recovery. The press flag is then
			// cleared, so later code in this frame that reads ButtonValueDown_jab sees false.
			if (stunReleaseBarra != null && stunReleaseBarra.gameObject.activeSelf && IObj.ButtonValueDown_jab && gameObject.name == "RandallCC")
			{
				IObj.ButtonValueDown_jab = false;
				stunReleaseBarra.AddRecoveryPortion();
			}
		}
		else if (gameObject.name == "RandallCC")
		{
			if (selecAngleInteraccionFisica && randyInPosesion)
			{
				IObj.InputStatusForInteraction();
			}

			// Mind control runs only while standing, with no wonkie showing and with an enemy
			// controller present.
			if (stateRandall == State.Stand && !wonkiesActive && EncounterController.Instance.TheEnemyController != null)
				randyDoingMindControl();
		}
		else
		{
			// Here IObj is read as an enemy, so it must carry an EnemyStateControllerBase
			// component.
			bool mareado = IObj.GetComponent<EnemyStateControllerBase>().BehaviourComponent.EnemigoMareado;
			// The dizzy wonkie needs the Stand state on ground instances, or the jump state and no
			// displacement interaction on isVolante ones. It appears only while no wonkie is
			// active and the enemy is not under mind control.
			if (!isVolante && stateRandall == State.Stand && !wonkiesActive && mareado && !IObj.GetComponent<EnemyStateControllerBase>().EnemyUnderMindControl)
				showWonkie(-1.0f, 0.0f, 1);
			else if (isVolante && stateRandall == State.jump && !wonkiesActive && mareado && !IObj.GetComponent<EnemyStateControllerBase>().EnemyUnderMindControl && !doingDesplazaXinteraction)
				showWonkie(-1.0f, 0.0f, 1);
		}

		// During respawn, no jump, ledge, fight or back-dash handling happens.
		if (!respawnActive)
		{
			if (!isVolante && !noActionInJumpIn)
			{
				eventsJumps();
				eventsLedge();
			}

			if (!reactionActive && !noActionInJumpIn && !doingDesplazaXinteraction)
			{
				if (!inGrabOfSpider && !selecAngleInteraccionFisica)
					eventsFight();

				// backDashRunning stops a held button from restarting the dash. Run acceleration
				// and jump animator values are set before the coroutine takes over.
				if (IObj.ButtonValue_BackDash && !backDashRunning && !isVolante)
				{
					Acceleration = AccelerationRun;
					Deceleration = DecelerationRun;
					anim.SetFloat("TypeJump", 3);
					anim.SetFloat("FrameJumpUp", 0);
					anim.SetFloat("FrameJumpDw", 0);

					if (audios != null && audiosActive)
					{
						audios.playSound(audios._audioBackDash.nameAudio, true);
					}
					
					StartCoroutine(jumpBackDash(BackDashTimeUp, BackDashJumpSpeed, BackDashVelX));
				}

			}
		}
	}

	/// <summary>
	/// Advances FrameCrouch by one each physics step for 9 steps (tFinal = 9 × fixedDeltaTime, for
	/// example 0.18 s at a 0.02 s step). The loop stops early if the state leaves Crouch, the
	/// character leaves the ground or a respawn starts. When cancelIn is set, the clip jumps
	/// straight to frame 9 and the loop is skipped.
	/// </summary>
	public IEnumerator crouchDw(bool cancelIn)
	{
		float totFrames = 9.0f;
		float tStart = 0;
		float tFinal = Time.fixedDeltaTime * totFrames;

		float ease = 0.0f;
		float vStart = 0;
		float vFinal = totFrames;

		float _frame = 0;

		// Horizontal speed is zeroed so the crouch starts from a stop.
		SpeedX = 0.0f;

		if (cancelIn == true)
		{
			_frame = totFrames;
			tStart = tFinal;
		}

		anim.SetFloat("TypeCrouch", 0);
		anim.SetFloat("FrameCrouch", _frame);

		if (audios != null && audiosActive)
			audios.playSound(audios._audioCrouchIn.nameAudio, true);

		while (tStart < tFinal && stateRandall == State.Crouch && isGrounded && !respawnActive)
		{
			_frame++;

			anim.SetFloat("FrameCrouch", _frame);

			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		// crouchActive is set however the loop ended, and it is cleared again only when the
		// character is airborne.
		crouchActive = true;
		if (!isGrounded)
		{
			anim.SetBool("CrouchActive", false);
			crouchActive = false;
		}

		if (crouchActive && audios != null && audiosActive)
			audios.playSound(audios._audioCrouchLoop.nameAudio, true);
	}

	/// <summary>
	/// Plays the crouch-out clip from the mirror of the current crouch frame. For example,
	/// FrameCrouch 3 gives a start frame of 6 and a duration of 3 steps, so the count reaches about
	/// 9 whatever the starting point. Switching to Run ends it early.
	/// </summary>
	private IEnumerator crouchUp()
	{
		float totFrames = 9.0f;
		float tStart = 0;
		float tFinal = Time.fixedDeltaTime * totFrames;

		float ease = 0.0f;
		float vStart = 0;
		float vFinal = totFrames;

		float _frame = 0;

		_frame = totFrames - anim.GetFloat("FrameCrouch");

		tFinal = (totFrames - _frame) * Time.fixedDeltaTime;

		anim.SetFloat("TypeCrouch", 1);
		anim.SetFloat("FrameCrouch", _frame);


		if (audios != null && audiosActive)
			audios.playSound(audios._audioCrouchOut.nameAudio, true);

		while (tStart < tFinal && stateRandall != State.Run && isGrounded && !respawnActive)
		{
			anim.SetFloat("FrameCrouch", _frame);

			_frame++;

			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		// The stand sound plays only if the character ended in the Stand state.
		if (stateRandall == State.Stand && audios != null && audiosActive)
			audios.playSound(audios._audioStand.nameAudio, true);

		crouchActive = false;
		anim.SetBool("CrouchActive", false);
	}

	/// <summary>
	/// Starts one flip coroutine when the wanted direction differs from the current facing (the
	/// sign of localScale.x), choosing it by state. Each flip flag stops a second coroutine from
	/// stacking while one runs.
	/// </summary>
	private void flips()
	{
		if (direction != _randall.transform.localScale.x && !doingDesplazaXinteraction)
		{
			if (stateRandall == State.Crouch && !flipCrouch)
			{
				StartCoroutine(timeFlipCrouch());
			}
			else if ((stateRandall == State.Stand || stateRandall == State.Run) && !flipStand)
			{
				if (isRecolector)
					StartCoroutine(timeFlipStandRecolector(direction));
				else
					StartCoroutine(timeFlipStand());
			}
			else if (stateRandall == State.jump && !flipJump && !colWall && !colWallRise)
			{
				StartCoroutine(timeFlipJump());
			}
			else if (stateRandall == State.FightingAir && GolpeAirWithChangeDir && !flipJump && !colWall && !colWallRise)
			{
				StartCoroutine(timeFlipDashAir());
			}
		}
	}

	/// <summary>
	/// The facing switches once, after half of tFinal has passed, and only when no parkour,
	/// rebound, push-pull or key-driven motion is active.
	/// </summary>
	private IEnumerator timeFlipCrouch()
	{
		float tStart = 0;
		float tFinal = 0.03334f;

		bool change = false;

		flipCrouch = true;

		while (tStart < tFinal && !respawnActive)
		{
			tStart += Time.fixedDeltaTime;

			if (tStart > tFinal / 2 && !change && !canParkour && !cancelDirection && !jumpParkourVertical && keys.Count < 1 && !reboteX && !pushAndPullRunning)
			{
				_randall.transform.localScale = new Vector3(direction, _randall.transform.localScale.y, 1);
				change = true;
			}

			yield return new WaitForFixedUpdate();
		}

		flipCrouch = false;
	}

	/// <summary>
	/// Runs for a fixed 0.2333 s, stepping frameGiro each step. The first half sets rotationActive,
	/// and the second half calls inFlip each step. At the end, direction is set to the dir captured
	/// at the start, and the model is rotated to 90° for dir 1 or 270° otherwise, with the matching
	/// mirrored scale.
	/// </summary>
	private IEnumerator timeFlipStandRecolector(float dir)
	{
		float tStart = 0;
		float tFinal = 0.23333333f;

		bool change = false;

		flipStand = true;
		GetComponent<movesRecolector>().cancelAllByFlip();
		anim.SetBool("flipActive", true);
		anim.SetFloat("TypeMotion", 0);
		anim.SetBool("LocomotionActive", false);
		anim.SetFloat("SpeedMotion", 0);
		anim.SetFloat("FrameMotion", 0);
		_frameIn = 0;
		_frameOut = 0;
		_frameLoop = 0;
		float _frameFlip = 0.0f;
		while (tStart < tFinal && !respawnActive)
		{
			anim.SetFloat("frameGiro", _frameFlip);
			_frameFlip++;
			tStart += Time.fixedDeltaTime;
			if(tStart > tFinal / 2)
            {
				GetComponent<movesRecolector>().inFlip();
			}
			else
            {
				anim.SetBool("rotationActive", true);
			}

			yield return new WaitForFixedUpdate();
		}
		direction = dir;
		directionRandy = dir;
		GetComponent<movesRecolector>().endFlip();
		flipStand = false;
		anim.SetBool("flipActive", false);
		if (dir == 1)
		{
			AnimationObject.transform.localRotation = Quaternion.Euler(0, 90, 0);
			AnimationObject.transform.localScale = new Vector3(-1, 1, -1);
		}
		else
		{
			AnimationObject.transform.localRotation = Quaternion.Euler(0, 270, 0);
			AnimationObject.transform.localScale = new Vector3(1, 1, 1);
		}
		_randall.transform.localScale = new Vector3(dir, 1, 1);
	}

	/// <summary>
	/// dir is captured at the start, so a direction change during the flip does not alter it.
	/// Locomotion animator values and frame counters are reset at the moment the facing switches.
	/// </summary>
	private IEnumerator timeFlipStand()
	{
		float tStart = 0;
		float tFinal = 0.03334f;

		bool change = false;

		flipStand = true;
		float dir = direction;
		while (tStart < tFinal && !respawnActive)
		{
			tStart += Time.fixedDeltaTime;

			if (tStart > tFinal / 2 && !change && !canParkour && !cancelDirection && !jumpParkourVertical && keys.Count < 1 && !reboteX && !pushAndPullRunning)
			{
				anim.SetFloat("TypeMotion", 0);
				anim.SetBool("LocomotionActive", false);
				anim.SetFloat("SpeedMotion", 0);
				anim.SetFloat("FrameMotion", 0);
				_frameIn = 0;
				_frameOut = 0;
				_frameLoop = 0;
				_randall.transform.localScale = new Vector3(dir, _randall.transform.localScale.y, 1);
				change = true;
			}

			yield return new WaitForFixedUpdate();
		}

		flipStand = false;
	}

	/// <summary>
	/// Unlike the stand flip, this rechecks direction every step and may switch facing more than
	/// once. Touching a wall ends it.
	/// </summary>
	private IEnumerator timeFlipJump()
	{
		float tStart = 0;
		float tFinal = 0.03334f;

		flipJump = true;

		while (tStart < tFinal && !colWall && !colWallRise && !respawnActive)
		{
			if (!canParkour && !cancelDirection && !jumpParkourVertical && !someJumpVert && keys.Count < 1 && !reboteX && !pushAndPullRunning)
			{
				if (direction != _randall.transform.localScale.x)
				{
					_randall.transform.localScale = new Vector3(direction, _randall.transform.localScale.y, 1);
				}
			}

			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		flipJump = false;
	}

	/// <summary>
	/// This is the same as the jump flip except that it does not check keys.Count.
	/// </summary>
	private IEnumerator timeFlipDashAir()
	{
		float tStart = 0;
		float tFinal = 0.03334f;

		flipJump = true;

		while (tStart < tFinal && !colWall && !colWallRise && !respawnActive)
		{
			if (!canParkour && !cancelDirection && !jumpParkourVertical && !someJumpVert && !reboteX && !pushAndPullRunning)
			{
				if (direction != _randall.transform.localScale.x)
				{
					_randall.transform.localScale = new Vector3(direction, _randall.transform.localScale.y, 1);
				}
			}
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		flipJump = false;
	}

	/// <summary>
	/// timeActivity restarts at 0 and grows by one physics step each step until restartTime is set.
	/// </summary>
	private IEnumerator timeMove()
	{
		timeActivity = 0;

		while (!restartTime)
		{
			timeActivity += Time.fixedDeltaTime;


			yield return new WaitForFixedUpdate();
		}
	}

	private IEnumerator cooldownLedge()
	{
		// WaitForSeconds uses scaled time, so canLedge returns cdLedge seconds of game time after
		// an attempt.
		yield return new WaitForSeconds(cdLedge);
		canLedge = true;
	}

	/// <summary>
	/// Treats the Fire1 axis as a button. A value above 0.3 counts as a press only on the call
	/// where it crosses, so newAxisFire1 is true for that one call, while axisFire1 remembers that
	/// the axis is still held.
	/// </summary>
	private void eventsLedge()
	{
		newAxisFire1 = false;

		if (respawnActive || reactionActive) return;

		if (IObj.AxisRawFire1 > 0.3f)
		{
			if (!axisFire1)
			{
				axisFire1 = true;
				newAxisFire1 = true;
			}
		}
		else
		{
			axisFire1 = false;
		}
		//---------------------------------------------

		if (newAxisFire1)
		{
			// This latch stays set until the axis drops back and the release branch below clears
			// it.
			newAxisFire1Release = true;
		}

		//FIRE!
		if (ledgeGrabbed == false)
		{
			// No new attempt is made while ledgeEnabled is set, a climb is running or keys holds
			// entries.
			if (ledgeEnabled || uploadToFloorLedgeActive || keys.Count > 0)
				return;

			if (canLedge)
			{
				if (IObj.ButtonValue_fire1 || newAxisFire1)
				{
					// An attempt is only made in the air and only when neither the live nor the
					// dead hitter phase is running. canLedge stays false until cooldownLedge
					// restores it.
					if (!HitterLedgeLive && !HitterLedgeDead && !isGrounded && gameObject.name == "RandallCC")
					{
						canLedge = false;
						releasingLedge = true;
						preventLedge = false;
						// The live phase ignores its 0.1 argument and keeps the collider on for
						// FramesLedgeTriggerActive physics steps.
						StartCoroutine(timerHitterLedgeLive(0.1f));
						StartCoroutine("cooldownLedge");
						HitterLedgeLive = true;
					}
				}
			}

			// Releasing the button or the axis clears the latch and preventLedge.
			if (IObj.ButtonValueUp_fire1 || (newAxisFire1Release && !axisFire1))
			{
				newAxisFire1Release = false;
				preventLedge = false;
			}
		}
	}

	/// <summary>
	/// Keeps ledgeEnabled true for up to tiempo seconds of physics steps. Landing or a respawn ends
	/// it early and clears the flag.
	/// </summary>
	private IEnumerator ledgeEnabledFn(float tiempo)
	{
		float tStart = 0;
		float tEnd = tiempo;

		while (tStart < tEnd && !isGrounded && !respawnActive)
		{
			ledgeEnabled = true;
			tStart += Time.fixedDeltaTime;

			yield return new WaitForFixedUpdate();
		}
		ledgeEnabled = false;
	}

	/// <summary>
	/// Keeps the grab collider on for tiempo seconds, then starts a 0.01 s dead phase with it off.
	/// inGrabOfChango ends either phase at its next step.
	/// </summary>
	private IEnumerator timerLiveTriggerGrab(float tiempo)
	{
		float tStart = 0;
		float tEnd = tiempo;

		float newTime = Time.time + tiempo;

		while (tStart < tEnd && !respawnActive)
		{
			hitterInteraccionFisica.GetComponent<Collider>().enabled = true;
			if (inGrabOfChango) tStart = tEnd;
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		HitterGrabDead = true;
		HitterGrabLive = false;

		StartCoroutine(timerDeadTriggerGrab(0.01f));
	}

	private IEnumerator timerDeadTriggerGrab(float tiempo)
	{
		float tStart = 0;
		float tEnd = tiempo;

		float newTime = Time.time + tiempo;

		while (tStart < tEnd && !respawnActive)
		{
			hitterInteraccionFisica.GetComponent<Collider>().enabled = false;
			if (inGrabOfChango) tStart = tEnd;
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		HitterGrabDead = false;
		HitterGrabLive = false;
	}

	/// <summary>
	/// The live phase counts physics steps, not seconds, and then hands over to the dead phase.
	/// </summary>
	private IEnumerator timerHitterLedgeLive(float tiempo)
	{
		int frames = 0;
		while (frames < FramesLedgeTriggerActive)
		{
			hitterLedge.GetComponent<Collider>().enabled = true;

			yield return new WaitForFixedUpdate();
			frames++;
		}
		HitterLedgeDead = true;
		HitterLedgeLive = false;

		StartCoroutine(timerHitterLedgeDead(0.01f));
	}

	/// <summary>
	/// The dead phase uses Time.time and per-frame yields, and a successful ledgeGrabbed ends it at
	/// once.
	/// </summary>
	private IEnumerator timerHitterLedgeDead(float tiempo)
	{
		float newTime = Time.time + tiempo;
		while (Time.time < newTime && !respawnActive)
		{
			hitterLedge.GetComponent<Collider>().enabled = false;
			if (ledgeGrabbed) newTime = Time.time;
			yield return 0;
		}
		HitterLedgeDead = false;
		HitterLedgeLive = false;
	}

	/// <summary>
	/// Clears the ledge ray flags and keeps the hitter off for timeDelayReleaseLedge. This lasts
	/// only while the character is still grabbed, not jumping and cancelGrabbedTime is set.
	/// </summary>
	private IEnumerator timerHitterLedgeRelease(float tiempo, bool usePenality = true)
	{
		releasingLedge = true;
		hitterLedgeCode.rayHitUp = false;
		hitterLedgeCode.rayHitAngular = false;
		hitterLedgeCode.rayHitBottom = false;
		hitterLedgeCode.rayCanJump = false;
		hitterLedgeCode.rayHitDw = false;

		preventLedge = false;

		float tStart = 0;
		float tEnd = timeDelayReleaseLedge;

		while (tStart < tEnd && !jumpActive && cancelGrabbedTime && ledgeGrabbed && !respawnActive)
		{
			hitterLedge.GetComponent<Collider>().enabled = false;

			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		releasingLedge = false;
		releaseJumpActive = false;
		jumpFalling = false;
		parkoursActive = false;
		cancelDirection = false;
		pauseGravity = false;
		canParkour = false;
		canParkourRise = false;
		canParkourTime = false;

		// If the character is still hanging and not jumping, it drops with a penalty, using fall
		// TypeJump 6 for TypeLedge 0 and 7 for the others. ledgeGrabbed and jumpActive are cleared
		// in every case.
		if (!jumpActive && ledgeGrabbed)
		{
			if (usePenality) penalizacionNormal();

			anim.SetBool("LedgeGrabbed", false);
			if (anim.GetFloat("TypeLedge") == 0)
				anim.SetFloat("TypeJump", 6);
			else
				anim.SetFloat("TypeJump", 7);
			anim.SetFloat("FrameJumpUp", 0);
			anim.SetFloat("FrameJumpDw", 0);

		}
		ledgeGrabbed = false;
		jumpActive = false;
	}

	/// <summary>
	/// Climbs onto the platform in three phases: a vertical lerp over tEndY, a horizontal lerp over
	/// tEndX, then a wait of fW/60 s. The target is 2.301 − 0.121 − 0.0926 ≈ 2.087 units up and
	/// 1.25417 units in directionRandy.
	/// </summary>
	private IEnumerator uploadToFloorLedge()
	{
		uploadToFloorLedgeActive = true;
		randyMovingToCorner = false;

		Vector3 posPlatform = controller.transform.position;
		Vector3 posRandall = controller.transform.position;

		posPlatform.y = posPlatform.y + 2.301f - 0.121f - 0.09259259f;
		posPlatform.x = posPlatform.x - 1.25417f * (-directionRandy);
		posPlatform.z = 0;

		posRandall.z = 0;

		ledgeGrabbed = false;
		hitterLedgeCode.rayHitUp = false;
		hitterLedgeCode.rayHitAngular = false;
		hitterLedgeCode.rayHitBottom = false;
		hitterLedgeCode.rayCanJump = false;
		hitterLedgeCode.rayHitDw = false;

		//------------------------------------------------------------------------------

		float tStartY = 0;
		float tStartX = 0;

		float tEndY = timeMoveYLedgePlatformSlow;
		float tEndX = timeMoveXLedgePlatformSlow;

		float fSlowY = 24;
		float fSlowX = 12;
		float fSlowWait = 14;
		float fFastY = 12;
		float fFastX = 6;
		float fFastWait = 4;
		float tStartWait = 0;
		float tEndWait = 0;

		float fY = 0;
		float fX = 0;
		float fW = 0;

		// The fast climb uses 12/6/4 animation frames against the slow climb's 24/12/14. For
		// example, the slow wait is 14/60 ≈ 0.233 s.
		if (typeLedgeClimb == "Fast")
		{
			tEndY = timeMoveYLedgePlatformFast;
			tEndX = timeMoveXLedgePlatformFast;
			tEndWait = fFastWait / 60.0f;
			fY = fFastY;
			fX = fFastX;
			fW = fFastWait;
			anim.SetFloat("TypeLedgeCorner", 1);
		}
		else
		{

			tEndWait = fSlowWait / 60.0f;
			fY = fSlowY;
			fX = fSlowX;
			fW = fSlowWait;
			anim.SetFloat("TypeLedgeCorner", 0);
		}

		anim.SetFloat("TypeLedge", 2);
		anim.SetBool("UploadCorner", true);
		Vector3 posCurrent = posRandall;

		float _frame = 0;

		if (audios != null && audiosActive)
		{
			if (typeLedgeClimb == "Fast")
			{
				audios.playSound(audios._audioCornerSlowY.nameAudio, true);
			}
			else
			{
				audios.playSound(audios._audioCornerFastY.nameAudio, true);
			}
		}

		// Player control is off for the whole climb, and pending jump button flags are dropped so
		// that a press made during the climb is not used. Control is restored after the wait, even
		// if a respawn cut the phases short.
		PLAYERCONTROLLED = false;
		IObj.ButtonValueDown_jump = false;
		IObj.ButtonValueUp_jump = false;
		// Mathf.Lerp clamps t to 0..1, and the first step at or past tEndY is set to
		// posPlatform.y, so the exact-equality test ends the loop.
		while (Mathf.Abs(posPlatform.y - posCurrent.y) > 0 && !respawnActive)
		{
			float _time = tStartY / tEndY;

			posCurrent.y = Mathf.Lerp(posRandall.y, posPlatform.y,  _time);
			if (_time >= 1) posCurrent.y = posPlatform.y;
			// The vertical phase maps progress to frames 1..fY. For example, _time 0.5 with fY 24
			// gives floor(12) + 1 = 13.
			_frame = Mathf.Clamp(Mathf.FloorToInt(_time * fY) + 1, 1, fY);

			anim.SetFloat("FrameLedgeCorner", _frame);
			controller.transform.position = posCurrent;

			tStartY += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		randyMovingToCorner = true;

		if (audios != null && audiosActive)
		{
			if (typeLedgeClimb == "Fast")
			{
				audios.playSound(audios._audioCornerSlowX.nameAudio, true);
			}
			else
			{
				audios.playSound(audios._audioCornerFastX.nameAudio, true);
			}
		}

		while (Mathf.Abs(posPlatform.x - posCurrent.x) > 0 && !respawnActive)
		{
			float _time = tStartX / tEndX;
            transform.localScale = new Vector3(1, 3.074f, 1);
			posCurrent.x = Mathf.Lerp(posRandall.x, posPlatform.x, _time);
			if (_time >= 1) posCurrent.x = posPlatform.x;
			// The horizontal phase continues at frames fY+1..fY+fX. In the slow climb, _time 0
			// gives 25.
			_frame = Mathf.Clamp(Mathf.FloorToInt(_time * fX) + 1 + fY, 1, fX + fY );

			anim.SetFloat("FrameLedgeCorner", _frame);
			controller.transform.position = posCurrent;

			Vector3 posCC = controller.transform.position;
			_randall.transform.position = posCC;

			tStartX += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		uploadToFloorLedgeActive = false;

		jumpActive = false;
		releaseJumpActive = false;
		jumpFalling = false;
		parkoursActive = false;
		stopUpJump = false;
		cancelDirection = false;
		pauseGravity = false;
		ledgeGrabbed = false;

		// The wait phase holds a downward velocity of −50 with no horizontal speed and advances
		// one frame past fY+fX each step.
		while (tStartWait < tEndWait && !respawnActive)
		{
			velocity.y = -50.0f;
			velocity.x = 0;
			SpeedX = 0.0f;

			_frame++;
			anim.SetFloat("FrameLedgeCorner", _frame);

			tStartWait += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		PLAYERCONTROLLED = true;
		if (typeLedgeClimb != "Fast")
		{
			anim.SetFloat("TypeMotion", 0);
			anim.SetBool("LocomotionActive", false);
			anim.SetFloat("SpeedMotion", 0);
			anim.SetFloat("FrameMotion", 0);
			_frameIn = 0;
			_frameOut = 0;
			_frameLoop = 0;
		}

		velocity.x = 0;
		SpeedX = 0;
		anim.SetBool("WallCollisionActive", false);
		anim.SetBool("UploadCorner", false);
		uploadToFloorLedgeActive = false;
		// A fast climb made while statusRun is 2 leaves at full speed. Direction 1 gives SpeedX
		// −MaxSpeed, so velocity.x is +MaxSpeed.
		if (statusRun == 2 && typeLedgeClimb == "Fast")
		{
			if (direction == 1)
				SpeedX = Mathf.Clamp(-MaxSpeed, -MaxSpeed, MaxSpeed);
			else
				SpeedX = Mathf.Clamp(MaxSpeed, -MaxSpeed, MaxSpeed);

			velocity.x = -SpeedX;
		}
		transform.localScale = new Vector3(1.0f, 3.074f, 1.0f);

		velocity.y = -50.0f;
		randyMoveToFloor = false;

		jumpActive = false;
		releaseJumpActive = false;
		jumpFalling = false;
		parkoursActive = false;
		stopUpJump = false;
		cancelDirection = false;
		pauseGravity = false;
		ledgeGrabbed = false;
		anim.SetBool("LedgeGrabbed", false);

		canParkour = false;
		canParkourRise = false;
		canParkourTime = false;
	}

	/// <summary>
	/// Takes the collider that was reached. ledgeGrabType is kept only if it is 1 and reset to 0
	/// otherwise, and TypeGrabLedgePared is 1 only when rising during a vertical jump. The hitter
	/// is disabled only on the first grab.
	/// </summary>
	public void ledge(Collider other)
	{
		LedgeActive = other.GetComponent<Collider>();

		if (ledgeGrabType != 1)
		{
			ledgeGrabType = 0;
		}

		if (someJumpVert && velocity.y > 0)
		{
			anim.SetFloat("TypeGrabLedgePared", 1);
		}
		else
		{
			anim.SetFloat("TypeGrabLedgePared", 0);
		}

		if (!ledgeGrabbed)
		{
			hitterLedge.GetComponent<Collider>().enabled = false;
		}
		ledgeGrabbed = true;

		// tendenciaVelY is "positive" when velocity.y meets the threshold for the current
		// typeOfJump. Any other jump type leaves it unchanged.
		if (typeOfJump == "Vertical")
		{
			if (velocity.y >= trendYVerticals)
			{
				tendenciaVelY = "positive";
			}
			else
			{
				tendenciaVelY = "negative";
			}
		}
		else if (typeOfJump == "Normal")
		{
			if (velocity.y >= trendYNormal)
			{
				tendenciaVelY = "positive";
			}
			else
			{
				tendenciaVelY = "negative";
			}
		}
		else if (typeOfJump == "Parkour")
		{
			if (velocity.y >= trendYParkour)
			{
				tendenciaVelY = "positive";
			}
			else
			{
				tendenciaVelY = "negative";
			}
		}

		
		float sAnim = 10.0f;
		//--------------------------------------------------------------

		float transitionAnimSpeedX = velocity.x / MaxSpeed * sAnim;
		// Transition speeds are scaled to 10. For example, |vy| = jumpSpeed/2 gives 5, and the Y
		// value is clamped to the range 4..10.
		float transitionAnimSpeedY = Mathf.Clamp(Mathf.Abs(velocity.y) / jumpSpeed * sAnim, 4, sAnim);

		notCanParkour = false;
		ledgeGrabbedTime = false;
		StartCoroutine(ledgeTimeGrab(0.1f));

		// Gravity, velocity and direction are frozen before moveToLedgePosition runs, with its
		// frame count and parameter chosen by grab type.
		NoGravity();
		NoVelocity();
		NoDirection();
		countPV = 0;

		if (ledgeGrabType == 0)
		{
			StartCoroutine(moveToLedgePosition(other.transform.position, transitionAnimSpeedX, transitionAnimSpeedY, 56, "FrameLedge"));

			if (audios != null && audiosActive)
			{
				audios.playSound(audios._audioLedge.nameAudio, true);
			}
		}
		else
		{
			if (anim.GetFloat("TypeGrabLedgePared") == 0)
			{
				StartCoroutine(moveToLedgePosition(other.transform.position, transitionAnimSpeedX, transitionAnimSpeedY, 35, "FrameLedgeWt0"));
				if (audios != null && audiosActive)
				{
					audios.playSound(audios._audioLedgeParedSlow.nameAudio, true);
				}
			}
			else
			{
				StartCoroutine(moveToLedgePosition(other.transform.position, transitionAnimSpeedX, transitionAnimSpeedY, 37, "FrameLedgeWt1"));
				if (audios != null && audiosActive)
				{
					audios.playSound(audios._audioLedgeParedFast.nameAudio, true);
				}
			}
		}

		anim.SetBool("LedgeGrabbed", true);
		anim.SetFloat("TypeLedge", ledgeGrabType);
		anim.SetBool("WallCollisionActive", false);

		// For a "LedgePlataformer" ledge, the character's grandparent is re-parented under the
		// platform's parent, so the hang follows that object's transform.
		if (LedgeActive != null)
		{
			Transform ledgeParent = LedgeActive.transform.parent;
			if (ledgeParent.name == "LedgePlataformer")
			{
				transform.parent.parent = ledgeParent.parent;
			}
		}
	}
}
