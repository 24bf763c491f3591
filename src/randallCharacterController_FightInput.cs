/*
 * Handles the fight-related input and state changes for one character controller: the landing
 * reset, wall-hit reactions, the spider's dig-in and dig-out coroutines, button handling each time
 * eventsFight runs, and pairing two controllers for a grab. eventsFight reads IObj's button values
 * and sends each press one of two ways. If ANIM, FASE and FASE_CANCEL are all empty, the character
 * is idle and the move starts at once through _fightComponent.framesFight. Otherwise the move's
 * name is added to Golpes and keys, but only while a cancel window is open. animaPreventMultiple
 * is set after queueing and stops more presses from stacking moves. The dig coroutines take turns
 * through faseDig and the endFase0/endFase1 flags, which eventsFight checks before starting the
 * other phase.
 */
using System.Collections;
using UnityEngine;

public partial class randallCharacterController : MonoBehaviour
{
	/// <summary>
	/// Clears the airborne state on landing. The ceiling flag, speed cap, height mask and ray
	/// distances are always reset. If selecAngleInteraccionFisica is set (InGrabChango sets it on
	/// both characters), the method returns before isGrounded is set, so a paired grab stays
	/// airborne. azote picks the vertical velocity given on landing.
	/// </summary>
	public void inGround(bool azote = true)
	{
		colTecho = false;
		superMaxSpeed = false;
		
		if (GetComponent<HeightMaskTick>())
		{
			GetComponent<HeightMaskTick>().EnableMask();
		}
		
		newDistanceHitRay = 0f;
		oldDistanceHitRay = 0f;
		if (!selecAngleInteraccionFisica)
		{
			inGrabOfChango = false;
		}
		else
		{
			return;
		}
		backDashRunning = false;
		isGroundedInverted = false;
		isGrounded = true;
		canParkour = false;
		canParkourRise = false;
		anim.SetBool("A_grounded", true);
		anim.SetFloat("FrameJumpDw", 0f);
		canParkourTime = false;
		jumpParkour = false;
		jumpParkourVertical = false;
		someJumpVert = false;
		notCanParkour = false;
		Acceleration = AccelerationRun;
		Deceleration = DecelerationRun;
		countPV = 0;
		acc = MaxSpeed;
		// While no jump is active, velocity.y is set by the contact side and by azote. For
		// example, a floor landing with azote true gets velYinGround, and one with azote false and
		// no _fallingPlatformCrouch gets -1.501. An "Above"/"Above +" contact flips the sign of
		// velYinGround or uses velYUpMineroRevez. During a jump the velocity is left alone and
		// only the jump acceleration values are applied.
		if (!jumpActive)
		{
			if (collisionType != "Above" && collisionType != "Above +")
			{
				if (azote)
				{
					velocity.y = velYinGround;
				}
				else if (!_fallingPlatformCrouch)
				{
					velocity.y = -1.501f;
				}
				else
				{
					velocity.y = velYinGround;
				}
			}
			else if (azote)
			{
				velocity.y = 0f - velYinGround;
			}
			else if (!_fallingPlatformCrouch)
			{
				velocity.y = velYUpMineroRevez;
			}
			else
			{
				velocity.y = 0f - velYinGround;
			}
		}
		else
		{
			Acceleration = AccelerationJump;
			Deceleration = DecelerationJump;
		}
		_hitSides = false;
		_newHitSides = false;
		// The ledge hitter only matters while airborne, so landing turns off its collider.
		hitterLedge.GetComponent<Collider>().enabled = false;
	}

	public Transform PlatformTransform
	{
		get
		{
			return _platformTransform;
		}
	}

	/// <summary>
	/// Compares squared distance, so the real limit is a distance of 0.1. Points 0.09 apart give
	/// 0.0081 and return true. Points 0.1 apart give 0.01 and return false.
	/// </summary>
	public bool V3Equal(Vector3 a, Vector3 b)
	{
		return Vector3.SqrMagnitude(a - b) < 0.01f;
	}

	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// suelo is written before the possession check, so it tracks the last collider hit even
		// while randyInPosesion ends the method early.
		suelo = hit.collider.name;
		if (randyInPosesion)
		{
			return;
		}

		// A recolector that hits a "Pared" or "ParedNo" collider in the active phase of its dash
		// gets the ReactionRocks reaction with that reaction's damage. The check on reactionActive
		// keeps the reaction from stacking.
		if (isRecolector)
		{
			if (hit.collider.name == "Pared" || hit.collider.name == "ParedNo")
			{
				if (ANIM == "dash" && FASE == "active" && !reactionActive)
				{
					receiverReaction(ReactionRocks, false, false, false, false, ReactionRocks.Damage);
				}
			}
		}
	}
	
	/// <summary>
	/// Dig-in phase (faseDig 0). It waits in fixed steps until 49/60 s (about 0.817 s) has built
	/// up. With a fixed step of 0.02 that takes 41 steps, and DigFrame ends at 41 because it counts
	/// steps rather than 60 fps frames. The hurtbox is turned off here and stays off until
	/// DigFasesOut finishes. Setting endFase0 at the end is what lets eventsFight start
	/// DigFasesOut.
	/// </summary>
	private IEnumerator DigFasesIn()
	{
		GetComponent<HeightMaskTick>().EnableMask();
		GameObject _fxVisual = null;
		if (this.MindFxReaction != null)
		{
			MindFxReaction.SetActive(false);
		}
		if (effectSpiderDigIn != null)
		{
			_fxVisual = Instantiate(effectSpiderDigIn);
			_fxVisual.transform.parent = transform.parent;
			_fxVisual.transform.position = this.transform.position;
		}
		
		// Clears the stick direction and horizontal speed so the character stays still while
		// digging.
		joystickDirNull();

		if (audios != null && audiosActive)
		{
			audios.playSound(audios._audioDigIn.nameAudio, true);
		}

		velocity.x = 0.0f;
		SpeedX = 0.0f;

		endFase0 = false;
		faseDig = 0;
		digActive = true;
		animaPreventMultiple = true;
		anim.SetFloat("FaseDig", 0);
		anim.SetFloat("DigFrame", 0.0f);
		anim.SetBool("DigActive", true);
		float tStart = 0.0f;
		float tEnd = 49f/60;
		float frame = 0.0f;
		myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
		while (tStart < tEnd)
		{

			frame++;
			anim.SetFloat("DigFrame", frame);

			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		animaPreventMultiple = false;

		spiderUnderGround = true;
		endFase0 = true;

	}

	/// <summary>
	/// Dig-out phase (faseDig 1), timed the same way over 35/60 s, which is 30 steps at a fixed
	/// step of 0.02. It tells the underground effect's Animator to play "Exit". When it ends it
	/// turns the hurtbox back on, clears digActive and the DigActive parameter, and sets endFase1
	/// so a new dig-in can start.
	/// </summary>
	private IEnumerator DigFasesOut()
	{
		GetComponent<HeightMaskTick>().EnableMask();
		
		if (_effectSpiderUnderGround != null)
		{
			_effectSpiderUnderGround.GetComponent<Animator>().SetBool("Exit", true);
		}		
		
		if (audios != null && audiosActive)
		{
			audios.playSound(audios._audioDigOut.nameAudio, true);
		}
		GameObject _fxVisual = null;
		
		
		joystickDirNull();
		velocity.x = 0.0f;
		SpeedX = 0.0f;
		endFase1 = false;
		faseDig = 1;
		float tStart = 0.0f;
		float tEnd = 35f / 60;
		float frame = 0.0f;
		anim.SetFloat("FaseDig", 1);
		anim.SetFloat("DigFrame", 0.0f);
		anim.SetBool("DigActive", true);
		myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
		animaPreventMultiple = true;
		if (effectSpiderDigOut != null)
		{
			_fxVisual = Instantiate(effectSpiderDigOut);
			_fxVisual.transform.parent = transform.parent;
			_fxVisual.transform.position = this.transform.position;
		}
		while (tStart < tEnd)
		{

			frame++;
			anim.SetFloat("DigFrame", frame);

			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		animaPreventMultiple = false;
		
		anim.SetBool("DigActive", false);

		spiderUnderGround = false;
		endFase1 = true;
		digActive = false;
		myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
		// DigFasesIn hid MindFxReaction, so it is shown again only if the character is still under
		// mind control.
		if (this.MindFxReaction != null)
		{
			if (IObj.UnderMindControl)
			{
				MindFxReaction.SetActive(true);
			}
			else
			{
				MindFxReaction.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Handles this call's fight input in a fixed order: Fire1 edge, grab hitter, spider grab,
	/// special, grab, fierce, jab, jump and dash. Several blocks return early and skip every later
	/// block, including the dash-axis edge tracking near the end. While recoveryNoCancelable is
	/// set, all input is ignored.
	/// </summary>
	private void eventsFight()
	{
		if (recoveryNoCancelable)
		{
			return;
		}

		// Detects a rising edge on Fire1. newAxisFire1Grab is true only on the call where the axis
		// first goes above 0.1, and axisFire1Grab stays true until the axis drops again.
		newAxisFire1Grab = false;
		if (IObj.AxisRawFire1 > 0.1f)
		{
			if (!axisFire1Grab)
			{
				axisFire1Grab = true;
				newAxisFire1Grab = true;
			}
		}
		else
		{
			axisFire1Grab = false;
		}

		// The physical-interaction hitter is turned on when ButtonValueDown_grab is true (off a
		// ledge, out of a reaction, not already grabbed) and turned off on any other call.
		if (IObj.ButtonValueDown_grab && !ledgeGrabbed && !reactionActive)
		{
			if (hitterInteraccionFisica != null && !inGrabOfChango)
			{
				hitterInteraccionFisica.SetActive(true);
			}
		}
		else if (hitterInteraccionFisica != null && hitterInteraccionFisica.activeInHierarchy)
		{
			hitterInteraccionFisica.SetActive(false);
		}

		// For "RandallCC" only. Fire1 with the stick near 180° (|angle| >= 157.5) searches for a
		// mind-controlled, underground spider that is not Fighting, with relative distance x < 3
		// and y < 2. The first one found is moved 2.3 units ahead of the player, turned to face
		// the player and grabbed.
		if (RandallInputManager.Instance.CharacterActions.Fire1.RawValue > 0.1f && this.gameObject.name == "RandallCC")
		{
			if (Mathf.Abs(_axisAngle) >= 157.5f)
			{
				for (int j = 0; j < EncounterController.Instance.EnemyControllerCollection.Count; j++)
				{
					var e = EncounterController.Instance.EnemyControllerCollection[j];
					if (e.isSpider && e.stateRandall != State.Fighting && e.spiderUnderGround && e.IObj.GetComponent<EnemyStateControllerBase>().EnemyUnderMindControl == true)
					{
						if (EncounterController.Instance.getPlayerRelativeDistances(e.transform).x < 3f)
						{
							if (EncounterController.Instance.getPlayerRelativeDistances(e.transform).y < 2f)
							{
								e.transform.position = new Vector3(transform.position.x + 2.3f * direction, e.transform.position.y, e.transform.position.z);
								e.direction = (int)EncounterController.Instance.LookTowardsRandall(e.transform);
								e._randall.transform.localScale = new Vector3(e.direction, 1f, 1f);
								e.addGrabSpider();
								this.Spider = e;
								InGrabSpider();
								break;
							}
						}
					}
				}

				// Whenever the angle test passes, the rest of the input handling is skipped, even
				// if no spider was grabbed.
				return;
			}
		}

		// btnJabActive marks a jab press on the ground. chargeEnd clears it when grab or jab is
		// released.
		if (IObj.ButtonValueDown_jab && isGrounded)
		{
			btnJabActive = true;
		}

		if (IObj.ButtonValueUp_grab)
		{
			chargeEnd();
		}
		if (IObj.ButtonValueDown_Heal && isCarcelero && !reactionActive && !doingDesplazaXinteraction)
		{
			healIn();
		}
		if (IObj.ButtonValueDown_Special)
		{
			// The player's mental punch. On the ground it is blocked during a dash animation. In
			// the air it needs no wall or ledge contact.
			if (this.gameObject.name == "RandallCC" && this.hasMentalPunch && !reactionActive && !isRecolector && !isLavaman)
			{
				if (isGrounded)
				{
					if (!anim.GetBool("DashActive"))
					{
						specialRandall();
					}
				}
				else if (!colWall && !colWallRise && !ledgeGrabbed && !isGrounded)
				{
					specialRandallAir();
				}
			}
			if (isSpider || isVolante || isRecolector || isMinero || isMino || isLavaman || isCarcelero || isChangoProyectil)
			{
				if (!reactionActive && !doingDesplazaXinteraction)
				{
					// A player-controlled volante stops here, so none of the later input blocks
					// run for it.
					if (isVolante && PLAYERCONTROLLED)
					{
						return;
					}

					if (!animaPreventMultiple && (isGrounded || isVolante))
					{
						if (!isMinero && !isCarcelero)
						{
							if (isChangoProyectil)
							{
								specialIn();
							}
							else if (!isRecolector)
							{
								if (isSpider)
								{
									// An underground spider uses the energy special and then
									// removes the bar's current value, which empties
									// barraDelayAccion.
									if (!spiderUnderGround)
									{
										specialIn();
									}
									else
									{
										specialInEnergy();
										IObj.barraDelayAccion.RemoveFromCurrentValue(IObj.barraDelayAccion.CurrentValue);
									}
								}
								else
								{
									if (isMino)
									{
										Debug.Log("Special In");
									}
									specialIn();
								}
							}
							else if (_axisAngleActive)
							{
								if (Mathf.Abs(_axisAngle) >= 0 && Mathf.Abs(_axisAngle) <= 67.5f)
								{
									specialIn();
								}
								else if (Mathf.Abs(_axisAngle) > 67.5f && Mathf.Abs(_axisAngle) <= 112.5f)
								{
									if (IObj.barraDelayAccion != null && IObj.barraDelayAccion.CurrentValue == IObj.barraDelayAccion.CurrentMaxValue)
									{
										specialInEnergy();
										IObj.barraDelayAccion.RemoveFromCurrentValue(IObj.barraDelayAccion.CurrentValue);
									}
								}
								else if (Mathf.Abs(_axisAngle) > 112.5f && Mathf.Abs(_axisAngle) <= 180f)
								{
									specialIn();
								}
							}
							else
							{
								specialIn();
							}
						}
					}

					// Minero and carcelero only. In the air, a forward stick angle (0–67.5, minero
					// only) gives specialPoundEnemy(-1), and 112.5–180 gives specialPoundEnemy(1).
					// On the ground only the carcelero has a special; the minero does nothing
					// here.
					if (!animaPreventMultiple && (isMinero || isCarcelero))
					{
						if (!isGrounded)
						{
							if (_axisAngleActive)
							{
								if (Mathf.Abs(_axisAngle) >= 0 && Mathf.Abs(_axisAngle) <= 67.5f && !isCarcelero)
								{
									specialPoundEnemy(-1);
								}
								else if (Mathf.Abs(_axisAngle) > 112.5f && Mathf.Abs(_axisAngle) <= 180f)
								{
									specialPoundEnemy(1);
								}
							}
						}
						else if (isCarcelero)
						{
							specialIn();
						}
					}
				}
			}
		}

		if (IObj.ButtonValueDown_grab)
		{
			// Grab moves belong only to "RandallCC" and are blocked while touching a ledge or
			// wall.
			if (this.gameObject.name != "RandallCC")
			{
				return;
			}

			if (ledgeGrabbed || colWall || colWallRise)
			{
				return;
			}

			if (isGrounded && !jumpActive)
			{
				// If any of ANIM, FASE or FASE_CANCEL is set, a move is running. GrabDash is then
				// queued only if keys is not empty, a cancel window is open and the current move
				// can whiff-cancel, has hit, or is a dash. Parrying, or having GrabDash already
				// last in keys, prevents a second one.
				if (!(FASE_CANCEL == string.Empty) || !(FASE == string.Empty) || !(ANIM == string.Empty))
				{
					PeleaReacciones.ClassGolpe golpe3 = searchGolpePR(ANIM);
					if (keys.Count > 0 && !(FASE_CANCEL == string.Empty) && (golpe3.WHIFF_CANCEL || hitStrike || ANIM == "dash"))
					{
						if (!initParry && (string)keys[keys.Count - 1] != "GrabDash")
						{
							PeleaReacciones.ClassGolpe golpe5 = searchGolpePR("GrabDash");
							Golpes.Add(golpe5.NAME);
							keys.Add(golpe5.NAME);
							animaPreventMultiple = true;
						}
					}
				}
				else
				{
					getAngleJoystickFight();
					PeleaReacciones.ClassGolpe golpe2 = searchGolpePR("GrabDash");
					Golpes.Add(golpe2.NAME);
					keys.Add(golpe2.NAME);
					anim.SetFloat("FightAltura", 1f);
					anim.SetFloat("FightGolpeCount", golpe2.CATEGORIA);
					StartCoroutine(_fightComponent.framesFight(golpe2, 0f, true));
				}
			}
			else if (!(FASE_CANCEL == string.Empty) || !(FASE == string.Empty) || !(ANIM == string.Empty) || inGrabOfChango)
			{
				PeleaReacciones.ClassGolpe golpe = searchGolpePR(ANIM);
				if (keys.Count > 0 && !(FASE_CANCEL == string.Empty) && (golpe.WHIFF_CANCEL || hitStrike || ANIM == "hop") && !inGrabOfChango)
				{
					if (!initParry)
					{
						PeleaReacciones.ClassGolpe golpe4 = searchGolpePR("GrabAir");
						Golpes.Add(golpe4.NAME);
						keys.Add(golpe4.NAME);
						animaPreventMultiple = true;
					}
				}
			}
			else
			{
				if (!ledgeGrabbed)
				{
					if (colWall || colWallRise)
					{
						canParkour = false;
						canParkourTime = false;
						cancelDirection = false;
						inFrenado = false;
						colWall = false;
						colWallRise = false;
						anim.SetBool("WallCollisionActive", false);
						if (!isGrounded)
						{
							anim.SetFloat("TypeJump", 0f);
							if (jumpDown != null)
							{
								StopCoroutine(jumpDown);
							}
							jumpDown = StartCoroutine(jumpDw(Mathf.Abs(velocity.y), -1f));
						}
					}
				}
				else
				{
					newAxisFire1Release = false;
					preventLedge = false;
					StartCoroutine(ledgeEnabledFn(0.1667f));
					StartCoroutine(timerHitterLedgeRelease(0f, false));
				}

				// Starts GrabAir at once from an idle air state.
				getAngleJoystickFight();
				PeleaReacciones.ClassGolpe golpe2 = searchGolpePR("GrabAir");
				Golpes.Add(golpe2.NAME);
				keys.Add(golpe2.NAME);
				anim.SetFloat("FightGolpeCount", golpe2.CATEGORIA);
				StartCoroutine(_fightComponent.framesFight(golpe2, 0f, true));
			}
		}

		if (IObj.ButtonValueDown_fierce)
		{
			if (this.gameObject.name == "RandallCC" || isSpider)
			{
				return;
			}

			// Fierce moves are for grounded characters other than "RandallCC" and spiders, and
			// only when nothing is already queued.
			if (animaPreventMultiple || !isGrounded)
			{
				return;
			}

			// Picks the index into JabExtras. 0 means a neutral stick, 1 means the stick points
			// where directionRandy faces, and 2 means it points the other way. For example,
			// _axisHorizontal -0.5 with directionRandy 1 gives cat 2. If JabExtras has no entry at
			// cat, the loop finds nothing.
			if (_axisHorizontal == 0f)
			{
				cat = 0;
			}
			else if (_axisHorizontal > 0f && directionRandy > 0f || _axisHorizontal < 0f && directionRandy < 0f)
			{
				cat = 1;
			}
			else
			{
				cat = 2;
			}

			string[] jabExtras = JabExtras;
			for (int j = 0; j < jabExtras.Length; j++)
			{
				if (cat == j)
				{
					PeleaReacciones.ClassGolpe golpe = searchGolpePR(jabExtras[cat]);
					if ((FASE_CANCEL == string.Empty) && (FASE == string.Empty) && (ANIM == string.Empty) && (golpe != null))
					{
						getAngleJoystickFight();
						Golpes.Add(golpe.NAME);
						keys.Add(golpe.NAME);
						anim.SetFloat("FightAltura", 1f);
						anim.SetFloat("FightGolpeCount", golpe.CATEGORIA);
						StartCoroutine(_fightComponent.framesFight(golpe, 0f, true));
					}
					else
					{
						PeleaReacciones.ClassGolpe golpe2 = searchGolpePR(ANIM);
						if (keys.Count > 0 && !(FASE_CANCEL == string.Empty) && !animaPreventMultiple && (golpe2.WHIFF_CANCEL || hitStrike || ANIM == "dash") && !initParry)
						{
							Golpes.Add(golpe.NAME);
							keys.Add(golpe.NAME);
							animaPreventMultiple = true;
						}
					}
					break;
				}
			}
		}

		if (IObj.ButtonValueUp_fierce)
		{
			btnFierceActive = false;
		}

		if (IObj.ButtonValueDown_jab)
		{
			// A recolector's jab only calls movesRecolector.fire and does nothing else.
			if (isRecolector)
			{
				GetComponent<movesRecolector>().fire();
			}

			if (reactionActive || isRecolector)
			{
				return;
			}

			if ((isGrounded && !jumpActive) || ledgeGrabbed)
			{
				jabsGround();
			}
			else if (anim.GetFloat("FrameJumpUp") > 3f)
			{
				if (!colWall && !colWallRise && !ledgeGrabbed)
				{
					if (this.gameObject.name == "RandallCC")
					{
						jabsAir();
					}
					else if (_myBotController.CanJumpAttack)
					{
						jabsAir();
					}
				}
			}
			else if (this.isChicaPunk)
			{
				jabsAir();
			}
		}

		// This reads the Jab release from the RandallInputManager singleton, not from IObj.
		if (RandallInputManager.Instance.CharacterActions.Jab.WasReleased)
		{
			chargeEnd();
		}

		if (IObj.ButtonValueDown_jump)
		{
			// Jump during the player's dash. It is ignored once the character has moved more than
			// 0.5 from rayFloorHitLastPos, or is airborne with no floor ray. If dash is also held
			// and the last key is "dash" or "dashDw", a grounded hop is queued. Otherwise the dash
			// is dropped and a jump starts at once.
			if (keys.Count > 0 && !hitStop && !hitGrab && ANIM == "dash" && this.gameObject.name == "RandallCC")
			{
				if (Mathf.Abs(rayFloorHitLastPos - this.transform.position.x) > 0.5f)
				{
					return;
				}

				if (!isGrounded && !raysFloorHit)
				{
					return;
				}

				if (axisDash || IObj.ButtonValueDown_dash)
				{
					if ((string)keys[keys.Count - 1] == "dash" || (string)keys[keys.Count - 1] == "dashDw")
					{
						if (!dashDwRecovery && isGrounded)
						{
							PeleaReacciones.ClassGolpe golpe = searchGolpePR("hop");
							if (golpe != null)
							{
								Golpes.Add(golpe.NAME);
								keys.Add(golpe.NAME);
							}
						}
					}
				}
				else if (ANIM == "dash")
				{
					anim.SetBool("FightActive", false);
					removeKey(ANIM);
					resetFasesAnima();
					changeAnima = true;
					jumpEfective(false, 0f, 0f);
				}
			}
			else if (isMino && ANIM == "dashAir" && !isGrounded)
			{
				newAxisDash = false;
				endDown = false;
				anim.SetBool("FightActive", false);
				removeKey(ANIM);
				resetFasesAnima();
				changeAnima = true;
				jumpEfective(false, 0f, 0f);
			}
		}

		// Edge detection for the dash axis. A raw value above -0.8 that is not 0 counts as
		// pressed, so 0.5 or -0.3 count and -0.9 does not. newAxisDash is true only on the first
		// pressed call, newAxisHop stays true while pressed, and oldAxisRaw/newAxisRaw hold the
		// previous and current raw values.
		newAxisDash = false;
		oldAxisRaw = newAxisRaw;
		newAxisRaw = IObj.AxisRawDash;
		if (IObj.AxisRawDash > -0.8f && IObj.AxisRawDash != 0f)
		{
			if (!axisDash)
			{
				axisDash = true;
				newAxisDash = true;
			}

			newAxisHop = true;
		}
		else
		{
			axisDash = false;
			newAxisHop = false;
		}

		if (IObj.ButtonValueDown_dash || newAxisDash)
		{
			if (hitGrab || reactionActive)
			{
				return;
			}

			// A grounded spider with an empty keys list uses dash to dig instead of dashing.
			// Starting DigFasesIn sets faseDig 0 but leaves endFase0 false, so the dig-out check
			// below cannot start in the same call. Only non-player spiders dig out here.
			if (isSpider && isGrounded && !jumpActive && keys.Count < 1)
			{
				if (faseDig == 1 && endFase1)
				{
					myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
					StartCoroutine(DigFasesIn());
				}

				if (!PLAYERCONTROLLED && faseDig == 0 && endFase0)
				{
					myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
					StartCoroutine(DigFasesOut());
				}

				return;
			}

			// A new dash during a dash needs canLinkDash.
			if (ANIM == "dash" && !canLinkDash)
			{
				return;
			}

			if (crouchActive)
			{
				return;
			}

			if (isGrounded || raysFloorHit)
			{
				PeleaReacciones.ClassGolpe golpe3 = searchGolpePR("dash");
				if (golpe3 == null)
				{
					return;
				}

				// When idle, the ground dash starts at once with its activity timer reset. If FASE
				// is set or a ground special is playing, the press is ignored. Otherwise a dash is
				// queued, unless ANIM is already "dash".
				if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty)
				{
					restartTime = false;
					timeActivity = 0f;
					dashIn();
				}
				else
				{
					if (ANIM == "especialGround" || ANIM == "especialUpGround" || ANIM == "especialFrontGround" ||
					    FASE != string.Empty)
					{
						return;
					}

					if (keys.Count > 0 && ANIM != "dash" && !initParry)
					{
						animaPreventMultiple = true;
						PeleaReacciones.ClassGolpe golpe2 = searchGolpePR("dash");
						Golpes.Add(golpe2.NAME);
						keys.Add(golpe2.NAME);
					}
				}

				return;
			}

			if (!isGrounded && !raysFloorHit)
			{
				// Only enemies can air dash. From idle it first drops any wall contact, then
				// starts dashAirIn. If a move is running, dashAir is queued unless it is already
				// playing.
				if (!_thisIsAnEnemy)
				{
					return;
				}

				PeleaReacciones.ClassGolpe golpe = searchGolpePR("dashAir");
				if (golpe == null)
				{
					return;
				}

				if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty)
				{
					getAngleJoystickFight();
					if (!ledgeGrabbed)
					{
						if (colWall || colWallRise)
						{
							canParkour = false;
							canParkourTime = false;
							cancelDirection = false;
							inFrenado = false;
							colWall = false;
							colWallRise = false;
							anim.SetBool("WallCollisionActive", false);
							if (!isGrounded)
							{
								anim.SetFloat("TypeJump", 0f);
								if (jumpDown != null)
								{
									StopCoroutine(jumpDown);
								}

								jumpDown = StartCoroutine(jumpDw(Mathf.Abs(velocity.y), -1f));
							}
						}
					}
					else
					{
						newAxisFire1Release = false;
						preventLedge = false;
						StartCoroutine(ledgeEnabledFn(0.1667f));
						StartCoroutine(timerHitterLedgeRelease(0f, false));
					}

					dashAirIn();
				}
				else if (keys.Count > 0 && ANIM != "dashAir")
				{
					animaPreventMultiple = true;
					PeleaReacciones.ClassGolpe golpe2 = searchGolpePR("dashAir");
					Golpes.Add(golpe2.NAME);
					keys.Add(golpe2.NAME);
				}

				return;
			}
		}		
	}
	

	/// <summary>
	/// Queues JabDash under the same cancel-window rule as the other queued moves: keys not empty,
	/// FASE_CANCEL set, nothing already queued, and a whiff-cancel, a hit or a dash.
	/// </summary>
	private void dashUppercutLavaman()
	{
		PeleaReacciones.ClassGolpe golpe = searchGolpePR("JabDash");
		if (golpe != null && keys.Count > 0 && FASE_CANCEL != string.Empty && !animaPreventMultiple && (golpe.WHIFF_CANCEL || hitStrike || ANIM == "dash"))
		{
			Golpes.Add(golpe.NAME);
			keys.Add(golpe.NAME);
			animaPreventMultiple = true;
		}
	}

	private void chargeButtonInit()
	{
		buttonCharge = true;
	}

	public void chargeEnd()
	{
		// Clears both the charge flag and the grounded jab flag.
		buttonCharge = false;
		btnJabActive = false;
	}


	/// <summary>
	/// Puts this character and enemy into a shared airborne grab. The sharedAirFreeze coroutine is
	/// stopped by its name before the null and already-grabbed checks, so it stops even when the
	/// method then returns. Both become invincible with their hurtboxes off, and both get
	/// selecAngleInteraccionFisica, which makes inGround return early. The enemy copies MaxSpeed
	/// and the interaction speeds so the pair moves alike. Both get zero velocity and a "Normal"
	/// jump state, then timeSelectDirection(enemy) runs. A spider enemy gets the underground or
	/// surface interaction parameter depending on spiderUnderGround.
	/// </summary>
	public void InGrabChango(randallCharacterController enemy)
	{
		if (runningSharedFreeze)
		{
			runningSharedFreeze = false;
			base.StopCoroutine("sharedAirFreeze");
		}

		if (inGrabOfChango || enemy == null)
		{
			return;
		}

		if (limitArea != null)
		{
			limitArea.GetComponent<AreaLimite>().exitObligado();
			limitArea.SetActive(false);
		}

		IObj.ResetController();
		enemy.IObj.ResetController();
		enemy.inGrabOfChango = true;
		inGrabOfChango = true;
		IsInvencible = true;
		enemy.IsInvencible = true;
		selecAngleInteraccionFisica = true;
		enemy.selecAngleInteraccionFisica = true;
		enemy.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
		myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
		enemy.MaxSpeed = MaxSpeed;
		enemy.speedXInteracionChango = speedXInteracionChango;
		enemy.speedYInteracionChango = speedYInteracionChango;
		endDown = false;
		hitGolpeInAir = false;
		velocity.y = 0f;
		enemy.velocity.y = 0f;
		velocity.x = 0f;
		enemy.velocity.x = 0f;
		SpeedX = 0f;
		enemy.SpeedX = 0f;
		enemy.cancelDirection = false;
		enemy.pauseGravity = false;
		enemy.ledgeGrabbed = false;
		enemy.isGrounded = false;
		enemy.jumpFalling = false;
		enemy.releaseJumpActive = false;
		enemy.jumpActive = true;
		enemy.stopUpJump = false;
		enemy.typeOfJump = "Normal";
		enemy.hitGolpeInAir = true;
		cancelDirection = false;
		pauseGravity = false;
		ledgeGrabbed = false;
		isGrounded = false;
		jumpFalling = false;
		releaseJumpActive = false;
		jumpActive = true;
		stopUpJump = false;
		typeOfJump = "Normal";
		hitGolpeInAir = true;
		anim.SetBool("A_grounded", false);
		anim.SetBool("WallCollisionActive", false);
		anim.SetBool("UploadCorner", false);
		anim.SetBool("DashActive", false);
		anim.SetBool("ReactionActive", false);
		anim.SetBool("LedgeGrabbed", false);
		anim.SetBool("FightActive", false);
		anim.SetBool("InteraccionSpider", false);
		anim.SetBool("InteraccionChango", true);
		anim.SetBool("WonkieActive", false);
		enemy.anim.SetBool("A_grounded", false);
		enemy.anim.SetBool("WallCollisionActive", false);
		enemy.anim.SetBool("UploadCorner", false);
		enemy.anim.SetBool("DashActive", false);
		enemy.anim.SetBool("ReactionActive", false);
		enemy.anim.SetBool("LedgeGrabbed", false);
		enemy.anim.SetBool("FightActive", false);
		if (enemy.isSpider)
		{
			if (enemy.spiderUnderGround)
			{
				enemy.anim.SetBool("InteraccionSpiderUnder", true);
			}
			else
			{
				enemy.anim.SetBool("InteraccionSpider", true);
			}
		}
		else
		{
			enemy.anim.SetBool("InteraccionChango", true);
		}

		superMaxSpeed = false;
		enemy.anim.SetBool("WonkieActive", false);
		StartCoroutine(timeSelectDirection(enemy));
	}
}
