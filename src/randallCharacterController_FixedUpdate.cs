/*
 * Runs one physics step of movement for a character object that is either the player ("RandallCC")
 * or an enemy, with flying, spider, possessed and parkour variants. FixedUpdate reads the input
 * axes, settles the grounded, landing and wall state, and turns the stick angle into left, right
 * or neutral movement handlers. It then clamps SpeedX and SpeedY, converts them into velocity and
 * calls controller.Move. After the move it snaps to floor and curve rays, sets the collider scale,
 * places the visual _randall object and updates the camera and one-way platform layers. The frame
 * helpers advance the locomotion animation counters _frameIn, _frameOut and _frameLoop, which
 * FixedUpdate resets, and play per-frame sounds. Throughout the file, velocity.x is the negation
 * of SpeedX.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class randallCharacterController : MonoBehaviour
{
	/// <summary>
	/// The order matters here. Three early returns (suspended enemy, restarting player, possession)
	/// skip the whole movement pipeline, including controller.Move. Mode hooks such as
	/// movesVolador, movesSpider and movesRecolector run at fixed points between input reading and
	/// velocity building.
	/// </summary>
	private void FixedUpdate()
	{
		// Init is called on every step while HasLevelStarted is false. The rest of the step still
		// runs in the same call.
		if (!this.HasLevelStarted)
		{
			this.Init();
		}
		// Forces the body back onto the z = 0 plane so movement stays two-dimensional even if a
		// collision pushed it in depth.
		if (base.transform.position.z != 0f)
		{
			base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 0f);
		}
		// A suspended enemy only keeps its visual _randall glued to the controller. No input,
		// physics or animation logic runs for it.
		if (this._thisIsAnEnemy && this._myBotController.RandallCCSuspended)
		{
			this._randall.transform.position = this.controller.transform.position;
			return;
		}
		if (this.bIsBeingGrabbed)
		{
			// Counts grab immunity down in fixed steps. For example, 0.5 with a 0.02 step clears
			// bIsBeingGrabbed after 25 steps.
			this.grabInmuneTime -= Time.fixedDeltaTime;
			if (this.grabInmuneTime <= 0f)
			{
				this.bIsBeingGrabbed = false;
			}
		}
		// While the player restarts, it is held in the grounded pose. Enemies ignore
		// _bIsRestarting.
		if (this._bIsRestarting && !this._thisIsAnEnemy)
		{
			this.isGrounded = true;
			this.anim.SetBool("A_grounded", true);
			return;
		}
		// While possessing, this object rides 0.2 units above EnemyInPosesion, copies its facing
		// and uses the same 2.4444 y-scale as the airborne player collider below. It returns
		// before Move, so it never moves under its own physics.
		if (this.randyInPosesion)
		{
			this.isGrounded = false;
			this.suelo = string.Empty;
			Vector3 posesionPos = this.EnemyInPosesion.transform.position;
			posesionPos.y = this.EnemyInPosesion.transform.position.y + 0.2f;
			base.transform.localScale = new Vector3(1f, 2.4444f, 1f);
			base.transform.position = posesionPos;
			this.direction = this.EnemyInPosesion.direction;
			this.directionRandy = this.EnemyInPosesion.direction;
			this._randall.transform.localScale = new Vector3(this.direction, 1f, 1f);
			this._randall.transform.position = base.transform.position;
			this.raysFloor();
			if (this.randyLuz != null)
			{
				this.randyLuz.transform.position = base.transform.position;
			}
			return;
		}
		if (this.isVolante)
		{
			// Flying characters run their own movesVolador step before the shared logic.
			base.GetComponent<movesVolador>().FixedUpdateCC();
		}
		if (this.isGrounded)
		{
			this.stateRandy = PeleaReacciones.reactionObject.GolpeType.Ground;
		}
		else
		{
			// In the air the speed caps are reset to MaxSpeed and MaxSpeedY, jump acceleration and
			// deceleration apply, and no spawn position may be saved.
			this.acc = this.MaxSpeed;
			this.accY = this.MaxSpeedY;
			this.Acceleration = this.AccelerationJump;
			this.Deceleration = this.DecelerationJump;
			this._canSaveSpawnPosition = false;
			this.stateRandy = PeleaReacciones.reactionObject.GolpeType.Air;
		}
		if (this.hitterWall != null && this.hitterWall.GetComponent<Collider>().enabled)
		{
			// The collider of hitterWall is excluded from collisions on every step while that
			// collider stays enabled.
			Physics.IgnoreCollision(this.controller.GetComponent<Collider>(), this.hitterWall.GetComponent<Collider>());
		}
		// Under puppet control the axis fields keep whatever values were set elsewhere. The dead
		// zone below still tests the raw IObj values.
		if (!this.activePuppet)
		{
			this._axisHorizontal = this.IObj.HorizontalAxisValue;
			this._axisVertical = this.IObj.VerticalAxisValue;
		}
		// Dead zone: an axis whose magnitude is below its minimum is treated as zero.
		if (Mathf.Abs(this.IObj.HorizontalAxisValue) < this.minAxisHorizontal)
		{
			this._axisHorizontal = 0f;
		}
		if (Mathf.Abs(this.IObj.VerticalAxisValue) < this.minAxisVertical)
		{
			this._axisVertical = 0f;
		}
		if (Mathf.Abs(this.IObj.HorizontalAxisValue) > this.minAxisHorizontal || Mathf.Abs(this.IObj.VerticalAxisValue) > this.minAxisVertical)
		{
			// Atan2(h, v) in degrees (57.29578 converts radians to degrees) measures from straight
			// up: 0 is up, +90 is right, -90 is left and ±180 is down. For example, h = -0.7 and v
			// = -0.7 gives -135, which is down-left.
			this._axisAngle = Mathf.Atan2(this.IObj.HorizontalAxisValue, this.IObj.VerticalAxisValue) * 57.29578f;
			this._axisAngleActive = true;
		}
		else
		{
			this._axisAngle = 0f;
			this._axisAngleActive = false;
		}
		// Landing clears endDown for the player only.
		if (this.isGrounded && this.endDown && !this.ThisIsAnEnemy)
		{
			this.endDown = false;
		}
		if (!this.isVolante)
		{
			// Starts a plain fall when the character is airborne with no jump, ledge, parkour,
			// hit, wall-run or floor-ray state, and is not rising (a minero also qualifies while
			// rising). Vertical speed is zeroed and the jump animation is set to its downward
			// pose.
			if (!this.jumpActive && !this.releaseJumpActive && !this.jumpFalling && !this.isGrounded && !this.canParkour && !this.ledgeGrabbed && (this.velocity.y <= 0f || (this.velocity.y >= 0f && this.isMinero)) && !this.hitStop && !this.hitGrab && !this.hitGolpeInAir && !this.raysFloorHit && !this.raysFloorHitUp && !this.jumpUpShared && !this.inGrabOfChango && !this.RunningOnWall)
			{
				this.Acceleration = this.AccelerationJump;
				this.Deceleration = this.DecelerationJump;
				this.velocity.y = 0f;
				if (this.isLavaman)
				{
					// A lavaman keeps TypeJump 3, because the landing FX and the timed recovery
					// below both depend on it.
					if (this.anim.GetFloat("TypeJump") != 3f)
					{
						this.anim.SetFloat("TypeJump", 0f);
					}
				}
				else
				{
					this.anim.SetFloat("TypeJump", 0f);
				}
				this.anim.SetFloat("JumpUpDown", 1f);
				this.anim.SetFloat("FrameJumpUp", 0f);
				this.anim.SetFloat("FrameJumpDw", 1f);
				if (this.jumpDown != null)
				{
					// Any earlier jumpDw coroutine is stopped first, so only one fall coroutine
					// drives jumpDown at a time.
					base.StopCoroutine(this.jumpDown);
				}
				this.jumpDown = base.StartCoroutine(this.jumpDw(0f, -1f, true));
			}
			this.collisionsTypes();
		}
		// Landing branch. It runs once per landing because jumpFalling is cleared at its end. A
		// flying character lands through isGroudedVolante instead.
		if ((this.isGrounded && this.jumpFalling) || (this.isVolante && this.isGroudedVolante && this.jumpFalling))
		{
			if (this.limitArea != null && this.limitArea.GetComponent<AreaLimite>())
			{
				this.limitArea.GetComponent<AreaLimite>().inGround();
			}
			// A player-controlled spider on the surface starts digging in on landing when phase 1
			// has ended, and its hurt box is disabled first.
			if (this.isSpider && this.PLAYERCONTROLLED && !this.spiderUnderGround && !this.reactionActive)
			{
				this._axisAngle = 0f;
				if (this.faseDig == 1 && this.endFase1)
				{
					this.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
					base.StartCoroutine(this.DigFasesIn());
				}
			}
			// With the stick neutral and no displacement interaction, landing stops horizontal
			// motion and resets all locomotion and crouch animation state.
			if (this._axisAngle == 0f && !this.doingDesplazaXinteraction)
			{
				this.SpeedX = 0f;
				this.velocity.x = 0f;
				this.anim.SetFloat("TypeMotion", 0f);
				this.anim.SetBool("LocomotionActive", false);
				this.anim.SetFloat("SpeedMotion", 0f);
				this.anim.SetFloat("FrameMotion", 0f);
				this._frameIn = 0;
				this._frameOut = 0;
				this._frameLoop = 0;
				this.anim.SetBool("CrouchActive", false);
				this.anim.SetFloat("TypeCrouch", 0f);
				this.anim.SetFloat("FrameCrouch", 0f);
			}
			if (this.audios != null && this.audiosActive)
			{
				this.audios.playSound(this.audios._audioRecovery.nameAudio, true);
			}
			if (this.fxLista != null && Singleton<PoolFXManager>.Instance != null)
			{
				// A lavaman shows the pooled recovery FX only when TypeJump is 3. Other characters
				// show it on every landing where the pool returns an object.
				if (this.isLavaman)
				{
					if (this.anim.GetFloat("TypeJump") == 3f)
					{
						this._fxDeLista = Singleton<PoolFXManager>.Instance.GetPooledObject(this.fxLista._FxRecovery.nameFx);
						if (this._fxDeLista != null)
						{
							this._fxDeLista.transform.position = base.transform.position;
							this._fxDeLista.transform.localScale = this._randall.transform.localScale;
							this._fxDeLista.SetActive(true);
						}
					}
				}
				else
				{
					this._fxDeLista = Singleton<PoolFXManager>.Instance.GetPooledObject(this.fxLista._FxRecovery.nameFx);
					if (this._fxDeLista != null)
					{
						this._fxDeLista.transform.position = base.transform.position;
						this._fxDeLista.transform.localScale = this._randall.transform.localScale;
						this._fxDeLista.SetActive(true);
					}
				}
			}
			if (this.isLavaman)
			{
				// Arms the lavaman recovery timer that is evaluated below while grounded.
				this.recoveryNoCancelable = true;
				this.currentTimeToCancelRecovery = 0f;
			}
			// An air attack still running on landing is resolved here. An active fierceAirPound
			// becomes a ground pound with hitStop; GrabAir, GrabAirOk and parryAir are left alone;
			// any other attack is cancelled.
			if (this.keys.Count > 0 && !this.hitStop && !this.hitGrab && this.currentGolpe != null && this.currentGolpe.NAME != "parryAir")
			{
				if (this.currentGolpe != null && this.currentGolpe.NAME == "fierceAirPound" && this.FASE == "active")
				{
					this.hitStop = true;
					this.triggerHitBoxPound.GetComponent<hitBox_Pound_randall>().readyForPound();
				}
				else if (this.currentGolpe == null || (this.currentGolpe.NAME != "GrabAirOk" && this.currentGolpe.NAME != "GrabAir"))
				{
					this.cancelAnyGolpe();
				}
			}
			// A grab-air reaction that was waiting for the ground is force-ended, shakes the
			// camera if configured, and is then applied again with its damage, except on flying
			// characters.
			if (this.inGrabAirReactionDown)
			{
				this.reactionEndObligado();
				this.inGrabAirReactionDown = false;
				this.cancelOldReaction = false;
				if (this.currentReaction.shakeCamera)
				{
					EncounterController.Instance.CameraShakeController.Shake(this.currentReaction.shake_decay, this.currentReaction.coef_shake_intensity);
                }
                if (!this.isVolante)
                {
					this.receiverReaction(this.currentReaction, false, false, false, false, this.currentReaction.Damage, false);
                }
			}
			this.jumpFalling = false;
		}
		if (this.isLavaman && this.isGrounded && this.recoveryNoCancelable)
		{
			// cancelTime stays 0 unless TypeJump is 3, so an ordinary lavaman landing releases on
			// the first grounded step. With a timeToCancelRecovery of 0.3 and a 0.02 step,
			// locomotion stays frozen for about 15 steps.
			float cancelTime = 0f;
			if (this.anim.GetFloat("TypeJump") == 3f)
			{
				cancelTime = this.timeToCancelRecovery;
			}
			if (this.currentTimeToCancelRecovery >= cancelTime)
			{
				this.recoveryNoCancelable = false;
				this.anim.SetFloat("TypeJump", 0f);
			}
			else
			{
				this.SpeedX = 0f;
				this.velocity.x = 0f;
				this.anim.SetFloat("TypeMotion", 0f);
				this.anim.SetBool("LocomotionActive", false);
				this.anim.SetFloat("SpeedMotion", 0f);
				this.anim.SetFloat("FrameMotion", 0f);
				this._frameIn = 0;
				this._frameOut = 0;
				this._frameLoop = 0;
				this.anim.SetBool("CrouchActive", false);
				this.anim.SetFloat("TypeCrouch", 0f);
				this.anim.SetFloat("FrameCrouch", 0f);
			}
			this.currentTimeToCancelRecovery += Time.fixedDeltaTime;
		}
		if (!this.isVolante)
		{
			// When horizontal velocity is zero, the acc and dec flags are rebuilt. On the ground
			// accActive turns on whenever either joystick flag is set, whether or not the limit
			// area or a wall blocks that side. Both flags clear when neither joystick flag is set.
			// In the air both flags and the limit-end flags clear.
			if (this.velocity.x == 0f)
			{
				this.SpeedX = 0f;
				this.statusRun = 0;
				bool hitLimitLeft = false;
				bool hitLimitRight = false;
				if (this.limitArea != null)
				{
					if (this.limitArea.GetComponent<AreaLimite>().hitLeft)
					{
						hitLimitLeft = true;
					}
					if (this.limitArea.GetComponent<AreaLimite>().hitRight)
					{
						hitLimitRight = true;
					}
				}
				if (this.isGrounded)
				{
					if (!this.joystickLeftActive || (!hitLimitLeft && !this.collisionWallLeft))
					{
						if (!this.joystickRightActive || (!hitLimitRight && !this.collisionWallRight))
						{
							if (!this.joystickLeftActive && !this.joystickRightActive)
							{
								this.accActive = false;
								this.decActive = false;
							}
							else if (!this.accActive)
							{
								this.accActive = true;
							}
						}
						else if (!this.accActive)
						{
							this.accActive = true;
						}
					}
					else if (!this.accActive)
					{
						this.accActive = true;
					}
				}
				else
				{
					this.accActive = false;
					this.decActive = false;
					this.endLimitRight = false;
					this.endLimitLeft = false;
				}
			}
		}
		else
		{
			// Flying characters never count as grounded or touching a wall.
			this.isGroundedInverted = false;
			this.isGrounded = false;
			this._hitSides = false;
			this.collisionType = "None";
			this.pushWall = false;
		}
		if (this.SpeedX == 0f && this.isVolante)
		{
			this.accActive = false;
			this.decActive = false;
		}
		// Vertical acceleration flags for flying clear at rest unless an automatic vertical move
		// is running.
		if (this.SpeedY == 0f && this.isVolante && !this.runningAutomaticYVolante)
		{
			this.decActiveY = false;
			this.accActiveY = false;
		}
		if (!this.isVolante)
		{
			if (this.jumpActive)
			{
				this.anim.SetBool("A_grounded", false);
				this.anim.SetFloat("TypeMotion", 0f);
				this.anim.SetBool("LocomotionActive", false);
				this.anim.SetFloat("FrameMotion", 0f);
				this._frameOut = 0;
				// The "jump" animation name is used only when no attack keys are queued, so it
				// does not overwrite an attack animation.
				if (this.keys.Count < 1)
				{
					this.ANIM_NAME = "jump";
				}
			}
			else
			{
				this.anim.SetBool("A_grounded", this.isGrounded);
			}
			if (this.SpeedX == 0f)
			{
				this._time = 0f;
			}
		}
		// statesRandallSimple sees the grounded and acceleration flags after they are settled for
		// this step and before directional input is applied.
		this.statesRandallSimple();
		// The player object riding a spider copies its position and facing each step.
		if (base.gameObject.name == "RandallCC" && this.Spider != null && this.randyIsSpider)
		{
			base.transform.position = this.Spider.transform.position;
			this.direction = this.Spider.direction;
			this.directionRandy = this.Spider.direction;
			this._randall.transform.localScale = new Vector3(this.direction, 1f, 1f);
		}
		// canMoveVolante and canMoveSpider are always set together. They are true only for a
		// flying or spider character that has no reaction, parkour jump, steep slope or chango
		// grab.
		if (!this.reactionActive && !this.jumpParkour && !this.slopeHardActive && ((this.isVolante || this.isSpider) && !this.inGrabOfChango))
		{
			this.canMoveVolante = true;
			this.canMoveSpider = true;
		}
		else
		{
			this.canMoveVolante = false;
			this.canMoveSpider = false;
		}
		if (this.isSpider)
		{
			base.GetComponent<movesSpider>().FixedUpdateCC();
		}
		if (this.isRecolector)
		{
			base.GetComponent<movesRecolector>().FixedUpdateCC();
		}
		if (!this.reactionActive)
		{
			if (!this.jumpParkour)
			{
				if (!this.isVolante && !this.isSpider && !this.randyIsSpider)
				{
					// Sector -157.5 to -22.5 degrees means left. The Walk button walks, BackWalk
					// walks backwards, and otherwise the character runs when allowed. The call
					// sites pass (false,false) for walk, (false,true) for back-walk and
					// (true,false) for run.
					if (this._axisAngle <= -22.5f && this._axisAngle >= -157.5f && !this.inGrabOfChango)
					{
						if (this.isGrounded)
						{
							if (this.IObj.ButtonValue_Walk)
							{
								if (this.canWalk)
								{
									// At a floor limit the character stops but still faces the
									// pressed side.
									if (this.useLimitFloor && !this.canMoveLimitLeft)
									{
										this.joystickDirNull();
										this.direction = -1f;
									}
									else
									{
										this.joystickDirLeft(false, false);
									}
								}
								else
								{
									this.joystickDirNull();
								}
							}
							else if (this.IObj.ButtonValue_BackWalk)
							{
								if (this.canBackWalk)
								{
									if (this.useLimitFloor && !this.canMoveLimitLeft)
									{
										this.joystickDirNull();
										// Back-walking toward a blocked left limit faces the
										// opposite way (+1), because back-walking moves against
										// the facing.
										this.direction = 1f;
									}
									else
									{
										this.joystickDirLeft(false, true);
									}
								}
								else
								{
									this.joystickDirNull();
								}
							}
							else if (this.canRun)
							{
								if (this.useLimitFloor && !this.canMoveLimitLeft)
								{
									this.joystickDirNull();
									this.direction = -1f;
								}
								else
								{
									this.joystickDirLeft(true, false);
								}
							}
							else
							{
								this.joystickDirNull();
							}
						}
						else if (!this.noActionInJumpIn)
						{
							this.joystickDirLeft(true, false);
						}
					}
					if (this._axisAngle >= 22.5f && this._axisAngle <= 157.5f && !this.inGrabOfChango)
					{
						// Unlike the left sector, right movement also accepts isGroundedInverted.
						if (this.isGrounded || this.isGroundedInverted)
						{
							if (this.IObj.ButtonValue_Walk)
							{
								if (this.canWalk)
								{
									if (this.useLimitFloor && !this.canMoveLimitRight)
									{
										this.joystickDirNull();
										this.direction = 1f;
									}
									else
									{
										this.joystickDirRight(false, false);
									}
								}
								else
								{
									this.joystickDirNull();
								}
							}
							else if (this.IObj.ButtonValue_BackWalk)
							{
								if (this.canBackWalk)
								{
									if (this.useLimitFloor && !this.canMoveLimitRight)
									{
										this.joystickDirNull();
										this.direction = -1f;
									}
									else
									{
										this.joystickDirRight(false, true);
									}
								}
								else
								{
									this.joystickDirNull();
								}
							}
							else if (this.canRun)
							{
								if (this.useLimitFloor && !this.canMoveLimitRight)
								{
									this.joystickDirNull();
									this.direction = 1f;
								}
								else
								{
									this.joystickDirRight(true, false);
								}
							}
							else
							{
								this.joystickDirNull();
							}
						}
						else if (!this.noActionInJumpIn)
						{
							this.joystickDirRight(true, false);
						}
					}
					// Within 22.5 degrees of straight up, or beyond 157.5 degrees toward down,
					// there is no horizontal input. By operator grouping, the inGrabOfChango test
					// applies only to the downward part.
					if (Mathf.Abs(this._axisAngle) < 22.5f || (Mathf.Abs(this._axisAngle) > 157.5f && !this.inGrabOfChango))
					{
						this.joystickDirNull();
					}
				}
			}
			else
			{
				// During a parkour jump, facing comes from dirParkour, or from the visual's x
				// scale for a vertical parkour jump.
				if (this.dirParkour != 0f)
				{
					if (this.jumpParkourVertical)
					{
						this.direction = this._randall.transform.localScale.x;
					}
					else
					{
						this.direction = this.dirParkour;
					}
				}
				if (!this.colWallRise)
				{
					// Sign convention: direction +1 gives SpeedX = -MaxSpeed, and later velocity.x
					// = -SpeedX = +MaxSpeed, so the body moves toward its facing. A rising wall
					// collision stops it instead.
					if (this.direction > 0f)
					{
						this.SpeedX = -this.MaxSpeed;
					}
					else
					{
						this.SpeedX = this.MaxSpeed;
					}
				}
				else
				{
					this.SpeedX = 0f;
				}
			}
		}
		if (this.keys.Count < 1 || this.GolpeAirWithChangeDir)
		{
			if (!this.reboteX && !this.reactionActive)
			{
				if (this.timerCanParkourNoX)
				{
					this.SpeedX = 0f;
				}
				else
				{
					// In the air with superMaxSpeed, a speed above acc is kept on its own side
					// only. With acc 5 and SpeedX 8, MaxSpeed becomes 8 and MaxSpeedNeg becomes 5,
					// so the clamp keeps 8; with SpeedX -8 the caps swap.
					if (Mathf.Abs(this.SpeedX) > this.acc && !this.isGrounded && this.superMaxSpeed && !this.reactionActive)
					{
						if (this.SpeedX > 0f)
						{
							this.MaxSpeed = this.SpeedX;
							this.MaxSpeedNeg = this.acc;
						}
						else if (this.SpeedX < 0f)
						{
							this.MaxSpeed = this.acc;
							this.MaxSpeedNeg = Mathf.Abs(this.SpeedX);
						}
					}
					else
					{
						this.MaxSpeed = this.acc;
						this.MaxSpeedNeg = this.acc;
					}
					this.SpeedX = Mathf.Clamp(this.SpeedX, -this.MaxSpeedNeg, this.MaxSpeed);
					this.SpeedY = Mathf.Clamp(this.SpeedY, -this.MaxSpeedY, this.MaxSpeedY);
				}
			}
		}
		// Turning on the spot freezes horizontal motion except during dash, dashDw,
		// posesionGround, back dash or displacement interactions.
		if (this.flipStand && (this.isGrounded || this.isGroundedInverted) && (this.ANIM != "dash" && this.ANIM != "dashDw" && this.ANIM != "posesionGround" && !this.backDashRunning && !this.doingDesplazaXinteraction))
		{
			this.SpeedX = 0f;
			this.velocity.x = 0f;
		}
		if (this.jumpParkourVertical || this.someJumpVert || this._hitSlope)
		{
			this.SpeedX = 0f;
			this.velocity.x = 0f;
		}
		// A bot allowed to parkour starts running up a wall when pushing up past the dead zone
		// while airborne next to a parkour wall. RunningOnWall is set first, so the coroutine is
		// not started twice.
		if (this._thisIsAnEnemy && this._myBotController != null && this._myBotController.CanPerformParkour && !this.RunningOnWall && this._axisVertical > this.minAxisVertical && this.canParkour && !this.isGrounded)
		{
			this.RunningOnWall = true;
			this.DesacelerarRunningOnWall = false;
			base.StartCoroutine(this.RunOnWall());
		}
		if (this.canParkour && !this.isGrounded && !this.isGroundedInverted && this.dirParkour == this.direction && !this.jumpParkourVertical)
		{
			this.SpeedX = -this.MaxSpeed * this.dirParkour;
		}
		// Without queued attack keys, velocity follows SpeedX, and for flyers also SpeedY, with
		// the sign flipped. Rebounds, back dash, chango grabs and reaction pauses leave velocity
		// untouched.
		if (this.keys.Count < 1 || this.GolpeAirWithChangeDir)
		{
			if (!this.reboteX && !this.backDashRunning && !this.inGrabOfChango && !this.pauseStateByReaction)
			{
				this.velocity.x = -this.SpeedX;
				if (this.isVolante && !this.reactionActive && !this.RunningOnWall)
				{
					this.velocity.y = -this.SpeedY;
				}
			}
		}
		else if (!this.pauseStateByReaction)
		{
			// During an attack on the ground, outside dash, dashDw, hop and posesionGround, the
			// attack's own SpeedXGolpes drives movement. By operator grouping, isGroundedInverted
			// qualifies regardless of ANIM.
			if (((this.ANIM != "dash" && this.ANIM != "dashDw" && this.ANIM != "hop" && this.ANIM != "posesionGround" && this.isGrounded) || this.isGroundedInverted) && !this.pauseStateByReaction)
			{
				this.velocity.x = 0f;
				this.SpeedX = 0f;
				this.velocity.x = -this.SpeedXGolpes;
			}
			else if (!this.isGrounded && !this.pauseStateByReaction)
			{
                if (this.isVolante)
                {
					this.velocity.x = -this.SpeedX;
				}
				else if (this.SpeedXGolpes != 0f)
				{
					// An airborne attack with its own speed also overwrites SpeedX, so that speed
					// carries on after the attack.
					this.SpeedX = this.SpeedXGolpes;
					this.velocity.x = -this.SpeedXGolpes;
				}
				else
				{
					this.velocity.x = -this.SpeedX;
				}
			}
		}
		float typeMotion = 0f;
		if (!this.ledgeGrabbed && !this.flipStand && !this.pauseStateByReaction)
		{
			// With neither acc nor dec active, the remaining "out" frames play at speed 2 until
			// framesToUseEnd - 1 is reached, and then locomotion stops.
			if (!this.decActive && !this.accActive)
			{
				if (this._frameOut < this.framesToUseEnd - 1)
				{
					this.anim.SetFloat("FrameMotion", (float)this._frameOutFN());
					this.anim.SetFloat("SpeedMotion", 2f);
					this._frameIn = 0;
					this._frameLoop = 0;
				}
				else
				{
					this.anim.SetBool("LocomotionActive", false);
					this.anim.SetFloat("SpeedMotion", 0f);
					this.anim.SetFloat("FrameMotion", 0f);
					this._frameIn = 0;
					this._frameLoop = 0;
				}
			}
			if (this.decActive)
			{
				this._frameIn = 0;
				// While decelerating, xSpeedAnima grows as speed drops. For example, MaxSpeed 6
				// and velocity.x 3 give 0.5. TypeMotion is 1 for Run, 0 for Walk and 2 for
				// BackWalk.
				this.xSpeedAnima = 1f - Mathf.Abs(this.velocity.x / this.MaxSpeed);
				if (this.stateMovement == "Run")
				{
					this.framesToUseEnd = this.framesEndRun + 1;
					typeMotion = 1f;
				}
				else if (this.stateMovement == "Walk")
				{
					this.framesToUseEnd = this.framesEndWalk + 1;
					typeMotion = 0f;
				}
				else if (this.stateMovement == "BackWalk")
				{
					this.framesToUseEnd = this.framesEndBackWalk + 1;
					typeMotion = 2f;
				}
				this.anim.SetFloat("TypeMotion", typeMotion);
				this.anim.SetBool("LocomotionActive", true);
				this.anim.SetFloat("FrameMotion", (float)this._frameOutFN());
				this.anim.SetFloat("SpeedMotion", 2f);
			}
			if (this.accActive)
			{
				this._frameOut = 0;
				// While accelerating, "in" frames play until full speed (xSpeedAnima 1) or until
				// the start frames run out, and then the loop frames run at speed 1. A reaction
				// suppresses these animator writes.
				this.xSpeedAnima = Mathf.Abs(this.velocity.x / this.MaxSpeed);
				if (this.stateMovement == "Run")
				{
					this.framesToUseStart = this.framesStartRun + 1;
					this.framesToUseLoop = this.framesLoopRun + 1;
					typeMotion = 1f;
				}
				else if (this.stateMovement == "Walk")
				{
					this.framesToUseStart = this.framesStartWalk + 1;
					this.framesToUseLoop = this.framesLoopWalk + 1;
					typeMotion = 0f;
				}
				else if (this.stateMovement == "BackWalk")
				{
					this.framesToUseStart = this.framesStartBackWalk + 1;
					this.framesToUseLoop = this.framesLoopBackWalk + 1;
					typeMotion = 2f;
				}
				bool canAnimate = true;
				if (this.reactionActive)
				{
					canAnimate = false;
				}
				if (canAnimate)
				{
					this.anim.SetFloat("TypeMotion", typeMotion);
					this.anim.SetBool("LocomotionActive", true);
					if (this.xSpeedAnima < 1f && this._frameIn <= this.framesToUseStart)
					{
						this._frameLoop = 0;
						this.anim.SetFloat("FrameMotion", (float)this._frameInFN());
						this.anim.SetFloat("SpeedMotion", 0f);
						if (this._frameLoop > 0)
						{
							this.anim.SetBool("CrouchActive", false);
						}
						this.anim.SetFloat("TypeCrouch", 0f);
						this.anim.SetFloat("FrameCrouch", 0f);
					}
					else
					{
						this.anim.SetFloat("FrameMotion", (float)this._frameLoopFN(0, this.framesToUseLoop));
						this.anim.SetFloat("SpeedMotion", 1f);
					}
				}
			}
		}
		if (!this.isGrounded && !this.isGroundedInverted)
		{
			this._runAnima = 1;
		}
		if (!this.isVolante)
		{
			if ((this.isGrounded || this.isGroundedInverted) && !this.reactionActive)
			{
				this.currFrame = 0f;
				this.totFrame = 1f;
				// "stand" needs zero animation speed and a raw horizontal axis of exactly zero,
				// not just one inside the dead zone.
				if (this.xSpeedAnima == 0f && this.IObj.HorizontalAxisValue == 0f)
				{
					if (this.keys.Count < 1)
					{
						this.ANIM_NAME = "stand";
					}
				}
				else if (this.keys.Count < 1)
				{
					if (this.isGrounded || this.isGroundedInverted)
					{
						this.ANIM_NAME = "run";
					}
					else
					{
						this.ANIM_NAME = "jump";
					}
					if (this.timeActivity == 0f)
					{
						this.restartTime = false;
					}
				}
			}
			else
			{
				this.currFrame = 0f;
				this.totFrame = 1f;
			}
		}
		if (this.cancelDirection)
		{
			this.NoVelocity();
		}
		if (this.ANIM_NAME == "stand")
		{
			this.timeActivity = 0f;
		}
		// Bots that cannot parkour stop dead against a wall.
		if (base.gameObject.name != "RandallCC" && this._myBotController != null && !this._myBotController.CanPerformParkour && this.colWall)
		{
			this.SpeedX = 0f;
			this.velocity.x = 0f;
		}
		if (!this.isGrounded)
		{
			// Wall sides in the air are inferred from facing. direction 0 leaves both flags as
			// they were.
			if (this.colWall || this.colWallRise)
			{
				if (this.direction > 0f)
				{
					this.collisionWallLeft = false;
					this.collisionWallRight = true;
				}
				else if (this.direction < 0f)
				{
					this.collisionWallLeft = true;
					this.collisionWallRight = false;
				}
			}
			else
			{
				this.collisionWallLeft = false;
				this.collisionWallRight = false;
			}
		}
		// A hit by the curve rays cancels horizontal motion before the move. Position is snapped
		// to rayCurveHitPos after it.
		if (this.raysCurvesHit)
		{
			this.velocity.x = 0f;
			this.SpeedX = 0f;
		}
		// The single physics move of the step. For example, velocity.x 6 with a 0.02 step moves
		// 0.12 units.
		this.controller.Move(this.velocity.vector * Time.fixedDeltaTime);
		if (!this.isVolante)
		{
			this.raysFloor();
			// Walking off an edge mid-attack (no contacts, still flagged grounded, no floor rays,
			// not rising, not hopping) drops the character into the air. It keeps the attack speed
			// clamped to ±MaxSpeed and cancels the attack.
			if (this.controller.collisionFlags == CollisionFlags.None && this.isGrounded && !this.raysFloorHit && !this.raysFloorHitUp && this.keys.Count > 0 && this.velocity.y <= 0f && this.stateRandall != randallCharacterController.State.Hop)
			{
				this.suelo = string.Empty;
				this.SpeedX = Mathf.Clamp(this.SpeedXGolpes, -this.MaxSpeed, this.MaxSpeed);
				this.velocity.x = -this.SpeedX;
				this.cancelAnyGolpe();
				this.isGrounded = false;
				this._hitSides = false;
				this.collisionType = "None";
				this.pushWall = false;
				// For an enemy whose behaviour flagged RandallHasEscapedDashAttack, the player
				// controller's copy of that flag is cleared.
				if (base.gameObject.name != "RandallCC" && this.IObj.GetComponent<EnemyStateControllerBase>().BehaviourComponent.RandallHasEscapedDashAttack)
				{
					EncounterController.Instance.ThePlayerController.RandallHasEscapedDashAttack = false;
				}
			}
			if (this.raysFloorHit)
			{
				// Floor rays snap the height to the hit point. Vertical speed is kept only when
				// the upper ray also hit.
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.rayFloorHitPos, 0f);
				if (!this.raysFloorHitUp)
				{
					this.velocity.y = 0f;
				}
			}
			if (this.raysCurvesHit && !this.raysFloorHit)
			{
				base.transform.localPosition = new Vector3(this.rayCurveHitPos, base.transform.localPosition.y, 0f);
			}
			if (base.gameObject.name == "RandallCC")
			{
				// The player's collider y-scale is 3.074 on the ground or while moving to a
				// corner, 1.5 during a hop and 2.4444 otherwise in the air.
				if (this.isGrounded || this.isGroundedInverted)
				{
					base.transform.localScale = new Vector3(1f, 3.074f, 1f);
				}
				else if (!this.randyMovingToCorner)
				{
					if (this.ANIM == "hop")
					{
						base.transform.localScale = new Vector3(1f, 1.5f, 1f);
					}
					else
					{
						base.transform.localScale = new Vector3(1f, 2.4444f, 1f);
					}
				}
				else
				{
					base.transform.localScale = new Vector3(1f, 3.074f, 1f);
				}
			}
			else if (this.isSpider)
			{
				// An underground spider passes through walls on the "ParedIgnoreSpider" layer.
				if (this.spiderUnderGround)
				{
					this.ingnoreCollisions("ParedIgnoreSpider", true);
				}
				else
				{
					this.ingnoreCollisions("ParedIgnoreSpider", false);
				}
			}
		}
		Vector3 randallPos = this.controller.transform.position;
		// The visual sits 1.57 units above the controller for a minero, and desfaceYMinero above
		// it otherwise.
		if (this.isMinero)
		{
			randallPos.y += 1.57f;
		}
		else
		{
			randallPos.y += this.desfaceYMinero;
		}
		this._randall.transform.position = randallPos;
		// directionRandy follows direction for flyers and the visual's x scale for everyone else.
		if (this.isVolante)
		{
			this.directionRandy = this.direction;
		}
		else
		{
			this.directionRandy = this._randall.transform.localScale.x;
		}
		if (!this.isVolante)
		{
			this.drawRaysWallCollision();
		}
		if (this.randyLuz != null)
		{
			this.randyLuz.transform.position = base.transform.position;
		}
		if (base.gameObject.name == "RandallCC")
		{
			// The camera follows the player unless it is possessing, or follows an enemy the
			// player mind-controls. A flying enemy always reports itself grounded to the camera.
			if (!this.randyInPosesion)
			{
				this.controlCam.moviendoCam(this.isGrounded, this.canParkour, this.vertImpulse, this.ledgeGrabbed);
			}
		}
		else if (this.IObj.UnderMindControl && this.PLAYERCONTROLLED)
		{
			if (this.isVolante)
			{
				this.controlCam.moviendoCam(true, this.canParkour, this.vertImpulse, this.ledgeGrabbed);
			}
			else
			{
				this.controlCam.moviendoCam(this.isGrounded, this.canParkour, this.vertImpulse, this.ledgeGrabbed);
			}
		}
		if (!this.isVolante)
		{
			// checkForIgnore refreshes ignorePlats for ground characters only. Flyers reuse the
			// last value in the Background layer toggle below.
			this.checkForIgnore();
		}
		Physics.IgnoreLayerCollision(this.LayerCC, LayerMask.NameToLayer("Background"), this.ignorePlats);
		if (!this.colWall)
		{
			// The wall animation flag is only cleared in this file.
			this.anim.SetBool("WallCollisionActive", false);
		}
	}

	/// <summary>
	/// Makes the Background platforms one-way. Collisions are ignored while rising or jumping,
	/// while falling without a platform ray hit, during a platform crouch drop, and while
	/// possessing. Ignoring moves the object to "subidaCC" only from LayerCC; otherwise it returns
	/// to LayerCC. FixedUpdate applies ignorePlats to the LayerCC and Background layer pair.
	/// </summary>
	private void checkForIgnore()
	{
		bool ignore = false;
		if (this.velocity.y > 0f || this.jumpActive)
		{
			ignore = true;
		}
		else
		{
			if (!this.raysHitWIthPlatform)
			{
				ignore = true;
			}
			if (this._fallingPlatformCrouch)
			{
				ignore = true;
			}
		}
		if (this.randyInPosesion)
		{
			ignore = true;
		}
		if (!ignore)
		{
			if (base.gameObject.layer != this.LayerCC)
			{
				base.gameObject.layer = this.LayerCC;
			}
		}
		else if (base.gameObject.layer == this.LayerCC)
		{
			base.gameObject.layer = LayerMask.NameToLayer("subidaCC");
		}
		this.ignorePlats = ignore;
	}

	/// <summary>
	/// Advances the start-of-movement frame counter and returns the new value, so the first frame
	/// shown is 1. On frame 0 it stops cancelable sounds and plays the "in" sound for the current
	/// stateMovement. While a reaction pauses the state, the counter holds.
	/// </summary>
	private int _frameInFN()
	{
		if (!this.pauseStateByReaction)
		{
			if (this.audios != null && this.audiosActive && this._frameIn == 0)
			{
				this.audios.stopCancelables();
				if (this.stateMovement == "Run")
				{
					this.audios.playSound(this.audios._audioRunIn.nameAudio, true);
				}
				else if (this.stateMovement == "Walk")
				{
					this.audios.playSound(this.audios._audioWalkIn.nameAudio, true);
				}
				else if (this.stateMovement == "BackWalk")
				{
					this.audios.playSound(this.audios._audioBackWalkIn.nameAudio, true);
				}
			}
			this._frameIn++;
		}
		return this._frameIn;
	}

	/// <summary>
	/// Same as _frameInFN for the stopping frames, playing the "out" sound when the counter is 0.
	/// </summary>
	private int _frameOutFN()
	{
		if (!this.pauseStateByReaction)
		{
			if (this.audios != null && this.audiosActive && this._frameOut == 0)
			{
				this.audios.stopCancelables();
				if (this.stateMovement == "Run")
				{
					this.audios.playSound(this.audios._audioRunOut.nameAudio, true);
				}
				else if (this.stateMovement == "Walk")
				{
					this.audios.playSound(this.audios._audioWalkOut.nameAudio, true);
				}
				else if (this.stateMovement == "BackWalk")
				{
					this.audios.playSound(this.audios._audioBackWalkOut.nameAudio, true);
				}
			}
			this._frameOut++;
		}
		return this._frameOut;
	}

	/// <summary>
	/// Cycles _frameLoop over min+1 to max while grounded, inverted-grounded or flying. For
	/// example, min 0 and max 4 give 1, 2, 3, 4, 1 and so on. Airborne it sits at min. Each loop
	/// sound entry whose frame equals the counter plays, and a recolector shakes the camera with
	/// each one.
	/// </summary>
	private int _frameLoopFN(int min = 0, int max = 0)
	{
		if (!this.pauseStateByReaction)
		{
			if (this._frameLoop > max - 1)
			{
				this._frameLoop = min;
			}
			if (this.isGrounded || this.isGroundedInverted || this.isVolante)
			{
				this._frameLoop++;
			}
			else
			{
				this._frameLoop = min;
			}
			if (this.audios != null && this.audiosActive)
			{
				if (this._frameLoop == min)
				{
					this.audios.stopCancelables();
				}
				if (this.stateMovement == "Run")
				{
					for (int i = 0; i < this.audios._audioRunLoop.Count; i++)
					{
						if (this.audios._audioRunLoop[i].frame == this._frameLoop)
						{
							this.audios.playSound(this.audios._audioRunLoop[i].nameAudio, true);
							if (this.isRecolector)
							{
								EncounterController.Instance.CameraShakeController.Shake(0.2f, 0.4f);
							}
						}
					}
				}
				else if (this.stateMovement == "Walk")
				{
					for (int j = 0; j < this.audios._audioWalkLoop.Count; j++)
					{
						if (this.audios._audioWalkLoop[j].frame == this._frameLoop)
						{
							this.audios.playSound(this.audios._audioWalkLoop[j].nameAudio, true);
							if (this.isRecolector)
							{
								EncounterController.Instance.CameraShakeController.Shake(0.2f, 0.4f);
							}
						}
					}
				}
				else if (this.stateMovement == "BackWalk")
				{
					for (int k = 0; k < this.audios._audioBackWalkLoop.Count; k++)
					{
						if (this.audios._audioBackWalkLoop[k].frame == this._frameLoop)
						{
							this.audios.playSound(this.audios._audioBackWalkLoop[k].nameAudio, true);
							if (this.isRecolector)
							{
								EncounterController.Instance.CameraShakeController.Shake(0.2f, 0.4f);
							}
						}
					}
				}
			}
		}
		return this._frameLoop;
	}

	/// <summary>
	/// Same wrap-around as _frameLoopFN without the grounded, pause or sound handling. For example,
	/// min 0 and max 3 yield 1, 2, 3, 1 and so on.
	/// </summary>
	public int _frameLoopPeleaFN(int min = 0, int max = 0)
	{
		if (this._frameLoopPelea > max - 1)
		{
			this._frameLoopPelea = min;
		}
		this._frameLoopPelea++;
		return this._frameLoopPelea;
	}

	public void ActivatePlayerController()
	{
		// FixedUpdate reads PLAYERCONTROLLED for spider digging and for camera following of a
		// mind-controlled enemy.
		this.PLAYERCONTROLLED = true;
    }

    /// <summary>
    /// Drops through a platform from a crouch. While _fallingPlatformCrouch is set, checkForIgnore
    /// keeps platform collisions off. The grandparent transform is detached for the player and
    /// reset to MyParent for an initialized enemy, both before and after the wait, and crouchUp
    /// then starts.
    /// </summary>
    private IEnumerator fallingPlatformCrouch()
	{
        this._fallingPlatformCrouch = true;
		
        float tStart = 0f;
		float tEnd = 0.017f;
		if (base.gameObject.name == "RandallCC")
		{
            base.transform.parent.parent = null;
            this.plataformContainer = null;
		}
		else if (this.IObj.GetComponent<EnemyStateControllerBase>().EnemigoInicializado)
		{
            base.transform.parent.parent = this.IObj.GetComponent<EnemyStateControllerBase>().MyParent;
            this.plataformContainer = this.IObj.GetComponent<EnemyStateControllerBase>().MyParent;
		}
		// With a 0.02 fixed step, one increment already passes 0.017, so the wait lasts one
		// physics step unless a reaction ends it first.
		while (tStart < tEnd && !this.reactionActive)
		{
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
        if (base.gameObject.name == "RandallCC")
        {
            base.transform.parent.parent = null;
            this.plataformContainer = null;
        }
        else if (this.IObj.GetComponent<EnemyStateControllerBase>().EnemigoInicializado)
        {
            base.transform.parent.parent = this.IObj.GetComponent<EnemyStateControllerBase>().MyParent;
            this.plataformContainer = this.IObj.GetComponent<EnemyStateControllerBase>().MyParent;
        }
        this._fallingPlatformCrouch = false;
        base.StartCoroutine(this.crouchUp());
		yield break;
	}
}
