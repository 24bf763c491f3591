/*
 * Connects a character controller to its shared scene objects, sets up its starting state, and
 * resets or removes the character. asignacionObjetos copies references from the parent's
 * randallObjectCollection for non-enemies, switches off reaction particle effects, and points each
 * hitbox, hurtbox and limit area back at this controller. Start caches components, chooses the
 * physics layer and flags the movement variant from the components present. WaitForFade and
 * RESETRANDALL clear the movement and combat flags for a restart. statesRandallSimple works out
 * stateRandall on each call from grounding, stick angle, queued keys and the reaction flag. The
 * wonkies, RunOnWall and death coroutines advance once per fixed step and share the same fields
 * and animator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Xml.Serialization;

using System;



public partial class randallCharacterController : MonoBehaviour
{
	#region CONFIGURACIONES
	/// <summary>
	/// Bosses get a bossReactionController created if absent. Non-enemies take every shared
	/// reference from the randallObjectCollection on their parent, so transform.parent must exist
	/// and the "RandallContainer" object must be in the scene. Only element 0 of each collection FX
	/// list is appended, and each call appends again.
	/// </summary>
	private void asignacionObjetos(){
		if(isBoss){
			myBossReaction=GetComponent<bossReactionController>();
			if(myBossReaction==null){
				gameObject.AddComponent<bossReactionController>();
				myBossReaction=GetComponent<bossReactionController>();
			}
		}
		if(_thisIsAnEnemy==false){
			//la asignacion de los objetos root, sera la misma que para teatro

			if(transform.parent.name!="RandallContainer"){//es el caso en donde la escena es de teatro, no en parque
						transform.parent=GameObject.Find("RandallContainer").transform;
			}
			Transform releaseBarra=GameObject.Find("Main Camera").transform.FindChild("ReleaseBar");
			
			// When the camera has no ReleaseBar child, stunReleaseBarra keeps its previous value,
			// and the reset code skips the bar while it is null.
			if(releaseBarra!=null){
				stunReleaseBarra=releaseBarra.GetComponent<Barra>();
			}
			randallObjectCollection randallObjC=transform.parent.GetComponent<randallObjectCollection>();
			animaPosesion=randallObjC.animaPosesion;
			if(randallObjC.reaccion_electricidad_FX.Count>0){
				reaccion_electricidad_FX.Add(randallObjC.reaccion_electricidad_FX[0]);
			}
			if(randallObjC.reaccion_fuego_FX.Count>0){
				reaccion_fuego_FX.Add(randallObjC.reaccion_fuego_FX[0]);
			}
			if(randallObjC.reaccion_humo_FX.Count>0){
				reaccion_humo_FX.Add(randallObjC.reaccion_humo_FX[0]);
			}
			if(randallObjC.reaccion_veneno_FX.Count>0){
				reaccion_veneno_FX.Add(randallObjC.reaccion_veneno_FX[0]);
			}
			_randall=randallObjC._randall;
			limitArea=randallObjC.limitArea;
			limitAreaPasive=randallObjC.limitAreaPasive;
			randyLuz=randallObjC.randyLuz;
			efectoRayosStun=randallObjC.efectoRayosStun;
			hitterWall=randallObjC.hitterWall;
			hitterInteraccionFisica=randallObjC.hitterInteraccionFisica;
			triggerHitBox=randallObjC.triggerHitBox;
			triggerHitBoxPound=randallObjC.triggerHitBoxPound;
			anim=randallObjC.anim;
			hitterLedge=randallObjC.hitterLedge;
			myHurtBox=randallObjC.myHurtBox;
			FXGolpes=randallObjC.FXGolpes;
			LifeGauge=randallObjC.LifeGauge;
			
			// Flags the shared life gauge as the player's, since this branch only runs for
			// non-enemies.
			LifeGauge.IsRandall=true;
			_mentalGauge=randallObjC._mentalGauge;
		}
		
		
		if(animaPosesion!=null){
			animaPosesion.SetActive(false);
		}
		
		
		//Asignacion de objeto contenedor de todos los frames
		if(anim!=null){
			AnimationObject=anim.gameObject;
		}
		
		#region FX REACCION REDUCCION
		// For each reaction effect, the first entry is switched off and stopped, and its
		// configured emission rate is stored in the matching _rate list at the same index so it
		// can be restored later. For example, a fire system set to 30 stores 30 in
		// reaccion_fuego_FX_rate[0] and then emits 0.
		if(reaccion_electricidad_FX.Count>0){
			reaccion_electricidad_FX[0].SetActive(false);
			reaccion_electricidad_FX[0].GetComponent<ParticleSystem>().Stop();
			reaccion_electricidad_FX_rate.Add(reaccion_electricidad_FX[0].GetComponent<ParticleSystem>().emissionRate);
		}
		if(reaccion_veneno_FX.Count>0){
			reaccion_veneno_FX[0].SetActive(false);
			reaccion_veneno_FX[0].GetComponent<ParticleSystem>().Stop();
			reaccion_veneno_FX_rate.Add(reaccion_veneno_FX[0].GetComponent<ParticleSystem>().emissionRate);
		}
		if(reaccion_fuego_FX.Count>0){
			reaccion_fuego_FX[0].SetActive(false);
			reaccion_fuego_FX[0].GetComponent<ParticleSystem>().Stop();
			reaccion_fuego_FX_rate.Add(reaccion_fuego_FX[0].GetComponent<ParticleSystem>().emissionRate);
			reaccion_fuego_FX[0].GetComponent<ParticleSystem>().emissionRate=0f;
		}
		if(reaccion_humo_FX.Count>0){
			reaccion_humo_FX[0].SetActive(false);
			reaccion_humo_FX[0].GetComponent<ParticleSystem>().Stop();
			reaccion_humo_FX_rate.Add(reaccion_humo_FX[0].GetComponent<ParticleSystem>().emissionRate);
			reaccion_humo_FX[0].GetComponent<ParticleSystem>().emissionRate=0f;
		}
		#endregion
		
		//COMPONENTES LIMIT AREA
		if(limitArea!=null){
			limitArea.GetComponent<AreaLimite>().Attacker=this.gameObject;
			limitArea.GetComponent<AreaLimite>().AttackerCode=this;
		}
		// On the passive area, both scripts get this controller, but only areaEmptyScript starts
		// enabled; AreaLimite stays disabled.
		if(limitAreaPasive!=null){
			limitAreaPasive.GetComponent<areaEmptyScript>().cc=this;
			limitAreaPasive.GetComponent<AreaLimite>().AttackerCode=this;
			limitAreaPasive.GetComponent<areaEmptyScript>().enabled=true;
			limitAreaPasive.GetComponent<AreaLimite>().enabled=false;
		}
		//COMPONENTES HITBOX WALL
		if(hitterWall!=null){
			hitterWall.GetComponent<hitterWallScript>()._randallCC=this.gameObject;
			hitterWall.GetComponent<hitterWallScript>()._randallControl=this;
		}
		
		if(hitterInteraccionFisica!=null){
			hitterInteraccionFisica.GetComponent<hitBoxInteraccionFisica>()._randallCC=this.gameObject;
			hitterInteraccionFisica.GetComponent<hitBoxInteraccionFisica>()._randallControl=this;
		}
		
		
		//COMPONENTES HITBOX FISTER
		if(triggerHitBox!=null){
			triggerHitBox.GetComponent<hitBox_a_randall>().Attacker=this.gameObject;
			triggerHitBox.GetComponent<hitBox_a_randall>().AttackerCode=this;
			
			triggerhitBoxCode=triggerHitBox.GetComponent<hitBox_a_randall>();
			
		}
		if(triggerHitBoxPound!=null){
			triggerHitBoxPound.GetComponent<hitBox_Pound_randall>().Attacker=this.gameObject;
			triggerHitBoxPound.GetComponent<hitBox_Pound_randall>().AttackerCode=this;
			
			
		}
		
		//COMPONENTES HITBOX LEDGE
		if(hitterLedge!=null){
			// The ledge hitter's collider starts off. RESETRANDALL turns it off again for
			// non-enemies.
			hitterLedgeCode=hitterLedge.gameObject.GetComponent<hitterLedgeScript>();
			hitterLedgeCode._randallCC=this.gameObject;
			hitterLedgeCode._randallControl=this;
			hitterLedge.GetComponent<Collider>().enabled=false;
		}
		//CONECTAR CON HURTBOX
		if(myHurtBox!=null){
			myHurtBox.GetComponent<hurtBox_a_randall>().playerCC=this.gameObject;
			myHurtBox.GetComponent<hurtBox_a_randall>().playerCCcode=this;
		}
		
		// Creates a fight component if one is missing, so _fightComponent is never cached as null.
		if(!GetComponent<fight>()){
			gameObject.AddComponent<fight>();
		}
		//COMPONENTE DE PELEA
		_fightComponent=gameObject.GetComponent<fight>();
		// audios and fxLista stay unassigned when those components are absent. Later audio calls
		// check audios for null first.
		if(GetComponent<audiosLista>()){
			audios=GetComponent<audiosLista>();
		}
		if(GetComponent<FxAccionesLista>()){
			fxLista=GetComponent<FxAccionesLista>();
		}
	}
	#endregion
	
	
	
	// Use this for initialization
	public void Start () {
		// Start must run before movement code, because controller, the layer and the "Original"
		// copies are set here. Note that asignacionObjetos is not called from Start.
		_reaccionesFramesScript=GetComponent<Reacciones>();
		controller = GetComponent<CharacterController>();
		// The object named "RandallCC" goes on layer 26 and every other character on layer 27. The
		// choice is stored in LayerCC.
		if(gameObject.name=="RandallCC"){
			gameObject.layer=26;
		}else{
			gameObject.layer=27;
		}
		LayerCC = gameObject.layer;
		// Saves the configured values before anything changes them. RESETRANDALL later restores
		// acc from MaxVelRunOriginal.
		timeJumpDwOriginal=timeJumpDw;
		DwSpeedOriginal=DwSpeed;
		MaxVelRunOriginal=MaxSpeed;
		MaxSpeedNeg=MaxSpeed;
		MaxSpeedPos=MaxSpeed;
		controlCam = GameObject.FindGameObjectWithTag("MainCamera").gameObject.GetComponent<CameraSmoothFollow2D>();
		// Adds a new easeEquations component every time Start runs.
		easeTypes=gameObject.AddComponent<easeEquations>();
		
		peleaReaccion=GetComponent<PeleaReacciones>();

		// The movement variant is read from which moves component is attached. The movesVolador
		// variant starts airborne in Run and plays its travel sound only when audio is present and
		// active.
		if(GetComponent<movesVolador>()){//SOLO PARA CABEZITA
			if(audios!=null && audiosActive){ //AUDIO
				audios.playSound(audios._audiodesplazamientoCabezita.nameAudio,true); //AUDIO
			}
			isVolante=true; //VOLADOR CABEZITA SE TRATA TODO LO QUE QUIERE CON FLAG PARTICULERES
			stateMovement="Run";
			isGrounded = false;
		}else{
			isVolante=false;//VOLADOR CABEZITA SE TRATA TODO LO QUE QUIERE CON FLAG PARTICULERES
		}
		if(GetComponent<movesMinero>()){
			isMinero=true; //cosa de minero
		}else{
			isMinero=false;//cosa de minero
		}
		if(GetComponent<movesSpider>()){
			isSpider=true;
		}else{
			isSpider=false;
		}
		if(GetComponent<movesRecolector>()){
			isRecolector=true;
		}else{
			isRecolector=false;
		}
		
		// Every reaction effect is switched on with emission 0, so the systems run but emit
		// nothing until a rate is raised. The real rates were saved by asignacionObjetos.
		for(int i=0;i<reaccion_electricidad_FX.Count;i++){
			reaccion_electricidad_FX[i].GetComponent<ParticleSystem>().emissionRate=0f;
			reaccion_electricidad_FX[i].SetActive(true);
		}
		
		for(int i=0;i<reaccion_veneno_FX.Count;i++){
			reaccion_veneno_FX[i].GetComponent<ParticleSystem>().emissionRate=0f;
			reaccion_veneno_FX[i].SetActive(true);
		}
		for(int i=0;i<reaccion_fuego_FX.Count;i++){
			reaccion_fuego_FX[i].GetComponent<ParticleSystem>().emissionRate=0f;
			reaccion_fuego_FX[i].SetActive(true);
		}
		for(int i=0;i<reaccion_humo_FX.Count;i++){
			reaccion_humo_FX[i].GetComponent<ParticleSystem>().emissionRate=0f;
			reaccion_humo_FX[i].SetActive(true);
		}
		
		//CREAR TOPE PARA RANDALL PULGA
		if(isSpider && tope==null){
			objTope=Resources.Load("TopeRandallSpider") as GameObject;
			tope=GameObject.Instantiate(objTope) as GameObject;
			tope.transform.parent=_randall.transform;
			tope.transform.localPosition=tope.GetComponent<TopeRandallSpiderJump>().Position;
		}
		
	}

	public void OnEnemyStarted() {
		// Only bosses register with the HUD enemy bar.
		if(isBoss){
			RandallHUDFrame.Instance.ObjetoBarras.ShowEnemyBar(this);
		}
	}
	
	public void newStartRandall(){ //REINICIA RANDALL
		// The coroutine is started by name, so StopAllCoroutines can cancel it before the flags
		// are cleared.
		StartCoroutine("WaitForFade");
	}
	private IEnumerator WaitForFade()
	{
		Debug.Log("Waiting for fade");
		// Only the "RandallCC" object waits out any running fade, polling once per fixed step, and
		// then fades out. Other characters reset at once.
		if(name.Equals("RandallCC")){
			while (Fade.IsFading)
			{
				yield return new WaitForFixedUpdate();
			}
			Fade.FadeOut();
		}
		RandallHUDFrame.Instance.ObjetoBarras.HidePosesionBar();
		// Puts the death delay back to SecondsToDie in case CurrentSecondsToDie changed it.
		_currentSecondsToDie=SecondsToDie;
		
		_reaccionandoUppercutEnemigo=false;
		superMaxSpeed=false;
		fallingPlatfom=false;
		GolpeAirWithChangeDir=false;
		endDown=false;
		hitGolpeInAir=false;
		pauseGravity=false;
		// efectoRayosStun is only touched inside this check, so it must be assigned whenever the
		// release bar is.
		if(stunReleaseBarra!=null){
			stunReleaseBarra.InicializaBarra();
			stunReleaseBarra.gameObject.SetActive(false);
			efectoRayosStun.SetActive(false);
		}
		canParkImpulse=false;
		RunningOnWall=false;
		stateFirstGolpe=PeleaReacciones.reactionObject.GolpeType.Nulo;
		idEnemy=0;
		joystickDirNull();
		stateRandall=State.Stand;
		crouchActive=false;
		HitterLedgeLive=false;
		HitterLedgeDead=false;
		axisFire1=false;
		newAxisFire1Release=false;
		cancelGrabbedTime=true;
		reactionActive=false;
		ReaccionandoUppercutEnemigo=false;
		underMentalReaction=false;
		
		jumpActive=false;
		releaseJumpActive=false;
		jumpFalling=false;
		
		canParkour=false;
		ledgeGrabbed=false;
		ledgeGrabbedTime=false;
		ledgeEnabled=false;
		// canLedge is only ever set true here, never false. If ledges are disabled for the player
		// object, it keeps whatever value it had.
		if(!EncounterController.Instance.ThePlayerController.IObj.DontUse_ledge){
			canLedge=true;
		}
		
		// Clears momentum so the restarted character does not drift.
		velocity.y=0f;
		SpeedX=0f;
		velocity.x=0f;
		
		hitStop=false;
		hitGrab=false;
		uploadToFloorLedgeActive=false;
		_newHitSides=false;
		_newHitSidesFull=false;
		
		respawnActive=false;
		inGrabOfChango=false;
		doingDesplazaXinteraction=false;
		
		selecAngleInteraccionFisica=false;
		randyInPosesion=false;
		randyIsSpider=false;
		mochila=null;
		IsInvencible=false;
		
		
		if(animaPosesion!=null){
			animaPosesion.SetActive(false);
		}
		
		flipStand=false;
		flipJump=false;
		flipCrouch=false;
		
		// myHurtBox is used without a null check, so it must be assigned before a restart.
		myHurtBox.GetComponent<hurtBox_a_randall>()._enabled=true;
		
		// Turns the limit area on and calls inGround. For non-players, RESETRANDALL does the
		// reverse: it calls exitObligado and deactivates the area.
		if(limitArea!=null){
			limitArea.SetActive(true);
			limitArea.GetComponent<AreaLimite>().inGround();
		}
		
	}
	public IEnumerator StartResetRandall(){
		velocity.y=0f;
		velocity.x=0f;
		// Stops every coroutine on this component, such as wonkies, RunOnWall and
		// WaitForDeathAnimation.
		StopAllCoroutines();
		yield return null;
	}
	
	
	//Declaración para la muerte
	bool _Dying;
	public void EnemyDies(bool waitForGrounded=true){
		// Becomes invincible, and the animator is rebound to its default state before the death
		// trigger fires. With waitForGrounded false, the trigger fires even in mid-air.
		IsInvencible=true;
		anim.Rebind();
		StartCoroutine("WaitForDeathAnimation",waitForGrounded);//-----solo para enemigo
	}
	/// <summary>
	/// Write-only. It lets callers change the pause between Lex_Death and PlayDeathAnimation, and
	/// WaitForFade sets it back to SecondsToDie.
	/// </summary>
	public float CurrentSecondsToDie{//------solo para enemigo
		set{
			_currentSecondsToDie=value;
		}
	}

	/// <summary>
	/// Polls once per fixed step until grounded, fires Lex_Death, waits _currentSecondsToDie, plays
	/// the bot's death animation, and 0.1 s later removes the bot from the encounter. With a delay
	/// of 2, removal comes about 2.1 s after the trigger. _myBotController must be set.
	/// </summary>
	private IEnumerator WaitForDeathAnimation(bool waitForGrounded){//------solo para enemigo
		if(waitForGrounded){
			while(!isGrounded){
				yield return new WaitForFixedUpdate();
			}
		}
		
		anim.SetTrigger("Lex_Death");
		yield return new WaitForSeconds(_currentSecondsToDie);
		
		_myBotController.PlayDeathAnimation();
		yield return new WaitForSeconds(0.1f);
		_myBotController.RemoveFromEncounter();

	}
	
	public void RESETRANDALL(){
		Debug.Log("--------------------------- End Randall ----------------------------------------------");
		// The player object only rebinds and hands off to RandallController.ResetRandall. Every
		// other character clears its state in place below.
		if(name.Equals("RandallCC")){
			anim.Rebind();
			RandallController.ResetRandall();
		}else{
			endDown=false;
			hitGolpeInAir=false;
			if(stunReleaseBarra!=null){
				stunReleaseBarra.InicializaBarra();
				stunReleaseBarra.gameObject.SetActive(false);
				efectoRayosStun.SetActive(false);
			}
			respawnActive=false;
			
			
			// Coroutines are stopped before the flags are cleared, so none of them writes to the
			// cleared fields afterwards.
			StopAllCoroutines();
			_reaccionandoUppercutEnemigo=false;
			if(limitArea!=null){
				limitArea.GetComponent<AreaLimite>().exitObligado();
				limitArea.SetActive(false);
			}
			
			// The current ANIM key is removed on its own when it is non-empty, and then every
			// remaining key is removed.
			if(ANIM!=string.Empty){
				removeKey(ANIM);
			}
			removeAllKeys();
			
			
			resetFasesAnima();
			changeAnima=true;
			cancelCurrentDash=false;
			isGrounded=true;
			movingToLedgePos=false;
			cancelGrabbedTime=true;
			
			randyMovingToCorner=false;
			
			releasingLedge=false;
			ledgeGrabbed=false;
			// Unlike WaitForFade, this path leaves gravity paused.
			pauseGravity=true;
			ledgeGrabbedTime=false;
			cancelDirection=false;
			inFrenado=false;
			
			releaseJumpActive=false;
			jumpFalling=false;
			parkoursActive=false;
			jumpActive=false;
			jumpParkour=false;
			someJumpVert=false;
			stopUpJump=true;
			
			
			flipStand=false;
			flipJump=false;
			flipCrouch=false;
			HitterLedgeLive=false;
			HitterLedgeDead=false;
			axisFire1=false;
			newAxisFire1=false;
			newAxisFire1Release=false;
			axisDash=false;
			newAxisDash=false;
			canParkour=false;
			canParkourRise=false;
			canParkourTime=false;
			
			countPV=0;
			acc=MaxVelRunOriginal;
			_hitSides=false;
			_newHitSides=false;
			_newHitSidesFull=false;
			// Only non-enemies touch hitterLedge here. The collider access would throw if it were
			// unassigned.
			if(!_thisIsAnEnemy){
				hitterLedge.GetComponent<Collider>().enabled=false;
			}
			colWall=false;
			colWallRise=false;
			stateRandall=State.Stand;
			velocity.y=0f;
			velocity.x=0f;
			superMaxSpeed=false;
			
			// Detaches the container from whatever it was parented to and drops every platform
			// reference, so the character no longer follows a platform.
			transform.parent.parent=null;
			plataformContainer=null;
			plataformContainer=null;
			_platformTransform=null;
			suelo=string.Empty;
			
			ParedPlataformaIgnore=0;
			currentPlatformID=0;
			// Sets every Bool parameter to false and every Int and Float to 0. Triggers are left
			// alone. The explicit settings that follow, such as RespawnActive and A_grounded being
			// true, come after the loop and so take effect.
			for(int i=0;i<anim.parameters.Length;i++){
				if(anim.parameters[i].type==AnimatorControllerParameterType.Bool){
					anim.SetBool(anim.parameters[i].name,false);
				}
				if(anim.parameters[i].type==AnimatorControllerParameterType.Int){
					anim.SetInteger(anim.parameters[i].name,0);
				}
				if(anim.parameters[i].type==AnimatorControllerParameterType.Float){
					anim.SetFloat(anim.parameters[i].name,0);
				}
			}
			
			EnemyInPosesion=null;
			if(Fx_circuloInteraccionChango!=null){
				Fx_circuloInteraccionChango.GetComponent<Animator>().SetBool("exit",true);
			}
			anim.SetBool("RespawnActive",true);
			NoGolpeInAir=false;
			// The flag is cleared along with the coroutine, so later code does not treat the
			// freeze as still running.
			if(runningSharedFreeze){
				StopCoroutine("sharedAirFreeze");
				runningSharedFreeze=false;
			}
			
			anim.SetFloat("TypeJump",0);
			anim.SetFloat("JumpUpDown",0);
			anim.SetBool("WallCollisionActive",false);
			isGrounded=true;
			anim.SetBool("A_grounded",true);
			
			totalTimeFreeze=0f;
			currTimeFreeze=0f;
			
			canLinkDash=false;
			
			
			joystickDirNull();
			// Ends with a downward velocity of 25 and a "Below" collision type, which matches the
			// grounded flags set above.
			velocity=new LexVector3(0,-25f,0);
			
			collisionType="Below";
		}
	}
	
	
	/// <summary>
	/// For every active object with the tag whose collider is enabled, this turns collision with
	/// this character's collider off (pass false to turn it back on). Disabled colliders keep their
	/// current setting, and a tagged object without a Collider would throw on the enabled check.
	/// </summary>
	private void ingnoreCollisions(string tagIgnore, bool ignore=true){
		GameObject[] objs=GameObject.FindGameObjectsWithTag(tagIgnore);
		foreach(GameObject obj in objs){
			Collider objCol=obj.GetComponent<Collider>();
			if(objCol.enabled){
				Physics.IgnoreCollision(objCol,controller.GetComponent<Collider>(),ignore);
			}
			
		}
	}
	
	
	private void statesRandallSimple(){
		// While in possession, stateRandall is left unchanged and none of the follow-up steps run.
		if(randyInPosesion==true){
			//EN POSESION
		}else{
			//OTRO TIPO DE ESTADO QUE NO SEA POSESION
			bool local_audio=false;//variable local para controlar que no existan duplicados de audios
						
			if(isGrounded){
				
				// With |_axisAngle| under 22.5, the state comes straight from the inputs. Queued
				// keys give Dash for "dash"/"dashDw", Hop for "hop", and Fighting otherwise. Next
				// comes Reaction, then Stand when not moving horizontally or Run when moving. For
				// example, angle 10, no horizontal movement, no keys and no reaction gives Stand.
				if(Mathf.Abs(_axisAngle)<22.5f){//ARRIBA
					if(controller.velocity.x==0){//STAND
						if(keys.Count > 0){//ATK
							if(ANIM=="dash" || ANIM=="dashDw"){//DASH
								stateRandall=State.Dash;
							}else if(ANIM=="hop"){//HOP
								stateRandall=State.Hop;
							}else{
								stateRandall=State.Fighting;
							}
						}else if(reactionActive){//REACTION
							//REACCION
							stateRandall=State.Reaction;
						}else{
							// The stand sound plays only when entering Stand from a state other
							// than Stand or Crouch, not on every call.
							if(stateRandall!=State.Stand && stateRandall!=State.Crouch && audios!=null && audiosActive){
								audios.playSound(audios._audioStand.nameAudio,true);
							}
							stateRandall=State.Stand;
						}
					}else{
						if(keys.Count > 0){//ATK
							if(ANIM=="dash" || ANIM=="dashDw"){//DASH
								stateRandall=State.Dash;
							}else if(ANIM=="hop"){//HOP
								stateRandall=State.Hop;
							}else{
								stateRandall=State.Fighting;
							}
						}else if(reactionActive){//REACTION
							//REACCION
							stateRandall=State.Reaction;
						}else{//RUN
							stateRandall=State.Run;
						}
					}
				}else{	
					if(reactionActive){
						//REACCION
						stateRandall=State.Reaction;
					}else{
						// At wider angles, these checks run one after another, and each reads the
						// state the previous one may have set, so their order matters. For
						// example, a player in Stand at angle 120 becomes Crouch, since 120 ≥
						// 112.5, and the later Crouch check keeps it. At angle 60 the same player
						// becomes Run instead.
						if(stateRandall==State.Reaction || stateRandall==State.ReactionAir){//RETURN TO NORAL STATE
							stateRandall=State.Stand;
						}
						if(stateRandall==State.Fighting || stateRandall==State.FightingAir
							|| stateRandall==State.Dash || stateRandall==State.Hop
						){//RETURN TO NORAL STATE
							if(keys.Count<1){//ACCION ESPECIGICA, NO SIRVE EL EVENTO FIGHTING
								// Only the object named "RandallCC" can crouch from the stick
								// angle. Other characters fall through to Stand or Run.
								if(Mathf.Abs(_axisAngle)>=157.5f && gameObject.name == "RandallCC"){
									stateRandall=State.Crouch;
								}else{
									stateRandall=State.Stand;
								}
							}
						}
						// Queued keys override whatever the return-to-normal checks above chose.
						if(keys.Count > 0){//ATK
							if(ANIM=="dash" || ANIM=="dashDw"){//DASH
								stateRandall=State.Dash;
							}else if(ANIM=="hop"){//HOP
								stateRandall=State.Hop;
							}else{
								stateRandall=State.Fighting;
							}
						}
						if(stateRandall==State.jump){//RETURN TO NORAL STATE
							if(controller.velocity.x==0){
								stateRandall=State.Stand;
								
							}else if(Mathf.Abs(_axisAngle)>=157.5f && gameObject.name == "RandallCC"){
								stateRandall=State.Crouch;
							}else{
								// Leaving jump into Run clears both the crouch flag and the
								// animator bool.
								if(anim.GetBool("CrouchActive")){
									crouchActive=false;
									anim.SetBool("CrouchActive",false);
								}
								stateRandall=State.Run;
							}
						}
						
						// A Stand reaching this point always becomes Crouch or Run, even with no
						// horizontal movement, because the angle here is already at least 22.5.
						if(stateRandall==State.Stand){//RETURN TO NORAL STATE
							if(Mathf.Abs(_axisAngle)>=112.5f && gameObject.name == "RandallCC"){
								stateRandall=State.Crouch;
							}else{
								stateRandall=State.Run;
							}
						}
						if(stateRandall==State.Run){
							if(Mathf.Abs(_axisAngle)>=157.5f && gameObject.name == "RandallCC"){
								stateRandall=State.Crouch;
							}
						}
						// Crouch is held until the angle drops under 112.5. Entering it from Run
						// or jump needs 157.5, while entering from Stand needs only 112.5.
						if(stateRandall==State.Crouch ){//RETURN TO NORAL STATE
							if(Mathf.Abs(_axisAngle)<112.5f){
								stateRandall=State.Stand;
							}
						}
					}
				}
			}else{
				if(keys.Count > 0){//ATK
					if(ANIM=="dash" || ANIM=="dashDw"){//DASH
						stateRandall=State.Dash;
					}else if(ANIM=="hop"){//HOP
						stateRandall=State.Hop;
					}else{
						stateRandall=State.FightingAir;
					}
				}else if(reactionActive){//REACTION
					//REACCION
					stateRandall=State.ReactionAir;
				}else{
					stateRandall=State.jump;
				}
			}
			
			//cosas extra que siempre se deben hacer
			
			if(useAutomaticWonkies && stateRandall==State.Stand && !wonkiesActive && !reactionActive){
				showWonkie(1,5,UnityEngine.Random.Range(1,5));
			}
			
			if(stateRandall!=State.Stand || reactionActive){
				// Leaving Stand or reacting cancels an active wonkie, but only for enemies that
				// are not EnemigoRandallViejo.
				if(wonkiesActive && _thisIsAnEnemy && _myBotController.MyClass!=EnemyClass.EnemigoRandallViejo){
					cancelWonkie();
				}
			}
			
			// Being grabbed by a spider forces Crouch after every other decision.
			if(inGrabOfSpider){
				crouchActive=true;
				stateRandall=State.Crouch;
				anim.SetBool("CrouchActive",true);
			}
			
			
			if(stateRandall==State.Crouch){
				// crouchDw starts only on the call where the animator bool was still false, so it
				// is not restarted on every call.
				if(anim.GetBool("CrouchActive")==false){
					anim.SetBool("CrouchActive",true);
					StartCoroutine(crouchDw(local_audio));
				}
				
			}else{
				// Standing up requires not jumping, an angle under 112.5, both crouch flags set,
				// and no spider grab. crouchActive is cleared right after crouchUp starts.
				if(stateRandall!=State.jump && Mathf.Abs(_axisAngle)<112.5f && anim.GetBool("CrouchActive")
				&& crouchActive && inGrabOfSpider==false
				){
					StartCoroutine(crouchUp());
					crouchActive=false;
				}
			}
			
			// Flips are skipped for the flying variant, while grabbed by the chango, and while the
			// spider flag is set.
			if(isVolante==false && inGrabOfChango==false && randyIsSpider==false){
				flips();
			}
		}
		
	}
	
	public void randyDoingMindControl(){
		// The effect is created under FXGolpes only if none exists and no wonkie is running. The
		// wonkie that follows has time -1, so it lasts until wonkiesActive is cleared.
		if(effectDoingMindControl!=null && FXGolpes!=null && !wonkiesActive && _fxVisualDoingMindControl==null){
			_fxVisualDoingMindControl=GameObject.Instantiate(effectDoingMindControl) as GameObject;
			_fxVisualDoingMindControl.transform.parent=FXGolpes.transform;
			_fxVisualDoingMindControl.transform.localPosition=_fxVisualDoingMindControl.transform.position;
		}
		showWonkie(-1,0,1);
	}
	
	
	public void showWonkie(float timeInWonkie,float delay=0,int WonkieType=1){
		// The flag is set before the coroutine starts, so checks on wonkiesActive see it in the
		// same frame. Each call starts a separate coroutine.
		wonkiesActive=true;
		StartCoroutine(wonkies(timeInWonkie,delay,WonkieType));
	}
	public void cancelWonkie(){
		// Running wonkies coroutines see the cleared flag on their next fixed step and leave their
		// loops.
		wonkiesActive=false;
		anim.SetBool("WonkieActive",false);
		anim.SetInteger("WonkieType",0);
	}
	/// <summary>
	/// Counts the delay, then the duration, by adding fixedDeltaTime once per fixed step. A delay
	/// of 5 at 0.02 takes about 250 steps. If the flag is cleared during the delay, the animator is
	/// switched on and straight back off in the same step.
	/// </summary>
	private IEnumerator wonkies(float timeInWonkie,float delay,int WonkieType){
		float tStart=0f;float tEnd=delay;
		bool timeInfinity=false;
		while(tStart<tEnd && wonkiesActive){
			
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		tStart=0f;
		tEnd=timeInWonkie;

		anim.SetBool("WonkieActive",true);
		anim.SetInteger("WonkieType",WonkieType);
		
		// -1 means no end. tEnd is kept one step ahead of tStart, so only clearing wonkiesActive
		// ends the loop.
		if(timeInWonkie==-1){
			timeInfinity=true;
			tEnd=tStart+1;
		}


		while(tStart<tEnd && wonkiesActive){
			if(timeInfinity==true){
				tEnd=tStart+1;
			}
			tStart+=Time.fixedDeltaTime;
			
			yield return new WaitForFixedUpdate();
		}
		anim.SetBool("WonkieActive",false);
		anim.SetInteger("WonkieType",0);
		wonkiesActive=false;
	}
	
	
	
	/// <summary>
	/// Adds one to _frameRunWall unless a reaction pauses the states, and wraps to min first when
	/// looping past max-1. With min 0 and max 4 it returns 1, 2, 3, 4, 1, and so on. Without
	/// looping it keeps counting past max.
	/// </summary>
	int _frameLoopRWall(int min=0,int max=0, bool doLoop=true){
		//STATES ANIM
		if(!pauseStateByReaction){
			if(_frameRunWall>max-1 && doLoop){
				_frameRunWall=min;
			}
			_frameRunWall++;
		}
		return _frameRunWall;
	}
	
	
	
	
	IEnumerator RunOnWall(){
		_frameRunWall=0;
		bool accelerationDone=false;
		bool doLoop=false;
		int framesToUseOnWall=framesStartWallRun;
		anim.SetFloat("TypeCollision",7);
		anim.SetFloat("TypeCollisionStage",0);
		anim.SetFloat("FrameCollision",0);
		// Runs once per fixed step until a break. It accelerates through the start frames (stage
		// 0), switches to the loop frames (stage 1) at top speed, and decelerates (stage 2) while
		// the vertical axis is below minAxisVertical.
		while (true){
			
			
			// A value exactly equal to minAxisVertical changes neither phase. Rising above it
			// restarts the start phase from frame 0.
			if(DesacelerarRunningOnWall==false && _axisVertical<minAxisVertical){
				anim.SetFloat("TypeCollisionStage",2);
				anim.SetFloat("FrameCollision",0);
				_frameRunWall=0;
				DesacelerarRunningOnWall=true;
			}
			
			if(DesacelerarRunningOnWall==true && _axisVertical> minAxisVertical){
				//STATES ANIM
				anim.SetFloat("TypeCollisionStage",0);
				anim.SetFloat("FrameCollision",0);
				accelerationDone=false;
				doLoop=false;
				_frameRunWall=0;
				framesToUseOnWall=framesStartWallRun;
				DesacelerarRunningOnWall=false;
			}
			
			// Leaves the wall run on a reaction, on losing wall contact, on landing, or when a
			// jump starts.
			if(reactionActive || !colWall || isGrounded || jumpActive){
				if(isTribal && !colWall){
					jumpEfective(false,0,0);
				}
				DesacelerarRunningOnWall=false;
				RunningOnWall=false;
				
				
				
				jumpFalling=false;
				
				canParkourRise=false;
				canParkourTime=false;
				canParkour=false;
				
				
				
				JumpCounter=0; //para corregir que en unos arrecifes no funciona jumpDownWall()
				valPercentJumpCounter=1;
				
				if(!colWall && !jumpActive){
					jumpEfective(false,0,0);
				}else{
					drawRaysWallCollision(); //solo se dibuja, no funciona
				}
				
				
				
				break;
			}else{
				if(DesacelerarRunningOnWall){
					// Decelerating removes WallRunMaxSpeed×WallRunDeceleration×dt per step and
					// keeps the result within 0 to WallRunMaxSpeed. With max 10, deceleration 2
					// and dt 0.02, that is 0.4 per step, so the speed reaches 0 after 25 steps and
					// the character drops via jumpDw.
					velocity.y=velocity.y-WallRunMaxSpeed*WallRunDeceleration*Time.fixedDeltaTime;
					velocity.y=Mathf.Clamp(velocity.y,0,WallRunMaxSpeed);
					//STATES ANIM
					anim.SetFloat("FrameCollision",(float)_frameLoopRWall(0,framesEndWallRun,false));
					if(velocity.y<=0){
						DesacelerarRunningOnWall=false;
						RunningOnWall=false;
						
						
						
						jumpFalling=false;
						canParkourRise=false;
						canParkourTime=false;
						JumpCounter=0; //para corregir que en unos arrecifes no funciona jumpDownWall()
						valPercentJumpCounter=1;
						// Any earlier jumpDown coroutine is stopped so only one runs.
						if(jumpDown!=null){
							StopCoroutine(jumpDown);
						}
						jumpDown=StartCoroutine(jumpDw(0,-1,true));
						
						break;
					}
				}else{
					// Accelerating adds WallRunMaxSpeed×WallRunAcceleration×dt per step, clamped
					// between -MaxSpeedY and WallRunMaxSpeed. For example, from -5 with max 10,
					// acceleration 5 and dt 0.02, it gains 1 per step and reaches 10 after 15
					// steps.
					velocity.y=velocity.y+WallRunMaxSpeed*WallRunAcceleration*Time.fixedDeltaTime;
					velocity.y=Mathf.Clamp(velocity.y,-MaxSpeedY,WallRunMaxSpeed);
					
					//STATES ANIM
					float theFrame=_frameLoopRWall(0,framesToUseOnWall,doLoop);
					anim.SetFloat("FrameCollision",theFrame);
					// accelerationDone makes the switch to looping frames happen only once in each
					// acceleration phase.
					if(velocity.y>=WallRunMaxSpeed && accelerationDone==false){
						accelerationDone=true;
						_frameRunWall=0;
						doLoop=true;
						framesToUseOnWall=framesLoopWallRun;
						anim.SetFloat("TypeCollisionStage",1);
						anim.SetFloat("FrameCollision",0);
					}
				}
			}
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	public void Init () {		
		// Does nothing until MainSceneController reports that startup has finished, so an early
		// call has to be repeated.
		if (!MainSceneController.HasFinishedStartup) {
			return;
		}
		
		HasLevelStarted = true;
		CAN_PAUSE = true;
	}	
}
