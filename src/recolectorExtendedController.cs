/*
 * Runs a boss enemy's fight as a looping six-step cycle driven from FixedUpdate: two special
 * attacks, a back walk, a gas-trap energy wave, another back walk, then an endless gun barrage.
 * Each step sets _inCycle and starts a coroutine that clears it when done, so FixedUpdate starts
 * only one step at a time. reset must run before anything happens: Start leaves the controller
 * disabled, and reset rebuilds the trap list and starts the start-up delay. StartDash and
 * StopShootingGun are public and cut into the cycle by stopping every coroutine. Both then release
 * _inCycle through their own timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class recolectorExtendedController : MonoBehaviour {
		private Transform myTransform;
	private EnemyStateControllerBase botController;
	private ManejoDeFasesEnemigos faseController;
	
	//variables
	private bool _isEnabled;
	/// <summary>
	/// Set for the length of startCooldown's back-walk and cleared when it ends.
	/// </summary>
	private bool _isInCooldown;
	private bool _doingDash;
	private bool _onDelay = true;
	private bool _shootingGun;
	private bool _canShotAfterDash;
	private bool _attacking;
	/// <summary>
	/// Looked up in Start and may be null; FixedUpdate checks for null before using it.
	/// </summary>
	private RandallQuestFinisher _questFinisher;

		/// <summary>
		/// Time reset waits, through ProcessDelay, before the cycle may begin.
		/// </summary>
		public float SecondsDelayInit = 3f;
		private Vector3 _initialDashLocation;
		public float MinDistanceToStartDash = 10f;
		public float MaxDistanceToStartDash = 15f;
		public float SecondsContinuaDashOnSuspend = 1f;
		/// <summary>
		/// Once the body is more than this distance from where StartDash began, the dash is asked
		/// to stop, after SecondsContinuaDashOnSuspend more seconds.
		/// </summary>
		public float MaxDashDistance = 15f;
	public float SecondsCooldown = 5f;
		
	//Dispara
	public float DistanceToStartShootGun = 20f;
	/// <summary>
	/// shootGunFase1 waits this long before each of its ciclosDeDisparo shots, so with 0.5 and 4
	/// one volley takes 2 seconds.
	/// </summary>
	public float SecondsEachAngleToShoot = 0.5f;
	
	/// <summary>
	/// These four weights are summed into totalProbability by reset; with the defaults the total is
	/// 100.
	/// </summary>
	public int ProbabilityStand = 25;
		public int ProbabilityShootLaser = 25;
		public int ProbabilityBackWalk = 25;
		public int ProbabilityAttack = 25;
		int totalProbability;
		int _currentProbability;
		int _sumProbability;
		bool _inCycle;
		bool _doingBigCycle;
		int currentAttackCycle;
		int currentCycle;
	/// <summary>
	/// Number of shots fired per volley in shootGunFase1.
	/// </summary>
	public int ciclosDeDisparo = 4;
	
	//hit
	bool testForEndOfHit;
	
	//trampas
	List<GasController> trapCollection = new List<GasController>();
		
		//metodos
	
		public bool DoingDash{
		get{
				return _doingDash;
		}
	}
	
	//called sometime after disable
	void OnDisable(){
			// Stopping every coroutine also drops any step in progress. _inCycle and currentCycle
			// keep their values until reset clears them again.
			StopAllCoroutines();
			_isEnabled = false;
			// With _onDelay set again, FixedUpdate stays idle after re-enabling until reset starts
			// a new ProcessDelay.
			_onDelay = true;
			StopAllCoroutines();
	}
	
	void Start(){
			faseController = gameObject.GetComponent<ManejoDeFasesEnemigos>();
		// The transform tracked for distance and dash checks is the bot body's, not this
		// GameObject's.
		myTransform = faseController.botController.body.transform;
			botController = faseController.botController;
			_questFinisher = gameObject.GetComponent<RandallQuestFinisher>();
			// Disabled until reset is called, so FixedUpdate only checks for death until then.
			_isEnabled = false;
	}
	
	IEnumerator ProcessDelay(){
		yield return new WaitForSeconds(SecondsDelayInit);
		// Clearing this lets FixedUpdate begin the cycle, if reset has also set _isEnabled.
		_onDelay = false;
	}
	
	public bool DoingBigCycle{
		get{ return _doingBigCycle; }
		set{ _doingBigCycle = value; }
	}
	
	public void reset(){
		
			// Stops any cycle, dash or shooting coroutine before the state below is cleared, so no
			// old coroutine can flip flags afterwards.
			StopAllCoroutines();
		
			Transform _FXGolpes = botController.bodyController.FXGolpes.transform;
			// Returns every hit-effect child that has a ReturnToPool component to its pool.
			// Children without one are left in place.
			for( int i = 0; i < _FXGolpes.childCount ; i++ ){
				if(_FXGolpes.GetChild(i).GetComponent<ReturnToPool>()){
					_FXGolpes.GetChild(i).GetComponent<ReturnToPool>().returnToPool();
				}
			}
	
			currentCycle = 0;
			_inCycle = false;
			_doingBigCycle = false;
			
			_doingDash = false;
			_shootingGun = false;
			_doingDash = false;
			_attacking = false;
			_canShotAfterDash = true;
			_isInCooldown = false;
			_isEnabled = true;
			_canShotAfterDash = true;
			_isInCooldown = false;
			// Sum of the four weights; 25 each gives 100.
			totalProbability = ProbabilityStand + ProbabilityShootLaser + ProbabilityBackWalk + ProbabilityAttack;
			
			// A new list, so traps from an earlier encounter are dropped before the arena is
			// scanned again.
			trapCollection = new List<GasController>();
		
			// Depends on a scene object named "EncuentroRecolector". Every direct child named
			// "GasVenenoso" must have a "Gas" child with a GasController, and each such trap is
			// started at once.
			Transform arenaObjects = GameObject.Find("EncuentroRecolector").transform;
			specialControl = arenaObjects.GetComponent<ControlBotones>();
		
			for( int i = 0; i < arenaObjects.childCount; i++ ){
				Transform arenaObject = arenaObjects.GetChild(i);
				
				if( arenaObject.name == "GasVenenoso" ){
					Transform trampa = arenaObject.FindChild("Gas");
					trapCollection.Add(trampa.GetComponent<GasController>());
					trampa.GetComponent<GasController>().InitGas();
				}
			}

			// The cycle only begins SecondsDelayInit seconds after reset.
			StartCoroutine( ProcessDelay() );
				
	}
	
	public GameObject fuego1;
	public GameObject fuego2;
	public GameObject hitboxEspecial;
	ControlBotones specialControl;

	////////////////////////
	void FixedUpdate(){
		
					//ckick if enemy is still alive and controller has obtained parameters
					if (!botController.EnemigoInicializado){
						return;
					}

					// Placed before the enabled and delay checks, so while the enemy is dead the
					// quest objectives are completed on every physics step.
					if ((_questFinisher != null) && (botController.IsEnemeyDead)){
						_questFinisher.CompleteQuestObjectives();
					}

		
					if( !_isEnabled || _onDelay ){
						return;
					}

					// No step starts while the bot is NonActive or Reacting, even if it is
					// otherwise free.
					if( botController.generalState == AwarenessLevel.NonActive || botController.generalState == AwarenessLevel.Reacting ){
						return;
					}
		
					// Only one step runs at a time; each step's coroutine, or StopShootingGun or
					// startCooldown, clears _inCycle to let the next one start.
					if( _inCycle ){
						return;
					}
		
					if (botController.generalState == AwarenessLevel.EnemyActive){
									botController.SetGeneralState(AwarenessLevel.Communicating);
					}		

					// Steps go 0 to 5 and then back to 0. Steps 0 and 1 are special attacks, 2 and
					// 4 are timed back walks (2.6 s and 1.7 s), and 3 is the trap energy wave.
					// Step 5 is the gun barrage.
					switch(currentCycle){
						case 0:
							_inCycle = true;
							_attacking = true;
							currentCycle ++;
							StartCoroutine(processAttack());
							break;			
						
						//atacar
						case 1:
							_inCycle = true;
							_attacking = true;
							currentCycle ++;
							StartCoroutine(processAttack());
							break;
						
						case 2:
							_inCycle = true;
							botController.sendToInput(InputAction.BackWalk,0.0f, false,ActionHeading.HaciaRandall,0 );
							currentCycle ++;
							StartCoroutine(waitTime(2.6f));
							break;
						
						//stop
						case 3:
							_inCycle = true;
							botController.sendToInput(InputAction.BothAxisStop,0.0f, false,ActionHeading.HaciaRandall,0 );
							currentCycle ++;
							// Class 0 picks the trap-and-energy-wave path in StartToShootGun.
							StartToShootGun(0);
							break;
						
						//atrás
						case 4:
							_inCycle = true;
							botController.sendToInput(InputAction.BackWalk,0.0f, false,ActionHeading.HaciaRandall,0 );
							currentCycle ++;
							StartCoroutine(waitTime(1.7f));
							break;

						//dispara
						case 5:
							_inCycle = true;
							_doingBigCycle = true;
							botController.sendToInput(InputAction.BothAxisStop,0.0f, false,ActionHeading.HaciaRandall,0 );
							// Reset here so that the next cycle starts again at step 0 once the
							// barrage is stopped.
							currentCycle = 0;
							// shootGunFase1 loops without end, so after this step _inCycle is only
							// cleared by StopShootingGun or by StartDash's cooldown.
							StartToShootGun(1);
							break;
					}
		
	}

	/// <summary>
	/// Ends a step by clearing _inCycle after a fixed time, leaving whatever input the step last
	/// sent in effect until then.
	/// </summary>
	IEnumerator waitTime(float seconds){
		yield return new WaitForSeconds(seconds);
		_inCycle = false;
	}
	
    /// <summary>
    /// True only when the bot faces the player's side and the distance is within
    /// MinDistanceToStartDash and MaxDistanceToStartDash, both ends included. With 10 and 15, a
    /// distance of 12 gives true and 16 gives false.
    /// </summary>
    bool verifyDistanceToDash(){
			bool hasToDash = false;
		
			//testo if enemy is heading randall at this time only
			if( EncounterController.Instance.getPlayerRelativePosition(myTransform) == botController.bodyController.direction ){
				
				float currentDistance = EncounterController.Instance.getPlayerRelativeDistance(myTransform);
				if( currentDistance >= MinDistanceToStartDash && currentDistance <= MaxDistanceToStartDash ){
					hasToDash = true;
				}
				
			}
			
			return hasToDash;
	}
	
	public void StartDash(){
			
			// Stops any running cycle step or shooting loop, so the dash takes over. _inCycle
			// stays set until the cooldown after the dash clears it.
			StopAllCoroutines();
			
			_shootingGun = false;
		
		for( int i=0; i<trapCollection.Count; i++ ){
			// Every trap, including one left off by StartToShootGun, is switched on.
			trapCollection[i].InitGas();
		}
			
			_doingDash = true;
			_canShotAfterDash = true;
			
			// Starting point used by verifyDistanceToSuspendDash to measure how far the dash has
			// gone.
			_initialDashLocation = myTransform.position;
		
		botController.bodyController.CancelHitToRecovery = false;

		StartCoroutine(verifyDistanceToSuspendDash());

	}

	/// <summary>
	/// Steps toward the player for 0.3 s, stops, waits 0.3 s and presses dash. Then, on each
	/// physics step, it checks three ways to end the dash. Going past MaxDashDistance lets the dash
	/// run on through stopDash. A player reaction or 10 seconds with no result stops it at once.
	/// </summary>
	IEnumerator verifyDistanceToSuspendDash(){

			botController.SetGeneralState(AwarenessLevel.Communicating);
					
				float randallHeading = EncounterController.Instance.getPlayerRelativePosition(myTransform);

				// A relative position of 1 is treated as the player being to the right; any other
				// value moves left.
				if( randallHeading == 1f ){
					botController.sendToInput(InputAction.AxisMovementRight,0.0f, false,ActionHeading.HaciaRandall,0 );
				}
				else{
					botController.sendToInput(InputAction.AxisMovementLeft,0.0f, false,ActionHeading.HaciaRandall,0 );
				}
		
				yield return new WaitForSeconds( 0.3f );
				botController.sendToInput(InputAction.BothAxisStop,0.0f, false,ActionHeading.HaciaRandall,0 );

					//wait a moment
					yield return new WaitForSeconds( 0.3f );
					botController.sendToInput(InputAction.DashButton,0.0f, false,ActionHeading.HaciaRandall,0 );
		
			float timeToAbort = 10f;
					while(true){
			
								//condition 1 Test for max distance
								if( Vector3.Distance( myTransform.position, _initialDashLocation ) > MaxDashDistance ){
									
									// Set only on the distance exit; StartDash set it to false at
									// the start of the dash.
									botController.bodyController.CancelHitToRecovery = true;
									StartCoroutine( stopDash() );
									break;
						
								}

								//condition 2 - enemigo presin a landall mientras realiza dash
								if( EncounterController.Instance.ThePlayerController.reactionActive ){
										StopDashInternal();
										break;
								}

				
								if( timeToAbort < 0 ){
									StopDashInternal();
									break;
								}
					
								yield return new WaitForFixedUpdate();
								// Counts down in fixed-step time; at 0.02 s per step, 10 seconds
								// is 500 steps.
								timeToAbort -= Time.fixedDeltaTime;
					}	
				
	}
	
	/// <summary>
	/// Lets the dash run on for SecondsContinuaDashOnSuspend seconds, summed from fixed steps,
	/// before StopDashInternal. With 1 s and 0.02 s steps that is 50 steps.
	/// </summary>
	IEnumerator stopDash(){
			
			//wait a moment and then Stop
					float _seconds = 0f;
					while(true){

										if( _seconds >= SecondsContinuaDashOnSuspend ){
											break;
					}
					
										yield return new WaitForFixedUpdate();
										_seconds += Time.fixedDeltaTime;
					}
					
			StopDashInternal();
			
	}
	
	/// <summary>
	/// Every way out of a dash ends here. It clears _doingDash, stops movement and starts the
	/// cooldown, which later releases the cycle.
	/// </summary>
	void StopDashInternal(){
			_doingDash = false;
			
				//No imoporra cuando viga a randall. No continua de subita necesidad
					botController.sendToInput(InputAction.AxisMovementStop,0.0f, false,ActionHeading.HaciaRandall,0 );

			//after DASH
			StartCoroutine( startCooldown(false) );
			
	}

	//count cooldown time to return to combat
	IEnumerator startCooldown(bool setEnemyActive){

		// Walks back from the player for SecondsCooldown seconds, timed in fixed steps. Then it
		// stops and clears _inCycle and _doingBigCycle, so FixedUpdate can go on to the next step.
		_isInCooldown = true;

		botController.sendToInput(InputAction.BackWalk, 0.0f, false, ActionHeading.HaciaRandall, 0);
		
		float _seconds = 0f;
		while( _seconds < SecondsCooldown ){
			yield return new WaitForFixedUpdate();
			_seconds += Time.fixedDeltaTime;
		}

		_isInCooldown = false;
		_inCycle = false;
		botController.sendToInput(InputAction.BothAxisStop, 0.0f, false, ActionHeading.HaciaRandall, 0);
		_doingBigCycle = false;
	
	}

	
	/// <summary>
	/// False whenever _canShotAfterDash is false. Otherwise true only when the bot faces the
	/// player's side and the distance is strictly below DistanceToStartShootGun. With 20, a
	/// distance of 19.9 gives true and 20 gives false.
	/// </summary>
	bool verifyDistanceToShootGun(){
			if( !_canShotAfterDash ){
				return false;
			}
			
			bool hasToDash = false;
			
				//testo if enemy is heading randall at this time only
				if( EncounterController.Instance.getPlayerRelativePosition(myTransform) == botController.bodyController.direction ){
					
					float currentDistance = EncounterController.Instance.getPlayerRelativeDistance(myTransform);
					if( currentDistance < DistanceToStartShootGun ){
						hasToDash = true;
					}
					
				}
		
			return hasToDash;
	}


		void StartToShootGun( int clase = 0 ){
				_shootingGun = true;
				// Cancels any hit in progress and stops movement before either shooting path
				// begins.
				botController.bodyController.cancelAnyGolpe();
			
				botController.sendToInput(InputAction.AxisMovementStop,0.0f, false,ActionHeading.HaciaRandall,0 );

			if(  clase == 0 ){
				// Unity's integer Random.Range leaves out its upper bound, so noTrampa is 1 or 2.
				// Only the trap at that index is stopped; every other trap in the list is started.
				int noTrampa = Random.Range(1, 3);
			
				//enciende todas las trampas menos la seleccionada
				for( int i=0; i<trapCollection.Count; i++ ){
					if( i == noTrampa ){
						trapCollection[i].StopGas();
					}
					else{
						trapCollection[i].InitGas();
					}
				}
			
				StartCoroutine(shootGunFase2());
			}
			else{
				StartCoroutine(shootGunFase1() );
			}
			
		}
	
		/// <summary>
		/// Repeats without end until StopShootingGun or StartDash stops it. Each round steps toward
		/// the player for 0.3 s, then holds vertical axis 1 and horizontal axis at the heading
		/// value, and fires ciclosDeDisparo shots. It then backs off for 1.2 s. With the defaults
		/// one round lasts about 3.8 s.
		/// </summary>
		IEnumerator shootGunFase1(){
			
				float _seconds = 0f;

				while(true){
							float randallHeading = EncounterController.Instance.getPlayerRelativePosition(myTransform);

							if( randallHeading == 1f ){
								botController.sendToInput(InputAction.AxisMovementRight,0.0f, false,ActionHeading.HaciaRandall,0 );
							}
							else{
								botController.sendToInput(InputAction.AxisMovementLeft,0.0f, false,ActionHeading.HaciaRandall,0 );
							}
						
							yield return new WaitForSeconds( 0.3f );
							botController.sendToInput(InputAction.BothAxisStop,0.0f, false,ActionHeading.HaciaRandall,0 );
							yield return new WaitForSeconds( 0.1f );

							botController.bodyController.IObj.VerticalAxisValue = 1f;
							botController.bodyController.IObj.HorizontalAxisValue = randallHeading;

							for( int i=0; i<ciclosDeDisparo; i++ ){
								_seconds = 0f;
								while( _seconds < SecondsEachAngleToShoot ){
									yield return new WaitForFixedUpdate();
									_seconds += Time.fixedDeltaTime;
								}
								// Fires through the movesRecolector component on the bot body,
								// looked up on each shot.
								botController.body.GetComponent<movesRecolector>().fire();
							}

							botController.sendToInput(InputAction.BothAxisStop,0.0f, false,ActionHeading.HaciaRandall,0 );
							yield return new WaitForSeconds( 0.1f );
							botController.sendToInput(InputAction.BackWalk,0.0f, false,ActionHeading.HaciaRandall,0 );
							yield return new WaitForSeconds( 1.2f );
							botController.sendToInput(InputAction.BothAxisStop,0.0f, false,ActionHeading.HaciaRandall,0 );
							yield return new WaitForSeconds( 0.1f );
				}
		}

		/// <summary>
		/// Ends the barrage by stopping all coroutines, including shootGunFase1's loop. It releases
		/// the cycle 1.5 s later through waitTime.
		/// </summary>
		public void StopShootingGun(){
			
			StopAllCoroutines();
			
			_doingBigCycle = false;
			_shootingGun = false;
			botController.bodyController.IObj.StopBothAxis();
			StartCoroutine(waitTime(1.5f));
		}
	
	
		/* ************** FASE 2 ************* */
		IEnumerator shootGunFase2(){
			
			// A zero heading is treated as left, so the bot always steps one way before charging.
			HeadingState randallState = botController.RandallRelativePosition;
			
			if( randallState == HeadingState.HeadingZero ){
				randallState = HeadingState.HeadingLeft;
			}
			
			if( randallState == HeadingState.HeadingRight){
				botController.sendToInput(InputAction.AxisMovementRight,0.0f, false,ActionHeading.HaciaRandall,0 );
			}
			else{
				botController.sendToInput(InputAction.AxisMovementLeft,0.0f, false,ActionHeading.HaciaRandall,0 );
			}
					
					botController.SetGeneralState(AwarenessLevel.Communicating);
					
					yield return new WaitForSeconds(0.5f);
					botController.sendToInput(InputAction.BothAxisStop,0.0f, false,ActionHeading.HaciaRandall,0 );
					yield return new WaitForSeconds(0.6f);
					botController.bodyController.StartSpecialEnergy();
			
					float _seconds = 0;
					while(true){
						
						// Waits at least 4 s, and then until the body's animation is no longer
						// "especialEnergyWave". It stops waiting after 20 s at most, even if the
						// animation is still playing.
						if( _seconds > 4f && botController.bodyController.ANIM != "especialEnergyWave"  ){
							break;
					}
					
					if( _seconds >= 20f ){
							break;
					}

					yield return new WaitForFixedUpdate();
					_seconds += Time.fixedDeltaTime;
			}
			
			StopShootInternal();
				
			yield return new WaitForSeconds(0.5f);
			
			// Every trap is switched on again, including the one StartToShootGun left off, before
			// the step releases the cycle.
			for( int i=0; i<trapCollection.Count; i++ ){
			trapCollection[i].InitGas();
		}
		
		_inCycle = false;
		}
	
		void StopShootInternal(){
				_shootingGun = false;
				botController.sendToInput(InputAction.AxisMovementStop,0.0f, false,ActionHeading.HaciaRandall,0 );
		}
	
	
	/// <summary>
	/// Steps toward the player for 0.3 s, then presses the special button. It then follows the
	/// body's FASE: once "active" has been seen, the next empty FASE ends the attack. If "active"
	/// never appears, it gives up on an empty FASE after more than 100 fixed steps, about 2 s at
	/// 0.02 s each.
	/// </summary>
	IEnumerator processAttack(){
		
		float randallHeading = EncounterController.Instance.getPlayerRelativePosition(myTransform);
		

				if( randallHeading == 1f ){
					botController.sendToInput(InputAction.AxisMovementRight,0.0f, false,ActionHeading.HaciaRandall,0 );
				}
				else{
					botController.sendToInput(InputAction.AxisMovementLeft,0.0f, false,ActionHeading.HaciaRandall,0 );
				}
		
				yield return new WaitForSeconds( 0.3f );
				botController.sendToInput(InputAction.BothAxisStop,0.0f, false,ActionHeading.HaciaRandall,0 );
					
					yield return new WaitForSeconds( 0.1f );
					botController.sendToInput(InputAction.SpecialButton,0.0f, false,ActionHeading.HaciaRandall,0 );
				testForEndOfHit = false;


		//wiat for atack to begin
		int framesToBreak = 0;
		while(true){
			if( !testForEndOfHit && botController.bodyController.FASE == string.Empty && framesToBreak > 100 ){
				break;
			}
			
			if( !testForEndOfHit && botController.bodyController.FASE == "active"  ){
					testForEndOfHit = true;
			}
			
			if( testForEndOfHit && botController.bodyController.FASE == string.Empty ){
				testForEndOfHit = false;
				break;
			}
					
			yield return new WaitForFixedUpdate();
			framesToBreak += 1;
		}

		
		// Clearing both lets FixedUpdate start the next step.
		_attacking = false;
		_inCycle = false;
	}
	
}
