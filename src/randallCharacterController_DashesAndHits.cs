/*
 * Runs one fighter's parry, ground dash and down-dash movement, hop, and the hit reactions on both
 * the attacker and receiver sides. Inputs land in the keys and Golpes lists. The dash coroutines
 * read the newest key, or ANIM when keys is empty, and keep driving SpeedX and velocity.x while
 * that name stays "dash" or "dashDw". They then hand control back to run, idle or crouch by
 * setting animator parameters and frame counters. On a hit, waitForNewReactionR leads into
 * receiverReaction, which applies damage and shields, picks the animator reaction and starts
 * hitStopReceiver. attackerReaction puts the hitter into hit stop.
 */
using UnityEngine;
using System.Collections;

public partial class randallCharacterController : MonoBehaviour {

	public void addParry()
	{
		// The parry entry is chosen by grounding, so peleaReaccion.GolpesObj needs both a "parry"
		// and a "parryAir" entry; searchGolpePR returns null for a name it lacks.
		string golpePara="parry";
		if(!isGrounded)
		{
			golpePara="parryAir";
		}

		PeleaReacciones.ClassGolpe newGolpeSpecial=searchGolpePR(golpePara);

		// With no cancel window, phase or animation running, the parry starts at once and the
		// character turns invincible for its frames.
		if(FASE_CANCEL==string.Empty &&  FASE== string.Empty && ANIM== string.Empty)
		{
			getAngleJoystickFight(true); // Asigna por Flechitas.

			animaPreventMultiple=true;

			IsInvencible=true;
			Golpes.Add(newGolpeSpecial.NAME);
			keys.Add(newGolpeSpecial.NAME);

			anim.SetFloat("FightAltura",1);
			anim.SetFloat("FightGolpeCount",newGolpeSpecial.CATEGORIA);

			StartCoroutine(_fightComponent.framesFight(newGolpeSpecial,0,true));
			
		}
		else
		{
			PeleaReacciones.ClassGolpe prevouseplay=searchGolpePR(ANIM);

			//recovery:
			IsInvencible=true;


			// While other inputs are still queued, the parry is only appended so it plays in turn.
			// With an empty queue it also sets the animator and starts its frames itself.
			if(keys.Count>0)
			{
				Golpes.Add(newGolpeSpecial.NAME);
				keys.Add(newGolpeSpecial.NAME);
				animaPreventMultiple=true;
			}
			else
			{
				Golpes.Add(newGolpeSpecial.NAME);
				keys.Add(newGolpeSpecial.NAME);
				animaPreventMultiple=true;
				anim.SetFloat("FightAltura",1);
				anim.SetFloat("FightGolpeCount",newGolpeSpecial.CATEGORIA);
				StartCoroutine(_fightComponent.framesFight(newGolpeSpecial,0,true));
			}
			
			anim.SetBool("DashActive",false);
		}
	}



	/// <summary>
	/// Waits the freeze before a down-dash moves. Example: timeDashDwNoMove 0.1 with a fixed step
	/// of 0.02 gives five fixed steps, unless ANIM stops being "dashDw" or a respawn starts.
	/// </summary>
	IEnumerator noMoveDashDw()
	{
		float tStart=0;
		float tFinal=timeDashDwNoMove;
		while(tStart < tFinal && ANIM=="dashDw" && !respawnActive)
		{
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		if(ANIM=="dashDw")
		{
			startDashDwNoMove();
		}
		else
		{
			// If ANIM has moved on but "dashDw" is the newest queued key, the dash was linked from
			// a previous move and still launches.
			if(keys.Count>0 &&(string)keys[keys.Count-1]=="dashDw")
			{
				startDashDwNoMove();
			}
		}

	}

	IEnumerator noMoveDash()
	{
		float tStart=0;
		float tFinal=timeDashNoMove;
		// dashLink is fixed once, before the loop. A dash queued behind another move therefore
		// holds the freeze for the whole time, even though ANIM is not "dash".
		bool dashLink=false;
		if(ANIM == "dash")
		{
			
		}
		else
		{
			if(keys.Count>0 &&(string)keys[keys.Count-1]=="dash")
			{
				dashLink=true;
			}
		}
		while(tStart < tFinal && (ANIM == "dash" ||dashLink)  && !respawnActive)
		{
			// Horizontal motion is zeroed on every step, so the character stays still during the
			// startup.
			velocity.x=0;
			SpeedX=0;
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		if(ANIM == "dash")
		{
			startDashNoMove();
		}
		else
		{
			if(keys.Count>0 &&(string)keys[keys.Count-1]=="dash")
			{
				startDashNoMove();
			}
		}
		
	}

	/// <summary>
	/// Launches the down-dash movement only when the newest key, or ANIM if nothing is queued, is
	/// "dashDw" and the character is grounded.
	/// </summary>
	void startDashDwNoMove()
	{
		//no animation dash

				//reutilizar
				if((keys.Count>0 ? (string)keys[keys.Count-1] : ANIM)=="dashDw" && isGrounded)
				{
					PeleaReacciones.ClassGolpe newGolpeSpecial=searchGolpePR("dashDw");
					StartCoroutine(MovingDashDw(timeDashDwMove)); // segundo parametro es tiempo de impulso
				}
	}

	void startDashNoMove()
	{
		//no animation dash
		//evitar glitches con el limite de A_limite donde se desactiva y luego no se teletransporta a donde deberia
		if(PisoDashExtra!=null)
		{
			// The extra dash floor is hidden, its collider turned off and the reference cleared
			// before the dash, so it can't be reused for this dash.
			PisoDashExtra.GetComponent<Renderer>().enabled=false;
			PisoDashExtra.GetComponent<Collider>().enabled=false;
			PisoDashExtra=null;
		}

				//reutilizar
		if((keys.Count>0 ? (string)keys[keys.Count-1] : ANIM)=="dash" && isGrounded)
		{
			// Uses the same newest-key-or-ANIM test as the down-dash. timeDashMove sets how long
			// the impulse lasts.
			StartCoroutine(MovingDash(timeDashMove)); // segundo parametro es tiempo de impulso
		}
	}

	IEnumerator MovingDashDw(float Tiempo)
	{
		float tStart=0;
		float valStart=1;
		float valChange=0;
		float count=0;
		//cambiar a Iease en todos lados, pero garantizar que en el run el valor es positivo y en el dash es negativo
		float ease=0;
		float tFinal=Tiempo;

		float dist=controller.transform.position.x;
		timeDashDwActive=0;

		cancelCurrentDash=false;
		dashDwRecovery=false;
		// cual is read once, so later changes to keys or ANIM don't stop the loop. Only time,
		// leaving the ground, respawn or cancelCurrentDash end it.
		string cual="-";
		if(keys.Count>0)
		{
			cual=keys[keys.Count-1] as string;
		}
		else
		{
			cual=ANIM;
		}

		SpeedX=0;
		velocity.x=0;

		
				//dash sigue activo en vez de dashDw controlar adentro del while
		while(tStart<tFinal && cual=="dashDw" && isGrounded && !respawnActive)
		{
			//si tienen trail: usar el tstart
			
			SpeedX=-xSpeedDash*directionRandy;
			// velocity.x is the negative of SpeedX. Example: xSpeedDash 10 and directionRandy -1
			// give SpeedX 10 and velocity.x -10, so the dash moves along the facing direction.
			velocity.x=-SpeedX;
			tStart+=Time.fixedDeltaTime;
			timeDashDwActive=tStart;
			if(cancelCurrentDash)
			{
				// A cancel forces the loop condition to fail, after this step's yield.
				tStart=tFinal;
			}
			//aqui se puede alterar la curva del dash

			yield return new WaitForFixedUpdate();
		}

		tStart=0;
		// Speed is zeroed only on the ground. In the air the dash speed is kept, clamped to
		// MaxSpeed just below.
		if(isGrounded)
		{
			SpeedX=0;
			velocity.x=0;
		}
		anim.SetFloat("TypeMotion",0);
		anim.SetBool("LocomotionActive",false);
		anim.SetFloat("SpeedMotion",0);
		anim.SetFloat("FrameMotion",0);
		_frameIn=0;
		_frameOut=0;
		_frameLoop=0;
		accActive=true;
		canRun=true;
		SpeedX=Mathf.Clamp(SpeedX,-MaxSpeed,MaxSpeed);
		velocity.x=-SpeedX;


		//Conectar el no move cuando el salto desde li dash con evento de la animacion
		anim.SetBool("CrouchActive",true);

		// The down-dash always ends in a crouch, with the crouch coroutine started from the dash.
		StartCoroutine(crouchDw(true));
		SpeedX=Mathf.Clamp(SpeedX,-MaxSpeed,MaxSpeed);
		velocity.x=-SpeedX;

		if(ANIM!="dash")
		{
			anim.SetBool("DashActive",false);
		}



		anim.SetBool("DashActive",false);
	}

	IEnumerator MovingDash(float Tiempo)
	{
		bRecoverFromDashCrouched=false;
		float tStart=0;
		float valStart=1;
		float valChange=0;
		//cambiar a Iease en todos lados, pero garantizar que en el run el valor es positivo y en el dash es negativo
		float tFinal=Tiempo;

		float dist=controller.transform.position.x;

		//evitar glitches de dash
		newTimeDashMove=0;
		dashMoving=true;
		timeDashActive=0;

		cancelCurrentDash=false;
		string cual="-";
		if(keys.Count>0)
		{
			cual=keys[keys.Count-1] as string;
		}
		else
		{
			cual=ANIM;
		}

		// DashState 1 is the moving part of the dash and DashState 2 the recovery below. The frame
		// counters are reset so locomotion restarts from frame zero afterwards.
		anim.SetFloat("DashState",1);
		anim.SetFloat("TypeMotion",0);
		anim.SetFloat("SpeedMotion",0);
		anim.SetFloat("FrameMotion",0);
		_frameIn=0;
		_frameOut=0;
		_frameLoop=0;
		valStart=xSpeedDash;
		valChange=MaxSpeed;

		SpeedX=0;
		velocity.x=0;

		showFXRandall("FX1-Dash",1,1);

		//desactivar la barrera al dashear
		if(limitArea!=null)
		{
			// The limit area is forced to let go and is turned off for the whole dash. It is
			// turned back on and told the character is grounded at the end of this coroutine.
			limitArea.GetComponent<AreaLimite>().exitObligado();
			limitArea.SetActive(false);
		}

		// Recolector dashes are held only when the character is not player-controlled.
		if(isRecolector)
		{
			if(PLAYERCONTROLLED)
			{
				dashSostenido=false;
			}
			else
			{
				dashSostenido=true;
			}
		}


		bool dashAxisActive=false;
		if(dashSostenido && axisDash)
		{
			dashAxisActive=true;
		}

		if(isLavaman || isChicaPunk)
		{
			anim.SetFloat("TypeJump",3);
		}

		// The loop also needs FASE to be "startup" or "active" and no reaction running, so a hit
		// or a phase change ends the moving part early.
		bool dashUppercutIn=false;
				//dash sigue activo en vez de dashDw controlar adentro del while
		while(tStart<tFinal && cual=="dash" && isGrounded && !respawnActive && !reactionActive && ( FASE=="startup" || FASE=="active") )
		{
			// Once the dash axis is released during a held dash, dashAxisActive stays false for
			// the rest of this dash.
			if(dashSostenido && !axisDash)
			{
				dashAxisActive=false;
			}
			//si tienen trail: usar el tstart
			
			SpeedX=-xSpeedDash*directionRandy;

			velocity.x=-SpeedX;
			tStart+=Time.fixedDeltaTime;
			timeDashActive=tStart;
			if(cancelCurrentDash)
			{
				tStart=tFinal;
			}
			// While a held dash is still pressed, tStart is pinned 0.034 seconds short of tFinal,
			// so the loop keeps going until the axis is released.
			if(dashSostenido && dashAxisActive && tStart>=tFinal-0.034f)
			{
				tStart=tFinal-0.034f;
			}

			//aqui se puede alterar la curva del dash
			if( hitStrike )
			{
				if(isLavaman || isChicaPunk)
				{
						// dashUppercutIn lets the uppercut fire only once per dash. The
						// timeDashActive==tStart check fails on any step where a cancel or the
						// hold cap has just moved tStart.
						if( !dashUppercutIn && isGrounded && timeDashActive==tStart)
						{
							dashUppercutIn=true;
							dashUppercutLavaman();
						}
				}
				else if(isRecolector)
				{
					// A Recolector strike during the dash only sets this flag for other code to
					// read.
					CancelHitToRecovery=true;
				}
			}
			

			yield return new WaitForFixedUpdate();
		}


		if(timeDashRecovery>0 && isGrounded)
		{
			anim.SetFloat("DashState",2);
			anim.SetFloat("FrameMotion",0);
			float tStartR=0;
			float tFinalR=timeDashRecovery;
			float frameCount=0;
			// Recovery holds the character still for timeDashRecovery seconds. FrameMotion goes up
			// by one each fixed step, and timeDashActive keeps counting the total time of dash
			// plus recovery.
			while(tStartR<tFinalR && cual=="dash" && isGrounded && !respawnActive && !reactionActive)
			{
				tStartR+=Time.fixedDeltaTime;
				timeDashActive=tStart+tStartR+Time.fixedDeltaTime;
				SpeedX=0;
				velocity.x=0;
				anim.SetFloat("FrameMotion",frameCount++);
				yield return new WaitForFixedUpdate();
			}
		}
		else
		{
			//repara bug de recovery~
			SpeedX=-xSpeedDash*directionRandy;
				
			velocity.x=-SpeedX;
		}

		//ser mas rapido en el modo skill o con una game changer que permita dashes dobles mientras que dash amount > 1
		dashMoving=false;

		//evitar glitches
		direction=_randall.transform.localScale.x;
		// The next test starts a run when the stick is held past minAxisHorizontal in the facing
		// direction. A parry or a crouch blocks it. Otherwise a grounded character goes idle, and
		// a crouching airborne one is marked to recover crouched.
		tStart=0;

		//condicionar si el player esta apretando o no, si sigue apretando aplica el run directo sino el idle:

		if(ANIM != "parry" && !crouchActive && ((IObj.HorizontalAxisValue>0 && Mathf.Abs(IObj.HorizontalAxisValue)>minAxisHorizontal && directionRandy>0) || (IObj.HorizontalAxisValue<0 && Mathf.Abs(IObj.HorizontalAxisValue)>minAxisHorizontal && directionRandy<0)))
		{
			accActive=true;
			decActive=false;
			canRun=true;
			//run
			anim.SetFloat("FrameMotion",0);
			anim.SetFloat("SpeedMotion",1);
			_frameOut=0;
			_frameLoop=0;
			// The run resumes from framesToUseStart instead of frame zero.
			_frameIn=framesToUseStart;
		}
		else
		{
			if(!jumpActive)
			{
				

				if(isGrounded)
				{
					anim.SetBool("LocomotionActive",false);
					anim.SetFloat("TypeMotion",0);
					anim.SetFloat("SpeedMotion",0);
					anim.SetFloat("FrameMotion",0);
					_frameIn=0;
					_frameOut=0;
					_frameLoop=0;
					SpeedX=0;
					velocity.x=0;
				}
				else
				{
					if(crouchActive)
					{
						bRecoverFromDashCrouched=true;
					}
				}
			}
			
		}

		if(isLavaman)
		{
			if(isGrounded)
			{
				// On the ground, Lavaman always stops dead, and the recovery is flagged as not
				// cancelable, with its cancel timer reset.
				recoveryNoCancelable=true;
				currentTimeToCancelRecovery=0f;
				SpeedX=0;
				velocity.x=-SpeedX;
			}
			else
			{
				SpeedX=Mathf.Clamp(SpeedX,-MaxSpeed,MaxSpeed);
				velocity.x=-SpeedX;
			}
		}
		else
		{
			// Example: xSpeedDash 12, MaxSpeed 8 and directionRandy 1 leave SpeedX at -12, which
			// is clamped to -8, so velocity.x is 8.
			SpeedX=Mathf.Clamp(SpeedX,-MaxSpeed,MaxSpeed);
			velocity.x=-SpeedX;
		}

		if(ANIM!="dash")
		{
			anim.SetBool("DashActive",false);
		}

		if(limitArea!=null)
		{
			limitArea.SetActive(true);
			limitArea.GetComponent<AreaLimite>().inGround();
		}
	}

	//Golpes PR
	public PeleaReacciones.ClassGolpe searchGolpePR(string cual)
	{
		PeleaReacciones.ClassGolpe golpeencontrado=null;
		// Linear search that returns the first entry with a matching NAME, or null when there is
		// none.
		for (int i=0; i<peleaReaccion.GolpesObj.Count; i++)
		{
			if(peleaReaccion.GolpesObj[i].NAME==cual)
			{
				golpeencontrado=peleaReaccion.GolpesObj[i];
				break;
			}
		}
		return golpeencontrado;
	}

	private AnimasFrames searchAnima(string cual)
	{
		AnimasFrames golpeencontrado=null;
		// Same first-match search over the ListaGolpes array, returning null when nothing matches.
		for (int i=0; i<ListaGolpes.Length; i++)
		{
			if(ListaGolpes[i].NAME==cual)
			{
				golpeencontrado=ListaGolpes[i];
				break;
			}
		}
		return golpeencontrado;
	}

	private bool searchSameGolpe(string cual)
	{
		bool res=false;
		// Scans the whole list and returns true if any entry equals cual.
		for (int i=0;i<Golpes.Count;i++) {
			if(Golpes[i]==cual)
			{
				res=true;
			}
		}
		return res;
	}

	void startHop()
	{
		cancelDirection=false;
		pauseGravity=false;
		ledgeGrabbed=false;
		jumpFalling=false;
		releaseJumpActive=false;
		jumpActive=true;
		stopUpJump=false;
		
		velocity.y=jumpSpeed;
		anim.SetFloat("TypeJump",8);
		anim.SetFloat("FrameJumpUp",0);
		anim.SetFloat("FrameJumpDw",0);
		limitHopY=false;

		if(hop!=null)
		{
			// Any earlier hop coroutine is stopped first, so only one jumpHop is driving the jump.
			StopCoroutine(hop);
		}
		hop=StartCoroutine(jumpHop(0.25f,0.1f,0.3f,jumpSpeedHop));
		float timerASG=0;

		showFXRandall("FX2-Hop(In)",1,1);
	}


	private float getDirection()
	{
		// Controller Input
		float dirWork=directionRandy;


		
		// Stick values within ±0.5 keep the current facing. Example: 0.3 keeps it, -0.7 gives -1.
		// The result is also written back to directionRandy.
		if(_axisHorizontal!=0)
		{
			if(_axisHorizontal>0.5f)
			{
				dirWork=1;
			}
			if(_axisHorizontal<-0.5f)
			{
				dirWork=-1;
			}
			
		}

		directionRandy=dirWork;
		
		return directionRandy;
	}

	//getter and setter
	public bool CancelHitToRecovery
	{
		get
		{
			// Set by MovingDash when a Recolector lands a strike during a dash.
			return _cancelHitToRecovery;
		}

		set
		{
			_cancelHitToRecovery=value;
		}
	}

	public bool CancelAnima
	{
		get
		{
			return _cancelAnima;
		}

		set
		{
			_cancelAnima=value;
		}
	}


	public void endEspecialOk()
	{
		//<->efecto control mental spawner:
		if(!effectMindExist)
		{
			_fxVisualMind=null;
			for(int i=0;i<EncounterController.Instance.EnemyControllerCollection.Count;i++)
			{
				randallCharacterController enemigoC=EncounterController.Instance.EnemyControllerCollection[i];
				
				if(enemigoC.IObj.GetComponent<EnemyStateControllerBase>().EnemyUnderMindControl)
				{
					if(effectMind!=null && FXGolpes!=null)
					{
						_fxVisualMind=Instantiate(effectMind) as GameObject;
						_fxVisualMind.transform.parent=FXGolpes.transform;
						_fxVisualMind.transform.localPosition=Vector3.zero;
						effectMindExist=true;
					}
					break;
				}
			}
		}
	}

	public IEnumerator delayNewGolpe(float tiempo)
	{
		float tStart=0;
		float tEnd=tiempo;
		// NoGolpeInAir stays set for up to tiempo seconds, or less if the character lands, is hit
		// or respawns.
		NoGolpeInAir=true;
		while(tStart<tEnd && !isGrounded && !reactionActive && !anim.GetBool("RespawnActive") )
		{
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		NoGolpeInAir=false;
	}

	public IEnumerator waitForNewReactionA(PeleaReacciones.reactionObject reaction, Vector3 posFx)
	{
		float tStart=0;
		// With tEnd at 0 the wait loop never runs, so attackerReaction happens in the same frame
		// the coroutine is started.
		float tEnd=0;

		anim.SetBool("ReactionActive",false);
		preHitStop=true;

		while(tStart<tEnd && !respawnActive)
		{
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		attackerReaction(reaction,posFx);
	}

	public IEnumerator waitForNewReactionR(PeleaReacciones.reactionObject reaction, bool electricidad, bool veneno, bool fuego, bool humo, float damageRefactorizado=0)
	{
		float tStart=0;
		float tEnd=0;
		hideFXparticles(string.Empty);

		anim.SetBool("CancelOldReaction",true);
		// Grab reactions turn off the hurt box before receiverReaction, so the grabbed character
		// takes no extra hits.
		if(reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.AirGrab)
		{
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled=false;
		}
		else if(reaction.reaccionAnima==Reacciones.reaccionName.GrabDash || reaction.reaccionAnima==Reacciones.reaccionName.GrabGround)
		{
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled=false;
		}

		while(tStart<tEnd && !respawnActive)
		{
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		cancelOldReaction=false;
		receiverReaction(reaction, electricidad, veneno, fuego, humo,damageRefactorizado);
	}

	public void attackerSpecial(int indice)
	{
		// Special attacks always use a fixed 1.5-second hit stop, whatever indice is passed.
		timehitStopGolpe=1.5f;
		hitStop=true;
		preHitStop=false;
	}
	public IEnumerator sharedAirFreeze(float timeFreeze)
	{
		float tStart=0;
		float tEnd=timeFreeze;
		totalTimeFreeze=timeFreeze;
		runningSharedFreeze=true;
		hitGolpeInAir=true;

		// hitGolpeInAir is held and currTimeFreeze tracks progress while airborne. Landing, a
		// reaction or a respawn ends the freeze early.
		while(tStart<tEnd && !isGrounded && !reactionActive && !anim.GetBool("RespawnActive") )
		{
			currTimeFreeze=tStart;
			hitGolpeInAir=true;
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		runningSharedFreeze=false;
		hitGolpeInAir=false;

		if(endDown)
		{
			endDown=false;
		}
		
		// When nothing is queued and the character is still airborne without falling, a fresh
		// jumpDw replaces any running one to bring it down.
		if(keys.Count<1 && !jumpFalling && !isGrounded)
		{
			if(jumpDown!=null)
			{
				StopCoroutine(jumpDown);
			}
			jumpDown=StartCoroutine(jumpDw(0,-1,false));
		}
	}

	public void attackerReaction(PeleaReacciones.reactionObject reaction,Vector3 posFx, bool canCombo=true)
	{
		timehitStopGolpe=reaction.HitStopTime; //tiempo que toma el hitstop del attacker
		
				if(currentGolpe!=null)
				{
				// Only the object named "RandallCC" skips hit stop for "especial" and reports
				// combo hits to the HUD.
				if(this.gameObject.name=="RandallCC")
				{
					if(currentGolpe.NAME=="especial")
					{
						timehitStopGolpe=0;
					}
					if(canCombo)
					{
						RandallHUDFrame.Instance.ObjetoBarras.VerifyComboHit(currentGolpe.NAME);
					}
				}
				}
		

		hitStop=true;
		preHitStop=false;	
		
		//Shake Cam
		if(reaction.shakeCamera)
		{
			EncounterController.Instance.CameraShakeController.Shake(reaction.shake_decay,reaction.coef_shake_intensity);
		}
	}

	private void doPauseStateByReaction(PeleaReacciones.reactionObject reaction)
	{
		if(reaction.shakeCamera)
		{
			EncounterController.Instance.CameraShakeController.Shake(reaction.shake_decay,reaction.coef_shake_intensity);
		}
		pauseStateByReaction=true;
		

		velocity.x=0;velocity.y=0;
		anim.SetFloat("FactorSpeedAnima",0);
		// The coroutine is started by name so that receiverReaction can stop it with
		// StopCoroutine("reactionPauseState"). Its only parameter is the hit-stop time as a float
		// in an object array.
		object[] parms=new object[]{reaction.HitStopTime};
		StartCoroutine("reactionPauseState",parms);
	}

	IEnumerator reactionPauseState(object[] parms)
	{
		float tStart=0;
		float tEnd=(float)parms[0];

		while(tStart<tEnd)
		{
			// Velocity is zeroed on every step, so other code can't move the character during the
			// pause. The animator speed factor goes back to 1 only at the end.
			velocity.x=0;
			velocity.y=0;
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		anim.SetFloat("FactorSpeedAnima",1);
		pauseStateByReaction=false;
	}

	public void receiverReaction(PeleaReacciones.reactionObject reaction, bool electricidad, bool veneno, bool fuego, bool humo, float damageRefactorizado=0,bool isReactionRocks=false)
	{
		if(ledgeGrabbed){
			newAxisFire1Release=false;
			preventLedge=false;
			StartCoroutine(ledgeEnabledFn(0.1667f));
			StartCoroutine(timerHitterLedgeRelease(0));
		}
		
		// In pause-state mode every reaction except Rocks just restarts the pause and returns
		// early. No life damage is applied, except the extra damage for a Lavaman already
		// reacting.
		if(usePauseStatesInReaction && reaction.reaccionAnima!=Reacciones.reaccionName.Rocks)
		{
			if(pauseStateByReaction)
			{
				StopCoroutine("reactionPauseState");
			}
			//damage extra
			if(isLavaman && reactionActive)
			{
				LifeGauge.RemoveFromCurrentValue(damageRefactorizado);
			}

			doPauseStateByReaction(reaction);
			return;
		}
		
		endDown=false;
		hitGolpeInAir=false;
		// These coroutines are stopped by name, which works only for those started with the string
		// form of StartCoroutine.
		StopCoroutine("RecoveryAnima");
		StopCoroutine("LoopAnima");
		StopCoroutine("jumpByReaction");
		StopCoroutine("jumpDwbyReaction");
		StopCoroutine("grabAirReactionJuntitos");
		StopCoroutine("hitStopReceiver");
		StopCoroutine("ReboteAnima");
		StopCoroutine("reactionStunGround");
		StopCoroutine("Espaldazo");
		StopCoroutine("desliceReactionX");
		StopCoroutine("bounceReactionYup");
		StopCoroutine("bounceReactionYdown");
		faseDig=1;
		endFase0=true;
		endFase1=true;
		digActive = false;
		jumpActive=false;
		anim.SetBool("DigActive",false);

		anim.SetInteger("ReactionKDRecovery",0);

		if(isRecolector)
		{
			anim.SetLayerWeight(1,0);
		}

		if(spiderUnderGround)
		{
			if(effectSpiderPoundOut!=null)
			{
				GameObject _effectPoundOut=null;
				_effectPoundOut=GameObject.Instantiate(effectSpiderPoundOut) as GameObject;
				_effectPoundOut.transform.parent=this.transform.parent;
				_effectPoundOut.transform.position=this.transform.position;
				_effectPoundOut.transform.parent=EncounterController.Instance.transform;
			}
		}
		
		if(isSpider)
		{
			raysLimitBase=1;
		}
		spiderUnderGround=false;
		endFase0=true;
		endFase1=true;
		digActive = false;
		if(_effectSpiderUnderGround!=null)
		{
			_effectSpiderUnderGround.GetComponent<Animator>().SetBool("Exit",true); 
		}
		
		
		//desactivar strikes cada vez que se reciban golpes
		//reset para capa de hitStrikes
		hitStrike=false;
		
		// Air grabs and mental air hits leave the character airborne with no vertical speed and
		// its hurt box off. Ground grabs only turn off the hurt box, and every other reaction
		// turns it on.
		if(reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.AirGrab || reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.MentalAir)
		{
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled=false;
			jumpFalling=false;
			isGrounded=false;
			velocity.y=0;
			jumpActive=false;
			raysFloorHit=false;
		}
		else if(reaction.reaccionAnima==Reacciones.reaccionName.GrabDash|| reaction.reaccionAnima==Reacciones.reaccionName.GrabGround)
		{
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled=false;
		}
		else
		{
			myHurtBox.GetComponent<hurtBox_a_randall>()._enabled=true;
		}

		//-------------------
		float modif=1.0f;
		for(int i=0;i<VulnerabilityCollection.Count;i++)
		{
			if(reaction.AttackClass==VulnerabilityCollection[i])
			{
				modif=VulnerabilityModifier;
			}
		}
		// Resistance is checked after vulnerability, so a class listed in both gets
		// ResistanceModifier. Example: 10 damage with a modifier of 0.5 removes 5, but only on the
		// unshielded enemy path.
		for(int i=0;i<ResistanceCollection.Count;i++)
		{
			if(reaction.AttackClass==ResistanceCollection[i])
			{
				modif=ResistanceModifier;
			}
		}


		if(this.gameObject.name=="RandallCC")
		{
			
			// The player's damage is scaled by BuyedEnduranceBoost instead of modif. Reaching zero
			// life replaces the reaction with ReactionDead and turns off pausing.
			LifeGauge.RemoveFromCurrentValue(damageRefactorizado*BuyedEnduranceBoost);

			if(LifeGauge.CurrentValue<=0 && !ThisIsAnEnemy)
			{
				CAN_PAUSE=false;
				//reaccion de muerte
				reaction=ReactionDead;
			}
		}
		else
		{
			EnemyStateControllerBase enemyStateControllerSC=transform.parent.GetComponent<EnemyStateControllerBase>();
			
			bool escudoIsActive=transform.parent.GetComponent<EnemyStateControllerBase>().EnemigoConEscudo;
			// An active shield takes the damage on its own bar. DisparadoHaciaArriba stays true
			// only when the first bounce has zero horizontal speed.
			if(escudoIsActive)
			{
				enemyStateControllerSC.DisparadoHaciaArriba=true;
				//evita que el proyectil escudado reciba una reaccion por estar en un disparado hacia arriba
				if(reaction.bounceReaction!=null && reaction.bounceReaction.Length>0)
				{
					if(reaction.bounceReaction[0].xvel==0)
					{
						enemyStateControllerSC.DisparadoHaciaArriba=true;
					}
					else
					{
						enemyStateControllerSC.DisparadoHaciaArriba=false;
					}
				}
				else
				{
					enemyStateControllerSC.DisparadoHaciaArriba=false;
				}
				
				enemyStateControllerSC.BarraEscudo.RemoveFromCurrentValue(damageRefactorizado);
			}
			else
			{
				bool escudoMentalIsActive=enemyStateControllerSC.EnemigoConEscudoMental;
				if(escudoMentalIsActive)
				{
					// Under a mental shield, only a mental special attack does damage: it drains
					// the mental bar and drops the shield. Every other hit deals no damage at all.
					if(reaction.IsMentalSpecialAttack)
					{
						enemyStateControllerSC.BarraEscudoMental.RemoveFromCurrentValue(damageRefactorizado);
						enemyStateControllerSC.EnemigoConEscudoMental=false;
						// seguir con la rutina
					}
				}
				else
				{
					// Any mental bar left over after the shield is gone takes the damage before
					// life does.
					if(!enemyStateControllerSC.EnemigoConEscudoMental && enemyStateControllerSC.BarraEscudoMental!=null && enemyStateControllerSC.BarraEscudoMental.CurrentValue>0)
					{
						enemyStateControllerSC.BarraEscudoMental.RemoveFromCurrentValue(damageRefactorizado);
					}
					else
					{
						LifeGauge.RemoveFromCurrentValue(damageRefactorizado*modif);
					}
				}
			}
		}

		if(LifeGauge.CurrentValue<=0 && isVolante)
		{
			if(reaction.TypeReaccion!=PeleaReacciones.reactionObject.ReaacionType.MentalAir)
			{
				reaction=ReactionDead;
			}
		}

		anim.SetInteger("ReactionKDRecovery",0);

		// The default type, Crumple and the two Trip types play as ground reactions. Every other
		// type is an air reaction, with TypeReaction 1000.
		if( reaction.TypeReaccion==default(PeleaReacciones.reactionObject.ReaacionType) || reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.Crumple || reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.Soft_Trip || reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.Hard_Trip)
		{
			anim.SetBool("ReactionAir",false);
		}
		else
		{
			anim.SetBool("ReactionAir",true);
			anim.SetInteger("TypeReaction",1000);
		}

		//Buscos en que posicion de la lista de reacciones esta la reaccion actual
		int infoReaccion=0;
		if(anim.GetBool("ReactionAir"))
		{
			//en reacciones de aire usar el id
			_randall.transform.localScale=new Vector3(_randall.transform.localScale.x , 1 , 1 );
			anim.SetInteger("TypeReaction",1000);
		}
		else
		{
			anim.SetFloat("FrameReactionGround",0);
			// The ground reaction's id is looked up by its animation name. If none matches,
			// infoReaccion stays 0 and TypeReactionGround keeps its previous value.
			for (int i=0; i<_reaccionesFramesScript.ReaccionObj.Count; i++)
			{
				if(_reaccionesFramesScript.ReaccionObj[i].name==reaction.reaccionAnima)
				{
					infoReaccion=i;
					anim.SetFloat("TypeReactionGround",_reaccionesFramesScript.ReaccionObj[i].id);
					break;
				}
			}
		}

		if(keys.Count>0)
		{
			// Any queued attack is canceled, so the hit interrupts it.
			cancelAnyGolpe();
			
		}

		reactionActive=true;
		if(this.gameObject.name!="RandallCC")
		{
			RandallHUDFrame.Instance.ObjetoBarras.ShowEnemyBar(this);
		}
		

		if(reaction.AudioHitEfectivo!=null && reaction.AudioHitEfectivo!=string.Empty)
		{
			audios.playSound(reaction.AudioHitEfectivo,false);
		}

		anim.SetBool("CancelOldReaction",true);

		anim.SetBool("ReactionActive",true);
		anim.SetInteger("BounceState",0);
		anim.SetInteger("StateReaction",0);
		

		anim.SetBool("DashActive",false);
		//bloquear la direccion
		stopUpJump=true;
		SpeedX=0;
		velocity.x=0;
		velocity.y=0;
		
		if(isBoss)
		{
			int specialTypeRecovery=0;

			// Bosses get recovery type 1 for crumple, knockdown and uppercut hits, and 0
			// otherwise. They let myBossReaction handle the reaction instead of the hit-stop
			// coroutine.
			if(	reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.Crumple || 
			   	reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown || 
			   	reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown2 || 
			   	reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.Soft_Knockdown || 
			   	reaction.TypeReaccion==PeleaReacciones.reactionObject.ReaacionType.UpperCut)
			{
				specialTypeRecovery=1;
			}
			else if(reaction.TypeReaccion==default(PeleaReacciones.reactionObject.ReaacionType))
			{
				specialTypeRecovery=0;
			}

			myBossReaction.initReaction(specialTypeRecovery,reaction.HitStopTime);
		}
		else
		{
			//evitar que se caiga en medio de la cuenta
			NoGravity();
			hitStop=true;
			hitStopReceiverParams callbackObj=new hitStopReceiverParams();

			callbackObj.reaction=reaction;
			callbackObj.idInfoReaccion=infoReaccion;
			callbackObj.electricidad=electricidad;
			callbackObj.veneno=veneno;
			callbackObj.fuego=fuego;
			callbackObj.humo=humo;

			//hitstop code
			StartCoroutine("hitStopReceiver",callbackObj);
		}
	}
}
