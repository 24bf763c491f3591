/*
 * Drives an enemy by sending input actions to its EnemyStateControllerBase on each physics step.
 * FixedUpdate chooses, in priority order, between proximity-triggered attack profiles, a pending
 * gun shot, an emergency profile, search, patrol and idle. Sensors report through SetSensor into
 * per-range slots, and FixedUpdate scans those slots to start distribuyeAccionesAtaque, which
 * hands each attack button to processAttack and waits on distributorFree. The search, patrol and
 * idle coroutines keep picking weighted movement profiles and run them through
 * rutinaProcesamientoPerfil; ProcesandoPerfil going false tells them a profile has finished.
 * Coroutines are started and stopped by string name, and Start must run before SetSensor can fill
 * the range lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BehaviourSystemEscudo : BehaviourSystemBase {
	/// <summary>
	/// Used on enable when a combo-interrupt sensor exists and a wall is at the enemy's back:
	/// PercentageToEscape chances out of 100 to run EscapeAction first.
	/// </summary>
	public bool CanEscapeAfterReaction;
	public int PercentageToEscape;
	public PerfilAccionMovimiento EscapeAction;
	/// <summary>
	/// Chooses useLimitFloor while an attack is pending or running, so edge flags from the body
	/// controller apply during attacks only when set.
	/// </summary>
	public bool DetectarOrillaAtaque;

	/// <summary>
	/// When true, idle turns toward the player instead of following PerfilDirecciones; Start forces
	/// it on when that list is empty.
	/// </summary>
	public bool SiempreViendoHaciaRandall;

	/// <summary>
	/// Idle facing schedule, stepped through cyclically by ProcedimientoIdle; each entry holds a
	/// heading and how many seconds to keep it.
	/// </summary>
	public List<DireccionXTiempo> PerfilDirecciones;
	public List<PerfilAccionMovimiento> AccionesOrilla;
	/// <summary>
	/// Patrol bounds in world X, written by DeterminarAreaValidaParaPatrullaje and read by
	/// ProcesaPatrullajeArea; areaDeterminada says whether the last computation produced an area.
	/// </summary>
	float limiteIzquierda;
	float limiteDerecha;
	bool areaDeterminada;
	/// <summary>
	/// Movement step currently sent by rutinaProcesamientoPerfil; area patrol reads its type to let
	/// a dash finish before turning.
	/// </summary>
	AccionMovimiento currentAccionMovimiento; 

	/// <summary>
	/// Stillness after each burst in StopAndShootWeapon, before the next timer starts.
	/// </summary>
	public float SecondsIdleAfterBurst = 1;
	/// <summary>
	/// Overwritten from SecondsBetweenBurstList every time timerToStartShooting starts.
	/// </summary>
	float SecondsBetweenBurst = 3.5f;
	/// <summary>
	/// Per-mode gates: a pending shot fires only while the enemy is in a mode whose flag is set,
	/// and entering that mode starts the burst timer.
	/// </summary>
	public bool PuedeDispararBusqueda;
	public bool PuedeDispararPatrullaje;
	public bool PuedeDispararIdle;
	/// <summary>
	/// Fetched on each enable; each place that starts the shooting timer checks it first.
	/// </summary>
	EnemigoMelee_Cannon MyGun;
	float currentTimeToFire;
	/// <summary>
	/// Cursor into SecondsBetweenBurstList, advanced and wrapped by timerToStartShooting so the
	/// delays are used in turn.
	/// </summary>
	int StartBurstList;
	public float[] SecondsBetweenBurstList;

	/// <summary>
	/// Raised when the burst timer runs out; FixedUpdate turns it into a shot only in a mode
	/// allowed to fire, and it stays raised until then.
	/// </summary>
	bool StartShootingGun;

	/// <summary>
	/// Latched while the player holds the jab button, so one press starts one ShootUnderControl.
	/// </summary>
	bool shootingGunUnderControl;

	/// <summary>
	/// True while rutinaProcesamientoPerfil runs a movement profile; the routine clears it after
	/// the last step, and the mode coroutines poll it to pick the next profile.
	/// </summary>
	bool ProcesandoPerfil;
	PerfilAccionMovimiento currentActionProfile;

	/// <summary>
	/// Written by validaOrillasYPared through ref parameters and shared by the search and patrol
	/// coroutines.
	/// </summary>
	bool OrillaDetectada;
	bool ParedDetectada;
	/// <summary>
	/// True while CambiarDireccion holds a turn input; callers wait on it before moving on.
	/// </summary>
	bool procesandoCambioDireccion;

	/// <summary>
	/// A closer-range profile that arrived while the running attack could not be replaced waits
	/// here; InterrumpirAccion cuts the distributor's current movement step short.
	/// </summary>
	PerfilAccionAtaque bufferAccionesDeAtaque;
	bool InterrumpirAccion;

	/// <summary>
	/// True while ProcesaPerfilEmergente owns the enemy; FixedUpdate returns before search, patrol
	/// and idle while it is set.
	/// </summary>
	bool ProcesandoPerfilEmergente;
	/// <summary>
	/// Attack action that a closer range may always replace, and whose hit is sent to recovery on
	/// that switch or when the player leaves every range.
	/// </summary>
	public InputAction AccionAInterrumpir;
	public ChangeMaterial EscudoChange;

	int _framesDelayBetweenActions;

	/// <summary>
	/// Only matters when the platform is shorter than AreaDePatrullaje but not below the minimum:
	/// true centres the area on the enemy, false uses the whole platform when edge detection is on.
	/// </summary>
	public bool DistribuirVersionOriginal = true;

	void Awake () {
		// Taken in Awake because OnEnable, which runs before Start, already reads botController.
		botController = GetComponent<EnemyStateControllerBase>();
	}

	void Start () {
		myBodyController = botController.bodyController;
		myIObj = myBodyController.IObj;
		// Random.Range with ints excludes the upper bound, so the first delay index is drawn from
		// 0 to Length-2; a one-entry list gives 0.
		StartBurstList = UnityEngine.Random.Range(0, SecondsBetweenBurstList.Length - 1);
		UpdateProperties(PerfilPrefabBusqueda,PerfilPrefabPatrullaje,true);

		// One slot per RangeTriggered value in both lists; SetSensor indexes them by that enum and
		// FixedUpdate walks them from index 0, so lower values are seen first.
		totalRanges = Enum.GetValues(typeof(RangeTriggered)).Length;
		_activeProximity = new List<bool>();
		listaPerfiles = new List<PerfilAccionAtaque>();

		for (int i=0; i< totalRanges; i++) {
			_activeProximity.Add(false);
			listaPerfiles.Add(null);	
		}

		// An empty schedule would give ProcedimientoIdle no entry to index, so idle falls back to
		// facing the player.
		if (PerfilDirecciones.Count == 0) {
			SiempreViendoHaciaRandall = true;
		}

		// With both sizes at 0, DeterminarAreaValidaParaPatrullaje takes the first wide-platform
		// branch for any platform of non-negative scale and marks the area valid, so physical
		// patrol always gets started.
		if (PatrullajeFisico) {
			AreaDePatrullaje = 0f;
			AreaDePatrullajeMinimo = 0f;
		}

		// The corner margin is widened by the distance the enemy needs to decelerate from
		// AxisMovement, so bounds placed from it keep that stopping distance from the platform
		// ends.
		AreaLibreEnEsquina = AreaLibreEnEsquina + botController.DistanceForDeceleration(InputAction.AxisMovement);
		sensorActivo = sensorTypeEnumeration.NoRange;
	}

	void OnDisable () {
		// Resets firing, range slots, mode flags and every sensor, so OnEnable starts from all
		// sensors inactive and decides which come back.
		if (MyGun!=null) {
			MyGun.StopShooting();
		}
		StartShootingGun=false;
		ShootingGun= false;
		totalRanges = Enum.GetValues(typeof(RangeTriggered)).Length;

		for (int i=0; i< totalRanges; i++) {
			_activeProximity[i] = false;
			listaPerfiles[i] = null;
		}

		// shieldControl is not among the names in StopCurrentCoroutines, so it is stopped here
		// separately.
		StopCoroutine("shieldControl");
		StopCurrentCoroutines();
		HaciendoBusqueda = false;
		HaciendoPatrullaje = false;
		HaciendoIdle = false;
		
		_isInRange = false;
		_isAttacking = false;
		_iniciadoConteoParaAtaque = false;
		accionesDeAtaque = null;
		sensorActivo = sensorTypeEnumeration.NoRange;
		ProcesandoPerfilEmergente = false;
		currentRange = -1;

		// Every sensor goes inactive here, DesactivarNunca ones included.
		for (int i = 0; i < botController.ProximitySensorCollection.Count; i++) {
			BotSensorProximity mysensor = botController.ProximitySensorCollection[i];
			mysensor.gameObject.SetActive(false);
		}
	}

	void OnEnable () {
		// Re-read on each enable, so adding or removing the gun component takes effect the next
		// time the behaviour is enabled.
		MyGun = GetComponent<EnemigoMelee_Cannon>();
		if (botController.EnemigoConEscudo) {
			StartCoroutine("shieldControl");
		}

		// ActivateInterruptor stays set only when at least one sensor has InterrumpirCombo; with
		// none, the request is dropped and the normal sensor set is restored.
		if (ActivateInterruptor) {
			ActivateInterruptor = false;
			for (int i=0; i<botController.ProximitySensorCollection.Count; i++) {
				BotSensorProximity mysensor = botController.ProximitySensorCollection[i];
				if (mysensor.InterrumpirCombo) {
					ActivateInterruptor = true;
					break;
				}
			}
		}

		if (ActivateInterruptor) {
			if (CanEscapeAfterReaction) {
				// Facing left with a wall on the right, or right with a wall on the left, means
				// the wall is behind. Range(0,100) yields 0 to 99, so PercentageToEscape 30
				// escapes on 30 of the 100 values.
				if ((myBodyController.direction == -1 && myBodyController.collisionWallRight) || (myBodyController.direction == 1 && myBodyController.collisionWallLeft)) {
					int prob = UnityEngine.Random.Range(0,100);
					if (prob < PercentageToEscape) {	
						ProcesandoPerfilEscapePared = true;
						StartCoroutine("procesaEscapePared");
						// Returning here leaves every sensor inactive as OnDisable left them;
						// procesaEscapePared restores them once the escape profile ends.
						return;
					}
				}
			}
			// Only combo-interrupt sensors stay live, so the next trigger can come only from them.
			for (int i = 0; i < botController.ProximitySensorCollection.Count; i++) {
				BotSensorProximity mysensor = botController.ProximitySensorCollection[i];
				if (mysensor.InterrumpirCombo) {
					mysensor.gameObject.SetActive(true);
				}
				else {
					mysensor.gameObject.SetActive(false);
				}
			}
		}
		else {
			// Normal restore: interrupt sensors off, end-of-behaviour and never-disable sensors
			// on; sensors with neither flag stay inactive from OnDisable.
			for (int i = 0; i < botController.ProximitySensorCollection.Count; i++) {
				BotSensorProximity mysensor = botController.ProximitySensorCollection[i];
				if (mysensor.InterrumpirCombo) {
					mysensor.gameObject.SetActive(false);
				}
				else if (mysensor.ActivarAlFinalizarComportamiento || mysensor.DesactivarNunca) {
					mysensor.gameObject.SetActive(true);
				}
			}
		}
	}

	void Update () {
		// Only acts when the player drives this enemy; FixedUpdate returns early in that case, so
		// player shots come from here.
		if (myBodyController.PLAYERCONTROLLED) {
			if (MyGun == null) {
				return;
			}

			// A press starts ShootUnderControl when the gun is idle or no earlier shot is waiting;
			// shootingGunUnderControl then blocks repeats until the button is released.
			if (myIObj.ButtonValueDown_jab) {
				if (!MyGun.GunActive || !_startShottingUnderControl) {
					if (!shootingGunUnderControl) {
						shootingGunUnderControl = true;
						_startShottingUnderControl = true;
						StartCoroutine("ShootUnderControl");
					}	
				}
			}
		
			if (shootingGunUnderControl) {	
				if (!myIObj.ButtonValueDown_jab) {
					shootingGunUnderControl = false;
				}
			}
		}
	}

	/// <summary>
	/// True from a press until ShootUnderControl fires.
	/// </summary>
	bool _startShottingUnderControl;

	/// <summary>
	/// Polls each physics step until the body's phase reads active, then fires once; it sends no
	/// attack input of its own.
	/// </summary>
	IEnumerator ShootUnderControl() {
		while (true) {
			if (myBodyController.FASE == "active") {
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		MyGun.Shoot(1);
		_startShottingUnderControl = false;
	}

	/// <summary>
	/// Runs EscapeAction in the current heading; ProcesandoPerfilEscapePared keeps FixedUpdate out
	/// until the profile ends, then the normal sensor set is restored.
	/// </summary>
	IEnumerator procesaEscapePared () {
		currentActionProfile= EscapeAction;
		ProcesandoPerfil = true;
		StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
		while (true) {
			if (!ProcesandoPerfil) {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		
		for (int i = 0; i < botController.ProximitySensorCollection.Count; i++) {
			BotSensorProximity mysensor = botController.ProximitySensorCollection[i];
			if (mysensor.InterrumpirCombo) {
				mysensor.gameObject.SetActive(false);
			}
			else if (mysensor.ActivarAlFinalizarComportamiento || mysensor.DesactivarNunca) {
				mysensor.gameObject.SetActive(true);
			}
		}
		ProcesandoPerfilEscapePared = false;
	}

	/// <summary>
	/// Player control takes over: every coroutine stops, shieldControl included, and the mode flags
	/// clear so the AI reselects from scratch when control returns.
	/// </summary>
	public override void DirectControl () {
		if (myBodyController.PLAYERCONTROLLED) {
			HaciendoBusqueda = false;
			HaciendoPatrullaje = false;
			HaciendoAtaque = false;
			HaciendoIdle = false;
			
			StopAllCoroutines();
			dashAttackSuspended = false;
		}
	}

	/// <summary>
	/// While dizzy, FixedUpdate returns at the EnemigoMareado check. Entering the state clears
	/// firing, range slots and the attack in progress much like OnDisable, but leaves the sensors
	/// and shieldControl as they are.
	/// </summary>
	public override void setEnemigoMareado (bool state) {
		if (state) {
			if (MyGun!=null) {
				MyGun.StopShooting();
			}
			StartShootingGun = false;
			ShootingGun = false;

			totalRanges = Enum.GetValues(typeof(RangeTriggered)).Length;
			for (int i=0; i< totalRanges; i++) {
				_activeProximity[i] = false;
				listaPerfiles[i] = null;
			}


			StopCurrentCoroutines();
			HaciendoBusqueda = false;
			HaciendoPatrullaje = false;
			HaciendoIdle = false;
			
			_isInRange = false;
			_isAttacking = false;
			_iniciadoConteoParaAtaque = false;
			accionesDeAtaque = null;
			sensorActivo = sensorTypeEnumeration.NoRange;
			ProcesandoPerfilEmergente = false;
			currentRange = -1;

		}
		else {
			// Leaving the dizzy state turns interrupt sensors off and end-of-behaviour sensors on;
			// DesactivarNunca sensors are not touched here.
			for (int i = 0; i < botController.ProximitySensorCollection.Count; i++) {
				BotSensorProximity mysensor = botController.ProximitySensorCollection[i];
				if (mysensor.InterrumpirCombo) {
					mysensor.gameObject.SetActive(false);
				}
				else if (mysensor.ActivarAlFinalizarComportamiento) {
					mysensor.gameObject.SetActive(true);
				}
			}
		}
		dashAttackSuspended = false;
		EnemigoMareado = state;
	}
	
	/// <summary>
	/// Polls the shield bar each physics step; the first time it is at or below zero the shield
	/// flag drops and the material swaps once, ending the coroutine. It exits at once if the shield
	/// was already gone.
	/// </summary>
	IEnumerator shieldControl () {
		if (botController.EnemigoConEscudo) {
			while (true) {
				if (botController.EnemigoConEscudo) {
					if (botController.BarraEscudo.CurrentValue <= 0) {
						botController.EnemigoConEscudo = false;
						EscudoChange.doChangeMaterial();
						break;
					}
				}
				yield return new WaitForFixedUpdate();
			}
		}
	}

	public override void ShutDownSystems () {
		StopAllCoroutines();
	}

	 /// <summary>
	 /// Each step runs one priority chain: guards, attack ranges, pending shot, emergency profile,
	 /// search, patrol, idle. A stage that takes control returns so later stages cannot override
	 /// it.
	 /// </summary>
	 void FixedUpdate () {
		if (botController.EnemigoInicializado == false) {
			return;
		}

		if (botController.MovingFromIdleToControlled) {
			return;
		}

		// Leaving the active awareness level disables this behaviour, which runs OnDisable and its
		// full reset.
		if ((botController.generalState != AwarenessLevel.EnemyActive)) {
			enabled = false;
			return;
		}

		if (myBodyController.PLAYERCONTROLLED) {
			return;
		}

		if (EnemigoMareado) {
			return;
		}

		// Clearing the platform while airborne makes the next grounded patrol step recompute the
		// area for the platform it lands on.
		if (!myBodyController.isGrounded) {
			InstanciaPlataforma = null;
			return;
		}

		if (ProcesandoPerfilEscapePared) {
			return;
		}

		// StopAndShootWeapon owns the enemy while this is set and clears it when the burst and
		// pause are done.
		if (ShootingGun) {
			return;
		}
		
		//Determinar distancia entre randall y el enemigo.
		DeterminarDistanciaYDireccion();

		bool ActivarBusquedaInterna = false;

		
		_isInRange = false;
		for (int i=0; i< totalRanges; i++) {
			if (_activeProximity[i]) {
				_isInRange = true;
			}
		}

		if (_isInRange) {
			if (EncounterController.Instance.currentEncounterObject != null) {
				EncounterController.Instance.currentEncounterObject.RandallAtacado	= true;
			}
			// Slots are walked from index 0 upward. With no attack, the first filled slot becomes
			// the attack and its start timer resets. With one running, a slot equal to its Rango
			// keeps the timer counting, and a lower slot either replaces the attack now or is
			// buffered.
			for (int i=0; i< listaPerfiles.Count; i++) {
				if (listaPerfiles[i]!=null) {
					if (accionesDeAtaque == null) {
						StopCurrentCoroutines();
						HaciendoBusqueda = false;
						HaciendoPatrullaje = false;
						HaciendoIdle = false;
						
						secondsToStartAttack = 0;
						accionesDeAtaque = listaPerfiles[i];
						InterrumpirAccion = false;
						bufferAccionesDeAtaque = null;
						ActivarBusquedaInterna = true;
						break;
					}
					else {
						if (i <= accionesDeAtaque.Rango) {
							if (accionesDeAtaque.Rango != i ) {
								bool convertirEnAccionPrincipal = false;
								if (listaPerfiles[i] != null) {
									if (accion !=null) {
										// The running action may be replaced when its type is
										// below 100 and is not jump, back-dash or dash, when it is
										// a Wonkie, or when it is AccionAInterrumpir; with no
										// running action (accion null) the new profile is
										// buffered.
										if (accion.ActionType < (InputAction) 100 &&
										    accion.ActionType != InputAction.JumpButton &&
										    accion.ActionType != InputAction.BackDash &&
										    accion.ActionType != InputAction.DashButton) {
											convertirEnAccionPrincipal = true;
										}	
									}
									if (accion != null && accion.ActionType == InputAction.Wonkie) {
										convertirEnAccionPrincipal = true;
									}
									if (accion !=null && accion.ActionType == AccionAInterrumpir) {
										convertirEnAccionPrincipal = true;
										if (!myBodyController.CancelHitToRecovery) {
											myBodyController.CancelHitToRecovery = true;
										}
									}
									if (convertirEnAccionPrincipal == true) {
										StopCurrentCoroutines();
										_isAttacking = false;
										distributorFree = true;
										InterrumpirAccion = false;
										bufferAccionesDeAtaque = null;
										accionesDeAtaque = listaPerfiles[i];
										ActivarBusquedaInterna = true;
									}
									else {
										// InterrumpirAccion cuts the distributor's current
										// movement step short, and a distributor started while it
										// is set switches to this buffered profile. The sensor is
										// switched off and its slot emptied, unless
										// DesactivarNunca, so the same trigger is not read again
										// next step.
										bufferAccionesDeAtaque = listaPerfiles[i];
										InterrumpirAccion = true;
										ActivarBusquedaInterna = false;
										for (int j = 0; j < botController.ProximitySensorCollection.Count; j++) {
											BotSensorProximity mysensor = botController.ProximitySensorCollection[j];
											if (mysensor.SensorID == i) {
												if (!mysensor.DesactivarNunca) {
													mysensor.gameObject.SetActive(false);
													_activeProximity[i] = false;
													listaPerfiles[i] = null;
												}
											}
										}
									}
									break;
								}
							}
							else {
								ActivarBusquedaInterna = true;
								break;
							}
						}
					}
				}
			}
		}
		else {
			// Out of every range while attacking, the attack goes on, and an AccionAInterrumpir
			// attack has its hit sent to recovery. When not attacking, the chosen profile and its
			// timer are dropped.
			if (_isAttacking) {
				if (accion.ActionType == AccionAInterrumpir && !myBodyController.CancelHitToRecovery) {
					myBodyController.CancelHitToRecovery = true;
				}
			}
			else {
				sensorActivo = sensorTypeEnumeration.NoRange;
				accionesDeAtaque = null;
				secondsToStartAttack = 0;
			}
		}

		if (ActivarBusquedaInterna) {
			// The distributor starts once the profile's delay has elapsed; the check runs before
			// the increment, so SegundosParaComenzar 0 starts it on the first step in range.
			if ((secondsToStartAttack >= accionesDeAtaque.SegundosParaComenzar) && (_isAttacking == false)) {
				StopCurrentCoroutines();
				HaciendoBusqueda = false;
				HaciendoPatrullaje = false;
				HaciendoIdle = false;
				
				_isAttacking = true;
				StartCoroutine("distribuyeAccionesAtaque");
			}
			secondsToStartAttack+= Time.fixedDeltaTime;
		}
		else {
			secondsToStartAttack = 0;
		}
		// While an attack is pending or running, only edge detection is updated and search, patrol
		// and idle are skipped.
		if (_isAttacking || ActivarBusquedaInterna) {
			if (DetectarOrillaAtaque) {
				myBodyController.useLimitFloor = true;
			}
			else {
				myBodyController.useLimitFloor = false;
			}
			return;
		}
		
		_framesDelayBetweenActions = 3;
		// A pending shot fires only in a mode whose PuedeDisparar flag is set; idle shooting also
		// counts when the player is past the inner search limit. Otherwise StartShootingGun waits
		// until such a mode is entered.
		if (StartShootingGun) {
			if ((PuedeDispararBusqueda && HaciendoBusqueda) ||
			    (PuedeDispararPatrullaje && HaciendoPatrullaje) ||
			    (PuedeDispararIdle && EnLimiteInternoBusqueda()) ||
			    (PuedeDispararIdle && HaciendoIdle)) {		
				StopCurrentCoroutines();
				HaciendoBusqueda = false;
				HaciendoPatrullaje = false;
				HaciendoIdle = false;
				
				ShootingGun = true;
				StartShootingGun = false;
				StartCoroutine("StopAndShootWeapon");
				return;
			}
		}

		// HostileInRange hands control to ProcesaPerfilEmergente once, after stopping both axes.
		// When it clears, the emergency coroutines stop and the normal modes resume in this same
		// step.
		if (HostileInRange) {
			if (ProcesandoPerfilEmergente == false) {
				HaciendoBusqueda = false;	
				HaciendoPatrullaje = false;
				HaciendoIdle = false;
				ProcesandoPerfil = false;
				ProcesandoPerfilEmergente = true;
				StopCurrentCoroutines();
				botController.sendToInput (InputAction.BothAxisStop, 0);
				StartCoroutine("ProcesaPerfilEmergente");
			}
		}
		else {
			if (ProcesandoPerfilEmergente) {
				ProcesandoPerfil = false;
				ProcesandoPerfilEmergente = false;
				StopCurrentCoroutines();
			}
		}

		if (ProcesandoPerfilEmergente) {
			return;
		}

		if (_framesDelayBetweenActions > 0) {
			_framesDelayBetweenActions--;
		}
		
		if (_framesDelayBetweenActions == 0) {
			if (_isInRange) {
				return;
			}
		}
		
		//Logica de Busquedas
		if (UsarSistemaDeBusqueda) {
			if (ReturningFromReaction) {
				ReturningFromReaction = false;
			}
			bool InRangeX = false;
			if (myBodyController.direction == -1) {
				if ((posYRandall < posYLimiteSuperior) && 
				    (posYRandall > posYLimiteInferior) && 
				    (posXRandall >= posXLimiteExterno) && 
				    (posXRandall <= posXLimiteTrasero)) {
					InRangeX = true;
				}
			}
			else {
				if ((posYRandall < posYLimiteSuperior) && 
				    (posYRandall > posYLimiteInferior) && 
				    (posXRandall >= posXLimiteTrasero) && 
				    (posXRandall <= posXLimiteExterno)) {
					InRangeX = true;
				}
			}
			if (InRangeX) {
				// The first sighting switches the search profile once to
				// SearchProfileAfterFirstContact, when one is set.
				if (RandallDetected == false) {
					RandallDetected = true;
					UpdateProperties(SearchProfileAfterFirstContact,null);
					if (SearchProfileAfterFirstContact != null) {
						PerfilPrefabBusqueda = SearchProfileAfterFirstContact;
					}
				}
				
				if (DetectarOrillaBusqueda) {
					myBodyController.useLimitFloor = true;
				}
				else {
					myBodyController.useLimitFloor = false;
				}
				
				// Unless returning to spawn, the enemy turns to face the player and
				// DireccionActualMovimiento follows the new facing.
				if (MoveToSpawnPoint==false) {
					if ((myBodyController.direction == -1 && posXRandall > miPosX) || 
					    (myBodyController.direction ==1 && posXRandall < miPosX)) {
						myBodyController.direction = -myBodyController.direction;
						if (myBodyController.direction == -1) {
							DireccionActualMovimiento = HeadingState.HeadingLeft;
						}
						else {
							DireccionActualMovimiento = HeadingState.HeadingRight;
						}
					}
				}
				
				
				// The search coroutine and, with a gun, its timer start only on entering search;
				// returning every step while the player is in the box keeps patrol and idle from
				// running.
				if (HaciendoBusqueda==false) {
					StopCurrentCoroutines();
					HaciendoBusqueda = true;
					HaciendoPatrullaje = false;
					HaciendoIdle = false;
					if (EncounterController.Instance.currentEncounterObject != null) {
						EncounterController.Instance.currentEncounterObject.RandallVisto = true;
					}
					if (MyGun != null) {
						if (PuedeDispararBusqueda) {
							StartCoroutine("timerToStartShooting");
						}
					}
					StartCoroutine("ProcesaAcercamientoBusqueda");
				}
				return;
			}
			
			HaciendoBusqueda = false;
		}
		else {
			HaciendoBusqueda = false;
		}

		// Logica de Patrullaje

		if (UsarSistemaDePatrullaje) {
			// Patrol runs when search is off or the player's X is outside the search span. Y is
			// not checked, so a player inside the X span but outside the Y limits leaves search
			// and patrol off and the enemy falls to idle.
			if (UsarSistemaDeBusqueda == false ||
			    (myBodyController.direction == 1 && (posXRandall < posXLimiteTrasero || posXRandall > posXLimiteExterno)) ||
			    (myBodyController.direction == -1 && (posXRandall > posXLimiteTrasero || posXRandall < posXLimiteExterno))) {
				if (ReturningFromReaction) {
					myBodyController.direction = (int) EncounterController.Instance.LookTowardsRandall(botController.body.transform);
					InstanciaPlataforma = null;
				}
				if (HaciendoPatrullaje==false) {
					StopCurrentCoroutines();
					HaciendoBusqueda = false;
					HaciendoPatrullaje = true;
					HaciendoIdle = false;
					InstanciaPlataforma = null;
					if (MyGun != null) {
						if (PuedeDispararPatrullaje) {
							StartCoroutine("timerToStartShooting");
						}
					}
				}
				if (DetectarOrillaPatrullaje) {
					myBodyController.useLimitFloor = true;
				}
				else {
					myBodyController.useLimitFloor = false;
				}
				// The area is recomputed only after InstanciaPlataforma was cleared (airborne,
				// entering patrol or returning from a reaction); going from one platform straight
				// to another only updates the reference.
				if (InstanciaPlataforma != myBodyController.PlatformTransform) {
					if (InstanciaPlataforma == null) {
						InstanciaPlataforma = myBodyController.PlatformTransform;
						StopCoroutine("ProcesaPatrullajeArea");
						StopCoroutine("Procesa_patrullajeFisico");
						areaDeterminada = false;
						// When the platform is too short no area is found, no patrol coroutine
						// starts and HaciendoPatrullaje goes false, so idle takes over below.
						DeterminarAreaValidaParaPatrullaje();
						if (areaDeterminada) {
							HaciendoPatrullaje = true;
							if (PatrullajePorArea) {
								StartCoroutine("ProcesaPatrullajeArea");
							}
							else if (PatrullajeFisico) {
								StartCoroutine("Procesa_patrullajeFisico");
							}
						}
						else {
							HaciendoPatrullaje = false;
						}
						if (PatrullajePorArea) {
							if (areaDeterminada) {
								HaciendoPatrullaje = true;
							}
						}
					}
					else {
						InstanciaPlataforma = myBodyController.PlatformTransform;
					}
				}
			}
			else {
				HaciendoPatrullaje = false;
			}
		}
		else {
			HaciendoPatrullaje = false;
		}

		// Fallback when neither search nor patrol claimed the step; idle starts once and runs
		// until a mode flag changes.
		if ((HaciendoBusqueda == false) && 
		    (HaciendoPatrullaje == false) && 
		    (HaciendoIdle == false)) {
			StopCurrentCoroutines();
			HaciendoIdle = true;
			ReturningFromReaction = false;
			if (MyGun != null) {
				if (PuedeDispararIdle) {
					StartCoroutine("timerToStartShooting");
				}
			}
			StartCoroutine("ProcedimientoIdle");
		}
	}

	/// <summary>
	/// Whenever the last profile ends, picks a weighted profile from AccionesPerfilEmergenteHostil
	/// and runs it in the current heading; it stops that profile and exits once FixedUpdate clears
	/// ProcesandoPerfilEmergente.
	/// </summary>
	IEnumerator ProcesaPerfilEmergente () {
		while (true) {
			if (ProcesandoPerfilEmergente == false) {
				StopCoroutine("rutinaProcesamientoPerfil");
				ProcesandoPerfil = false;
				break;
			}
			else {
				if (ProcesandoPerfil == false) {
					ProcesandoPerfil = true;
					currentActionProfile = getPerfilAccionMovimiento(AccionesPerfilEmergenteHostil);
					StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Treats the platform as localScale.x wide and centred on its position: at x 10 with scale 8
	/// it spans 6 to 14, so an enemy at 9 is 3 from the left end and 5 from the right. The heading
	/// is chosen first, then the bounds; with no platform nothing is written.
	/// </summary>
	void DeterminarAreaValidaParaPatrullaje () {
		float AreaDePatrullajeMitad = AreaDePatrullaje/2f;
		if (InstanciaPlataforma != null) {
			float AreaPlataformaActual = InstanciaPlataforma.localScale.x;

			float posicionXPlataforma = InstanciaPlataforma.position.x - InstanciaPlataforma.localScale.x/2f;
			float longitudTotalPlataforma = posicionXPlataforma+InstanciaPlataforma.localScale.x;

			float DistanciaPortaActualAlLimiteIzquierdoDePlataforma = Mathf.Abs(miPosX - posicionXPlataforma);
			float DistanciaPortaActualAlLimiteDerechoDePlataforma = Mathf.Abs(miPosX - longitudTotalPlataforma);

			// In the example, LadoMasCorto heads left (3 < 5) and LadoMasLargo heads right; equal
			// distances head right in both.
			switch (ComoCalculaDireccionEnPatrullaje) {
				case OpcionDireccionPatrullaje.LadoMasCorto :
					if (DistanciaPortaActualAlLimiteIzquierdoDePlataforma < DistanciaPortaActualAlLimiteDerechoDePlataforma) {
						DireccionActualMovimiento = HeadingState.HeadingLeft;
					}
					else {
						DireccionActualMovimiento = HeadingState.HeadingRight;
					}
					break;
				case OpcionDireccionPatrullaje.LadoMasLargo :
					if (DistanciaPortaActualAlLimiteIzquierdoDePlataforma > DistanciaPortaActualAlLimiteDerechoDePlataforma) {
						DireccionActualMovimiento = HeadingState.HeadingLeft;
					}
					else {
						DireccionActualMovimiento = HeadingState.HeadingRight;
					}
					break;
				case OpcionDireccionPatrullaje.SiempreDerecha :
					DireccionActualMovimiento = HeadingState.HeadingRight;
					break;
				case OpcionDireccionPatrullaje.SiempreIzquierda :
					DireccionActualMovimiento = HeadingState.HeadingLeft;
					break;
				case OpcionDireccionPatrullaje.DireccionOpuestaAActual :
					if (DireccionActualMovimiento == HeadingState.HeadingLeft) {
						DireccionActualMovimiento = HeadingState.HeadingRight;
					}
					else {
						DireccionActualMovimiento = HeadingState.HeadingLeft;
					}
					break;
				case OpcionDireccionPatrullaje.MantenerDireccionActual :
					break;
			}

			// Coming back from a reaction overrides the chosen heading to face the player.
			if (ReturningFromReaction) {
				DireccionActualMovimiento = EncounterController.Instance.LookTowardsRandall(botController.body.transform);
				ReturningFromReaction = false;
			}
		
			// Seleccionar area a recorrer.

			if (AreaPlataformaActual < AreaDePatrullajeMinimo) {
				limiteIzquierda = 0f;
				limiteDerecha = 0f;
				areaDeterminada = false;
			}
			else if (AreaPlataformaActual >= AreaDePatrullaje) {
				// With the 6 to 14 platform, AreaDePatrullaje 4 and AreaLibreEnEsquina 1: an enemy
				// at 9 gets 7 to 11, one at 7 gets 7 to 11 from the left margin, and one at 13
				// gets 9 to 13 from the right margin.
				if ((DistanciaPortaActualAlLimiteIzquierdoDePlataforma >= AreaDePatrullajeMitad) && (DistanciaPortaActualAlLimiteDerechoDePlataforma >= AreaDePatrullajeMitad)) {
					limiteIzquierda = miPosX - AreaDePatrullajeMitad;
					limiteDerecha = limiteIzquierda+AreaDePatrullaje;
					areaDeterminada = true;
				}
				else if (DistanciaPortaActualAlLimiteIzquierdoDePlataforma < AreaDePatrullajeMitad) {
					limiteIzquierda = posicionXPlataforma+AreaLibreEnEsquina;
					limiteDerecha = limiteIzquierda+AreaDePatrullaje;
					if (limiteDerecha > (longitudTotalPlataforma-AreaLibreEnEsquina)) {
						limiteDerecha = (longitudTotalPlataforma-AreaLibreEnEsquina);
					}
					areaDeterminada = true;
				}
				else {
					limiteDerecha = longitudTotalPlataforma-AreaLibreEnEsquina;
					limiteIzquierda = limiteDerecha-AreaDePatrullaje;
					if (limiteIzquierda < posicionXPlataforma+AreaLibreEnEsquina) {
						limiteIzquierda = posicionXPlataforma+AreaLibreEnEsquina;
					}
					areaDeterminada = true;
				}

			}
			else {
				// Platform shorter than the area but not below the minimum: with
				// DistribuirVersionOriginal the area is centred on the enemy even past the
				// platform ends; without it, edge detection makes the area the platform's full
				// span.
				if (DistribuirVersionOriginal) {
					limiteIzquierda = miPosX - AreaDePatrullajeMitad;
					limiteDerecha = limiteIzquierda + AreaDePatrullaje;
				}
				else {
					if (DetectarOrillaPatrullaje) {
						limiteIzquierda = posicionXPlataforma;
						limiteDerecha = longitudTotalPlataforma;
					}
					else {
						limiteIzquierda = miPosX - AreaDePatrullajeMitad;
						limiteDerecha = limiteIzquierda + AreaDePatrullaje;
					}
				}
				areaDeterminada = true;
			}
		}
	}

	/// <summary>
	/// Takes the next delay and wraps the cursor: with {2, 3, 4} and cursor 1 the waits are 3, then
	/// 4, then 2. Raises StartShootingGun when the wait is over, and ends without raising it
	/// whenever CanBeControlled is true and EnemyUnderMindControl is false.
	/// </summary>
	IEnumerator timerToStartShooting () {
		currentTimeToFire = 0;
		SecondsBetweenBurst = SecondsBetweenBurstList[StartBurstList];
		StartBurstList++;

		if (StartBurstList == SecondsBetweenBurstList.Length) {
			StartBurstList = 0;
		}
		while (true) {
			if (botController.CanBeControlled && !botController.EnemyUnderMindControl) {
				yield break;
			}
			if (currentTimeToFire >= SecondsBetweenBurst) {
				break;
			}
			yield return new WaitForFixedUpdate();
			currentTimeToFire += Time.fixedDeltaTime;
		}
		StartShootingGun = true;
	}

	/// <summary>
	/// Two firing paths. Under mind control, and not player-driven, the enemy aims at
	/// MyGun.GetEnemy, presses jab, tracks the target until the active phase, fires with Shoot(1)
	/// and waits for the gun to go idle. Otherwise it stops, waits for zero horizontal speed,
	/// presses jab, faces the player until active and fires with Shoot(-1). Both then hold still
	/// for SecondsIdleAfterBurst, clear the shot flags and restart the timer.
	/// </summary>
	IEnumerator StopAndShootWeapon () {
		bool cambioDeDireccion = false;
		int ticks = 0;
		if (botController.EnemyUnderMindControl && !myBodyController.PLAYERCONTROLLED) {
			GameObject selectedEnemy = MyGun.GetEnemy();
			// No target: the shot flags clear and the timer restarts, so the next attempt comes
			// after another delay.
			if (selectedEnemy == null) {
				StartShootingGun = false;
				ShootingGun = false;
				StartCoroutine("timerToStartShooting");
				yield break;
			}
			float dir = -1;
			if (botController.body.transform.position.x < selectedEnemy.transform.position.x) {
				dir = 1;
			}
			myBodyController.direction = dir;
			// Direction and the sprite's X scale are set together so logic and visuals face the
			// same way.
			myBodyController._randall.transform.localScale = new Vector3(dir,1,1);
			botController.sendToInput (InputAction.JabButton, 0);
			while (true) {
				if (myBodyController.FASE == "active") {
					break;
				}
				dir = -1;
				if (botController.body.transform.position.x < selectedEnemy.transform.position.x) {
					dir = 1;
				}
				myBodyController.direction = dir;
				myBodyController._randall.transform.localScale = new Vector3(dir,1,1);
				yield return new WaitForFixedUpdate();
			}
			
			MyGun.Shoot(1);
			
			while (true) {
				if (botController.CanBeControlled && !botController.EnemyUnderMindControl) {
					yield break;
				}
				if (!MyGun.GunActive) {
					break;
				}
				yield return new WaitForFixedUpdate();
			}
		}
		else {
			botController.sendToInput(InputAction.BothAxisStop,0);
			while (true) {
				// Exactly zero is required, so the jab waits until the body has fully stopped.
				if (myBodyController.velocity.x == 0) {
					break;
				}	
				yield return new WaitForFixedUpdate();
			}
			
			botController.sendToInput (InputAction.JabButton, 0);
			
			while (true) {
				if (myBodyController.FASE == "active") {
					break;
				}
				float dir = (int) EncounterController.Instance.LookTowardsRandall(botController.body.transform);
				myBodyController.direction = dir;
				myBodyController._randall.transform.localScale = new Vector3(dir,1,1);
				yield return new WaitForFixedUpdate();
			}
			MyGun.Shoot(-1);
			
			// While the gun fires, a facing mismatch sends one move toward the player and a stop
			// once ticks passes 2; ticks counts after each yield, so the move is held for three
			// physics steps.
			while (true) {
				botController.sendToInput(InputAction.VerticalAxisStop, 0);
				if ((myBodyController.direction != DireccionRelativaDeRandall) && (cambioDeDireccion == false)) {
					cambioDeDireccion = true;
					if (DireccionRelativaDeRandall == -1) {
						botController.sendToInput(InputAction.AxisMovementLeft,0);
					}
					else {
						botController.sendToInput(InputAction.AxisMovementRight,0);
					}
				}
				
				if (cambioDeDireccion && ticks > 2) {
					botController.sendToInput(InputAction.AxisMovementStop,0);
					cambioDeDireccion = false;
					ticks = 0;
				}
				
				if (!MyGun.GunActive) {
					botController.sendToInput(InputAction.AxisMovementStop, 0);
					break;
				}
				yield return new WaitForFixedUpdate();
				if (cambioDeDireccion) {
					ticks++;
				}
			}
		}
		botController.sendToInput(InputAction.BothAxisStop, 0);
		// Counts the pause in physics-step seconds before releasing the shot flags.
		float sec = 0;
		while (true) {
			if (sec >= SecondsIdleAfterBurst) {
				break;
			}
			yield return new WaitForFixedUpdate();
			sec += Time.fixedDeltaTime;
		}
		StartShootingGun = false;
		ShootingGun = false;

		StartCoroutine("timerToStartShooting");
	}

	/// <summary>
	/// Stops the mode, profile, attack and shooting coroutines by name. A string StopCoroutine
	/// reaches only coroutines started with the same string, so each one listed has to be started
	/// by name. shieldControl, CambiarDireccion, procesaEscapePared, ShootUnderControl and
	/// suspendDashAttack are not listed and keep running.
	/// </summary>
	void StopCurrentCoroutines () {
		StopCoroutine("ProcesaPatrullajeArea");
		StopCoroutine("Procesa_patrullajeFisico");
		StopCoroutine("ProcedimientoIdle");
		StopCoroutine("rutinaProcesamientoPerfil");
		StopCoroutine("ProcesaAcercamientoBusqueda");

		StopCoroutine("distribuyeAccionesAtaque");
		StopCoroutine("processAttack");
		StopCoroutine("ProcesaPerfilEmergente");
		StopCoroutine("timerToStartShooting");
		StopCoroutine("StopAndShootWeapon");
	}

 
	/// <summary>
	/// True when the player is at or past the inner search limit on the facing side: at or above it
	/// facing left, at or below it facing right.
	/// </summary>
	bool EnLimiteInternoBusqueda () {
		if ((myBodyController.direction == -1 && posXRandall >= posXLimiteInterno) ||
		    (myBodyController.direction == 1 && posXRandall <= posXLimiteInterno)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Callers pass the OrillaDetectada and ParedDetectada fields. Walls are checked in the current
	/// heading regardless of settings, edges only while useLimitFloor is on; a HeadingZero heading
	/// leaves both false.
	/// </summary>
	void validaOrillasYPared (ref bool OrillaDetectada, ref bool ParedDetectada) {
		OrillaDetectada = false;
		ParedDetectada = false;
		
		//Primero veamos si detecta pared.
		if (DireccionActualMovimiento == HeadingState.HeadingLeft) {
			if (myBodyController.collisionWallLeft) {
				ParedDetectada = true;
			}
		}
		else if (DireccionActualMovimiento == HeadingState.HeadingRight) {
			if (myBodyController.collisionWallRight) {
				ParedDetectada = true;
			}
		}
		
		
		
		//Revisar si detecta orilla.
		if (myBodyController.useLimitFloor) {
			if (DireccionActualMovimiento == HeadingState.HeadingLeft) {
				if (myBodyController.endLimitLeft) {
					OrillaDetectada = true;
				}
			}
			else if (DireccionActualMovimiento == HeadingState.HeadingRight) {
				if (myBodyController.endLimitRight) {
					OrillaDetectada = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Search loop. When search ends it stops its profile and, with a gun, halts movement and the
	/// timer, unless the emergency profile took over. While no shot is pending or firing, it runs
	/// the inner-limit profile past the inner limit, the edge profile at an edge, or else an
	/// approach profile.
	/// </summary>
	IEnumerator ProcesaAcercamientoBusqueda () {
		ProcesandoPerfil = false;
		bool EnAreaInterna = false;
		while (true) {
			if (HaciendoBusqueda == false) {
				if (ProcesandoPerfilEmergente == false) {
					StopCoroutine("rutinaProcesamientoPerfil");
					if (MyGun != null) {
						botController.sendToInput (InputAction.BothAxisStop, 0);
						StopCoroutine("timerToStartShooting");
					}
				}
				break;
			}
			else { 
				if ((ShootingGun == false) && (StartShootingGun == false)) {
					//No esta disparando.
					validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);
					// Near the player: stop and run the inner-limit profile with no forced
					// heading. The timer starts here only when idle shooting is allowed and search
					// shooting is not, because the search timer already covers the other case; it
					// is stopped again on leaving.
					if (EnLimiteInternoBusqueda ()) {
						EnAreaInterna = true;
						StopCoroutine("rutinaProcesamientoPerfil");
						ProcesandoPerfil = false;
						botController.sendToInput(InputAction.AxisMovementStop, 0);
						currentActionProfile = getPerfilAccionMovimiento(AccionesLimiteBusquedaInterna);

						ProcesandoPerfil = true;
						if (MyGun != null) {
							if (PuedeDispararIdle) {
								if (PuedeDispararBusqueda == false) {
									StartCoroutine("timerToStartShooting");
								}
							}
						}
						StartCoroutine("rutinaProcesamientoPerfil",HeadingState.HeadingZero);
						// Held here until the player leaves the inner area or the profile ends;
						// the outer loop then picks again.
						while (true) {
							if (!EnLimiteInternoBusqueda ()) {
								break;
							}
							if (!ProcesandoPerfil) {
								break;
							}
							yield return new WaitForFixedUpdate();
						}
						if (MyGun != null) {
							if (!PuedeDispararBusqueda) {
								StopCoroutine("timerToStartShooting");
							}
						}
					}
					else {
						if (EnAreaInterna) {
							EnAreaInterna = false;
							StopCoroutine("rutinaProcesamientoPerfil");
							ProcesandoPerfil = false;
						}
						// At an edge the edge profile runs toward the current heading, and the
						// heading flips once it ends. The wall flag is computed too, but search
						// acts only on the edge.
						if (OrillaDetectada) {
							if (ProcesandoPerfil) {
								StopCoroutine("rutinaProcesamientoPerfil");
								ProcesandoPerfil = false;
							}
                            botController.sendToInput(InputAction.AxisMovementStop, 0);
							currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaBusqueda);
							ProcesandoPerfil = true;
							StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
							while (true) {
								if (!ProcesandoPerfil) {
									if (DireccionActualMovimiento == HeadingState.HeadingLeft) {
										DireccionActualMovimiento = HeadingState.HeadingRight;
									}
									else {
										DireccionActualMovimiento = HeadingState.HeadingLeft;
									}
									break;
								}
								yield return new WaitForFixedUpdate();
							}
						}
						else {
							// Approach profiles run with no forced heading, and a new one is
							// picked each time the last ends.
							if (!ProcesandoPerfil) {
								currentActionProfile = getPerfilAccionMovimiento(AccionesParaBusqueda);
								ProcesandoPerfil = true;
								StartCoroutine("rutinaProcesamientoPerfil",HeadingState.HeadingZero);
							}
						}
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Physical patrol: move in the current heading until an edge or a wall. An edge runs the edge
	/// profile and then flips the heading; a wall turns the enemy through CambiarDireccion and
	/// waits for it. A movement profile then restarts in the new heading.
	/// </summary>
	IEnumerator Procesa_patrullajeFisico () {
		ProcesandoPerfil = false;
		while (true) {
			if (HaciendoPatrullaje == false) {
				StopCoroutine("rutinaProcesamientoPerfil");
				break;
			}
			else {
				validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);
                if (OrillaDetectada || ParedDetectada) {
					StopCoroutine("rutinaProcesamientoPerfil");
					ProcesandoPerfil = false;
					botController.sendToInput (InputAction.AxisMovementStop, 0);
					if (ParedDetectada == false) {
						currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaPatrullaje);
						ProcesandoPerfil = true;
						StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
						while (true) {
							if (!ProcesandoPerfil) {
								if (DireccionActualMovimiento == HeadingState.HeadingLeft) {
									DireccionActualMovimiento = HeadingState.HeadingRight;
								}
								else {
									DireccionActualMovimiento = HeadingState.HeadingLeft;
								}
								break;
							}
							yield return new WaitForFixedUpdate();
						}
					}
					else { // Detecto una pared, donde tiene que girar.
						if (DireccionActualMovimiento == HeadingState.HeadingLeft) {
							DireccionActualMovimiento = HeadingState.HeadingRight;
							StartCoroutine("CambiarDireccion",HeadingState.HeadingRight);
						}
						else {
							DireccionActualMovimiento = HeadingState.HeadingLeft;
							StartCoroutine("CambiarDireccion",HeadingState.HeadingLeft);
						}
						while (true) {
							if (!procesandoCambioDireccion) {
								break;
							}
							yield return new WaitForFixedUpdate();
						}
					}
				}
				if (!ProcesandoPerfil) {
					OrillaDetectada = false;
					ParedDetectada = false;
					currentActionProfile = getPerfilAccionMovimiento(AccionesMovimientoPatrullaje);
					ProcesandoPerfil = true;
					StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Area patrol: like physical patrol, with the computed bounds as an extra stop. Reaching a
	/// bound counts as an edge, so the edge profile runs and then the enemy turns; LimiteAlcanzado
	/// stays true until a new movement profile starts.
	/// </summary>
	IEnumerator ProcesaPatrullajeArea () {
		ProcesandoPerfil = false;
		bool LimiteAlcanzado = false;
		while (true) {
			if (HaciendoPatrullaje == false) {
				StopCoroutine("rutinaProcesamientoPerfil");
				break;
			}
			else {
				// Refreshed here because the bound test needs the current position each step.
				miPosX = botController.body.transform.position.x;
                
				validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);
				if ((DireccionActualMovimiento == HeadingState.HeadingLeft && miPosX <= limiteIzquierda) || 
				    (DireccionActualMovimiento == HeadingState.HeadingRight && miPosX >= limiteDerecha)) {
					LimiteAlcanzado = true;
				}

				if (LimiteAlcanzado || OrillaDetectada || ParedDetectada) {
					// A running dash is let finish, by waiting for the body to leave the Dash
					// state, before the stop and turn.
					if (currentAccionMovimiento.ActionType == InputAction.DashButton) {
						while (true) {
							if (myBodyController.stateRandall != randallCharacterController.State.Dash) {
								break;
							}
							yield return new WaitForFixedUpdate();
						}
					}

					StopCoroutine("rutinaProcesamientoPerfil");
					ProcesandoPerfil = false;
					botController.sendToInput (InputAction.AxisMovementStop, 0);
						if (ParedDetectada == false) {
							currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaPatrullaje);
							ProcesandoPerfil = true;
							StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
							while (true) {
								if (!ProcesandoPerfil) {
									if (DireccionActualMovimiento == HeadingState.HeadingLeft) {
										DireccionActualMovimiento = HeadingState.HeadingRight;
										StartCoroutine("CambiarDireccion",HeadingState.HeadingRight);
									}
									else {
										DireccionActualMovimiento = HeadingState.HeadingLeft;
										StartCoroutine("CambiarDireccion",HeadingState.HeadingLeft);
									}
									while (true) {
										if (!procesandoCambioDireccion) {
											break;
										}
										yield return new WaitForFixedUpdate();
									}
									break;
								}
								yield return new WaitForFixedUpdate();
							}
						}
						else { // Detecto una pared, donde tiene que girar.
							if (DireccionActualMovimiento == HeadingState.HeadingLeft) {
								DireccionActualMovimiento = HeadingState.HeadingRight;
								StartCoroutine("CambiarDireccion",HeadingState.HeadingRight);
							}
							else {
								DireccionActualMovimiento = HeadingState.HeadingLeft;
								StartCoroutine("CambiarDireccion",HeadingState.HeadingLeft);
							}
							while (true) {
								if (!procesandoCambioDireccion) {
									break;
								}
								yield return new WaitForFixedUpdate();
							}
						}
				}
				if (ProcesandoPerfil == false) {
					OrillaDetectada = false;
					LimiteAlcanzado = false;
					currentActionProfile = getPerfilAccionMovimiento(AccionesMovimientoPatrullaje);
					ProcesandoPerfil = true;
					StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
				}
			}
			yield return new WaitForFixedUpdate();
		}
		yield return null;
	}

	/// <summary>
	/// Turns by holding a move input in the new heading for AccelerationToFrames + 1 steps, then
	/// sending a stop; a value of 4 holds it for 5 physics steps. The heading field is set and
	/// procesandoCambioDireccion cleared only after the stop.
	/// </summary>
	IEnumerator CambiarDireccion (HeadingState direccion) {
		procesandoCambioDireccion = true;
		if (direccion == HeadingState.HeadingLeft) {
			botController.sendToInput(InputAction.AxisMovementLeft,0);
		}
		else {
			botController.sendToInput(InputAction.AxisMovementRight,0);
		}
		int ciclos = 0;
		int totalCiclos = botController.AccelerationToFrames (InputAction.AxisMovement)+1;
		while (true) {

			// totalCiclos is already an int, so this matches on the same step as the break below
			// and the stop goes out on that step.
			if (ciclos == Mathf.Ceil(totalCiclos)) {
				botController.sendToInput(InputAction.AxisMovementStop, 0);
			}
			if (ciclos == totalCiclos) {
				break;
			}
			ciclos++;
			yield return new WaitForFixedUpdate();
		}
		DireccionActualMovimiento = direccion;
		procesandoCambioDireccion = false;
	}


	/// <summary>
	/// Idle loop: keeps the facing as configured and keeps an idle profile running with no forced
	/// heading, picking a new one whenever the last ends.
	/// </summary>
	IEnumerator ProcedimientoIdle () {
		float tiempoParaCambiarDireccion = 0.0f;
		int currentHeadingItem = -1;
		currentActionProfile = null;
		ProcesandoPerfil = false;
		while (true) {
			if (HaciendoIdle == false) {
				StopCoroutine("rutinaProcesamientoPerfil");
				break;
			}
			// A turn starts when the facing differs from the player's side and no turn is already
			// running.
			if (SiempreViendoHaciaRandall == true) {
				if (myBodyController.direction != DireccionRelativaDeRandall && procesandoCambioDireccion == false) {
					if (DireccionRelativaDeRandall == -1) {
						StartCoroutine("CambiarDireccion",HeadingState.HeadingLeft);
					}
					else {
						StartCoroutine("CambiarDireccion",HeadingState.HeadingRight);
					}	
				}
			}
			else {
				// Each entry's seconds count down by the physics step, then the next entry
				// applies, wrapping to the first: with {left 2 s, right 1 s} the enemy faces left
				// 2 s, right 1 s, and repeats. The heading is cast to int to compare with
				// direction.
				if (tiempoParaCambiarDireccion <= 0.0f) {
					currentHeadingItem++;
					if (currentHeadingItem == PerfilDirecciones.Count) {
						currentHeadingItem = 0;
					}
					tiempoParaCambiarDireccion = PerfilDirecciones[currentHeadingItem].Segundos;
					if (myBodyController.direction != (int) PerfilDirecciones[currentHeadingItem].Direccion && procesandoCambioDireccion == false) {
						StartCoroutine("CambiarDireccion",PerfilDirecciones[currentHeadingItem].Direccion);
					}
				}
				tiempoParaCambiarDireccion -= Time.fixedDeltaTime;
			}
			if (ProcesandoPerfil == false) {
				currentActionProfile = getPerfilAccionMovimiento(AccionesIdle);
				ProcesandoPerfil = true;
				StartCoroutine("rutinaProcesamientoPerfil",HeadingState.HeadingZero);
			}	
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Runs each step of currentActionProfile in order: sends the input with its duration, waits
	/// that long in physics steps, then optionally until grounded. Clearing ProcesandoPerfil at the
	/// end, or at once for a null profile or step list, tells the mode coroutines the profile is
	/// done.
	/// </summary>
	IEnumerator rutinaProcesamientoPerfil (HeadingState DireccionObligada = HeadingState.HeadingZero) {
		float secondsTotal = 0.0f;	
		if (currentActionProfile == null) {
			ProcesandoPerfil = false;
			yield break;
		}
		if (currentActionProfile.AccionesEnPerfil == null) {
			ProcesandoPerfil = false;
			yield break;
		}
		for (int i=0; i < currentActionProfile.AccionesEnPerfil.Count; i++) {
			currentAccionMovimiento = currentActionProfile.AccionesEnPerfil[i];

			InputAction accion = currentAccionMovimiento.ActionType;
			int _wonkieID = currentAccionMovimiento.WonkieID;
			ActionHeading direcc = currentAccionMovimiento.DireccionParaAccion;
			
			// A forced heading turns generic move and walk steps into their left or right variants
			// and sets the direction argument of back-walk and back-dash; HeadingZero sends steps
			// unchanged.
			if (DireccionObligada != HeadingState.HeadingZero) {
				switch (accion) {
				case InputAction.AxisMovement:
					accion = InputAction.AxisMovementRight;
					if (DireccionObligada == HeadingState.HeadingLeft) {
						accion = InputAction.AxisMovementLeft;
					}
					break;
				case InputAction.Walk:
					accion = InputAction.WalkRight;
					if (DireccionObligada == HeadingState.HeadingLeft) {
						accion = InputAction.WalkLeft;
					}
					break;
				case InputAction.BackWalk:
				case InputAction.BackDash:
					direcc = ActionHeading.Derecha;
					if (DireccionObligada == HeadingState.HeadingLeft) {
						direcc = ActionHeading.Izquierda;
					}
					break;
				}
			}
			
			// A Wonkie step first stops both axes and waits the previous action's deceleration
			// frames plus one.
			if (accion == InputAction.Wonkie) {
				int framesTotal = 0;
				int framesToWait = botController.AccelerationToFrames(PreviousAction)+1;
				botController.sendToInput(InputAction.BothAxisStop, 0);
				while (true) {
					if (framesTotal >= framesToWait ) {
						break;
					}
					yield return new WaitForFixedUpdate();
					framesTotal++;
				}
			}
			
			botController.sendToInput(accion, currentAccionMovimiento.SecondsForAction, false, direcc, _wonkieID);
			secondsTotal = 0.0f;
			while (true) {
				if (secondsTotal >= currentAccionMovimiento.SecondsForAction) {
					break;
				}
				yield return new WaitForFixedUpdate();
				secondsTotal+= Time.fixedDeltaTime;
			}
			if (currentAccionMovimiento.StopsOnGrounded) {
				while (true) {
					if (myBodyController.isGrounded) {
						break;
					}
					yield return new WaitForFixedUpdate();
				}
			}
			// Kept for the next Wonkie wait, here and in the attack distributor.
			PreviousAction = accion;
		}
		ProcesandoPerfil = false;
	}

	/// <summary>
	/// Weighted pick: sums PorcentajeSeleccion, draws an int from 0 up to but not including the
	/// sum, and returns the first entry whose running sum reaches the draw. With {30, 70}, draws 0
	/// to 30 pick the first and 31 to 99 the second. An empty list returns null; all-zero weights
	/// draw 0 and return the first entry.
	/// </summary>
	PerfilAccionMovimiento getPerfilAccionMovimiento (List<PerfilAccionMovimiento> lista) {
		PerfilAccionMovimiento myPerfil = null;
		int probTemporal = 0;
		
		for (int i=0; i < lista.Count; i++) {
			probTemporal+= lista [i].PorcentajeSeleccion;
		}
		
		int probEvaluador = UnityEngine.Random.Range(0,probTemporal);
		probTemporal = 0;
		for (int i=0; i < lista.Count; i++) {
			probTemporal+= lista [i].PorcentajeSeleccion;
			if (probEvaluador <= probTemporal) {
				myPerfil = lista[i];
				break;
			}
		}
		return myPerfil;
	}

   
	/// <summary>
	/// Copy of the attack step the distributor is running, null between attacks; FixedUpdate reads
	/// its type to decide whether a closer range may replace the attack.
	/// </summary>
	AccionMovimiento accion;

	// Distribuidor y procesador de acciones de ataque

	IEnumerator distribuyeAccionesAtaque () {
		if (dashAttackSuspended) {
			FinalizadorDistribuidor ();
			yield break;
		}

		for (int i = 0; i < botController.ProximitySensorCollection.Count; i++) {
			BotSensorProximity mysensor = botController.ProximitySensorCollection[i];
			if (mysensor.gameObject.activeSelf) {
				if (mysensor.DesactivarAlIniciarComportamiento || mysensor.SensorID == accionesDeAtaque.SensorID) {
					if (!mysensor.DesactivarNunca) {
						mysensor.gameObject.SetActive(false);
						_activeProximity[mysensor.SensorID] = false;
						listaPerfiles[mysensor.SensorID] = null;
					}
				}
			}
		}

		// A buffered closer-range profile replaces this one before any step runs, and the
		// distributor restarts on it.
		if (InterrumpirAccion) {
			accionesDeAtaque = bufferAccionesDeAtaque;
			bufferAccionesDeAtaque = null;
			InterrumpirAccion = false;
			StartCoroutine("distribuyeAccionesAtaque");
			yield break;
		}

		distributorFree = true;
		int totalAcciones = accionesDeAtaque.AccionesEnPerfil.Count;
		for (int i =0; i< totalAcciones; i++) {
			// Each step is copied into a new object, so the spawn-return rewrites below change
			// only this run and not the profile's list.
			accion = new AccionMovimiento();
			accion.ActionType = accionesDeAtaque.AccionesEnPerfil[i].ActionType;
			accion.DireccionParaAccion = accionesDeAtaque.AccionesEnPerfil[i].DireccionParaAccion;
			accion.SecondsForAction = accionesDeAtaque.AccionesEnPerfil[i].SecondsForAction;
			accion.StopsOnGrounded =  accionesDeAtaque.AccionesEnPerfil[i].StopsOnGrounded;
			accion.WonkieID = accionesDeAtaque.AccionesEnPerfil[i].WonkieID;
			// Default heading is toward ObjetoAtacado; DireccionParaAccion can override it, and
			// values not in the switch, such as HaciaRandall, keep the default.
			HeadingState direccionMovimiento = HeadingState.HeadingLeft;
			if (botController.body.transform.position.x < accionesDeAtaque.ObjetoAtacado.transform.position.x) {
				direccionMovimiento = HeadingState.HeadingRight;
			}
			switch (accion.DireccionParaAccion) {
			case ActionHeading.Derecha:
				direccionMovimiento = HeadingState.HeadingRight;
				break;
			case ActionHeading.Izquierda:
				direccionMovimiento = HeadingState.HeadingLeft;
				break;
			case ActionHeading.DireccionActual:
				direccionMovimiento = HeadingState.HeadingLeft;
				if (myBodyController.direction == 1) {
					direccionMovimiento = HeadingState.HeadingRight;
				}
				break;
			case ActionHeading.DireccionOpuesta:
				direccionMovimiento = HeadingState.HeadingRight;
				if (myBodyController.direction == 1) {
					direccionMovimiento = HeadingState.HeadingLeft;
				}
				break;
			case ActionHeading.OpuestoARandall:
				if (direccionMovimiento == HeadingState.HeadingLeft) {
					direccionMovimiento = HeadingState.HeadingRight;
				}
				else {
					direccionMovimiento = HeadingState.HeadingLeft;
				}
				break;
			}
			myBodyController.direction = (int) direccionMovimiento;

			// One physics step passes so the new facing applies before the input is sent.
			yield return new WaitForFixedUpdate();

			switch (accion.ActionType) {
			case InputAction.FierceButton:
			case InputAction.JabButton:
			case InputAction.JabForward:
			case InputAction.JabBackwards:
			case InputAction.JabUp:
			case InputAction.JabDown:
			case InputAction.FierceForward:
			case InputAction.FierceBackwards:
			case InputAction.FierceUp:
			case InputAction.FierceDown:
				distributorFree = false;
				StartCoroutine("processAttack", accion);
				// Waits for processAttack to set distributorFree. If the dash attack asked to
				// cancel the profile, the remaining steps are dropped and end-of-behaviour and
				// never-disable sensors come back on.
				while (true) {
					if (distributorFree) {
						if (_cancelaPerfilAtaque) {
							_isAttacking = false;
							accionesDeAtaque = null;
							secondsToStartAttack = 0;
							if (ActivateInterruptor) {
								ActivateInterruptor = false;
							}
							for (int j = 0; j < botController.ProximitySensorCollection.Count; j++) {
								BotSensorProximity mysensor = botController.ProximitySensorCollection[j];
								if (mysensor.ActivarAlFinalizarComportamiento || mysensor.DesactivarNunca) {
									mysensor.gameObject.SetActive(true);
								}
							}
							accion = null;
							yield break;
						}
						break;
					}
					yield return new WaitForFixedUpdate();
				}
				continue;
			}
			
			
			// Same stop-and-wait as in rutinaProcesamientoPerfil, but without the extra frame.
			if (accion.ActionType == InputAction.Wonkie) {
				int framesTotal = 0;
				int framesToWait = botController.AccelerationToFrames(PreviousAction);
				botController.sendToInput(InputAction.BothAxisStop, 0);
				while (true) {
					if (framesTotal >= framesToWait ) {
						break;
					}
					yield return new WaitForFixedUpdate();
					framesTotal++;
				}
			}
			

			// Returning to spawn replaces a grounded step with a walk toward
			// OriginalSpawnPosition: AxisMovement when the spawn lies ahead, BackWalk when behind,
			// with 99 s so the position and limit checks below end it.
			if (MoveToSpawnPoint) {
				if (myBodyController.isGrounded) {
					if (myBodyController.direction == -1) {
						if (myBodyController.transform.position.x > botController.OriginalSpawnPosition.x) {
							accion.ActionType = InputAction.AxisMovement;
						}
						else {
							accion.ActionType = InputAction.BackWalk;
						}
					}
					else {
						if (myBodyController.transform.position.x < botController.OriginalSpawnPosition.x) {
							accion.ActionType = InputAction.AxisMovement;
						}
						else {
							accion.ActionType = InputAction.BackWalk;
						}
					}
					
					accion.SecondsForAction = 99f;
				}
			}
			botController.sendToInput(accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, accion.WonkieID);
			PreviousAction = accion.ActionType;
			float secondsTotal = 0;
			while (true) {
				// A pending interrupt ends the step early, except for steps that wait for landing
				// and for dashes.
				if (InterrumpirAccion && !accion.StopsOnGrounded && accion.ActionType != InputAction.DashButton) {
					break;
				}
				// Spawn return stops once the enemy reaches or passes the spawn X on its side of
				// travel, or when a wall or floor limit blocks that side.
				if (MoveToSpawnPoint) {
					if (accion.ActionType == InputAction.BackWalk && myBodyController.direction == -1  ||
					    accion.ActionType == InputAction.AxisMovement && myBodyController.direction == 1) {
						if (myBodyController.transform.position.x >= botController.OriginalSpawnPosition.x) {
							break;
						}
						else {
							if (!myBodyController.canMoveLimitRight || myBodyController.collisionWallRight) {
								break;
							}
						}
						
					}
					else if (accion.ActionType == InputAction.BackWalk && myBodyController.direction == 1  ||
					         accion.ActionType == InputAction.AxisMovement && myBodyController.direction == -1) {
						if (myBodyController.transform.position.x <= botController.OriginalSpawnPosition.x) {
							break;
						}
						else {
							if (!myBodyController.canMoveLimitLeft || myBodyController.collisionWallLeft) {
								break;
							}
						}
					}
				}
				if (secondsTotal >= accion.SecondsForAction) {
					break;
				}
				// For steps aimed at or away from the player, the input is re-sent whenever the
				// facing stops matching the player's side.
				if (!accion.StopsOnGrounded && accion.ActionType != InputAction.DashButton && !MoveToSpawnPoint) {
					if (accion.DireccionParaAccion == ActionHeading.HaciaRandall) {
						if ((int) botController.RandallRelativePosition != myBodyController.direction) {
							botController.sendToInput(accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, 0);
						}
					}
					else if (accion.DireccionParaAccion == ActionHeading.OpuestoARandall) {
						
						if ((int) botController.RandallRelativePosition == myBodyController.direction) {
							botController.sendToInput(accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, 0);
						}
					}
					
				}
				secondsTotal += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
			if (accion.StopsOnGrounded) {
				if (!myBodyController.isGrounded) {
					while (true) {
						if (myBodyController.isGrounded) {
							break;
						}
						yield return new WaitForFixedUpdate();
					}
				}
			}
		}
		FinalizadorDistribuidor ();
		yield return null;
	}
		
	/// <summary>
	/// Ends an attack: clears the profile, buffer and timer, re-enables end-of-behaviour and
	/// never-disable sensors, and clears _isAttacking last so FixedUpdate may choose again.
	/// </summary>
	void FinalizadorDistribuidor () {
		accionesDeAtaque = null;
		secondsToStartAttack = 0;
		accion = null;
		InterrumpirAccion = false;
		bufferAccionesDeAtaque = null;
		if (ActivateInterruptor) {
			ActivateInterruptor = false;
		}
		for (int i = 0; i < botController.ProximitySensorCollection.Count; i++) {
			BotSensorProximity mysensor = botController.ProximitySensorCollection[i];
			if (mysensor.ActivarAlFinalizarComportamiento || mysensor.DesactivarNunca) {
				mysensor.gameObject.SetActive(true);
			}
		}	
		
		_isAttacking = false;
	}

	/// <summary>
	/// Clears the attack and frees the handshake without stopping any coroutine.
	/// </summary>
	public void CancelaAccionesAtaque () {
		accionesDeAtaque = null;
		distributorFree = true;
		_isAttacking = false;
	}


	bool dashAttackSuspended;

	public float SegundosAtaqueDashSuspendido = 3;
	/// <summary>
	/// While dashAttackSuspended is set, a new distributor run finishes at once; it clears after
	/// SegundosAtaqueDashSuspendido seconds counted in physics steps.
	/// </summary>
	IEnumerator suspendDashAttack () {
		dashAttackSuspended = true;
		float seconds = 0;
		while (seconds < SegundosAtaqueDashSuspendido) {
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		dashAttackSuspended = false;
	}

	/// <summary>
	/// Presses an attack as a player would: direction set for one frame, one physics step, then the
	/// button down. Backwards means away from the facing read at start. It then waits for the hit
	/// to go active and end, handles the shield dash, and finally sets distributorFree.
	/// </summary>
	IEnumerator processAttack (AccionMovimiento accion) {
		InputControlObject inputObj = myIObj;
		float myDirection = myBodyController.direction;

		bool testForEndOfHit = false;
		switch (accion.ActionType) {
		case InputAction.FierceBackwards:
			if (myDirection == -1) {
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
			}
			else {
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
			}
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.FierceForward:
			if (myDirection == 1) {
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
			}
			else {
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
			}
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.FierceUp:
			inputObj.SetVerticalAxis1Frame(UpDownState.UP);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.FierceDown:
			inputObj.SetVerticalAxis1Frame(UpDownState.DOWN);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.SpecialButtonUp:	
			inputObj.SetVerticalAxis1Frame(UpDownState.UP);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown(InputAction.SpecialButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.JabBackwards:
			if (myDirection == -1) {
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
				yield return new WaitForFixedUpdate();
				inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingRight, UpDownState.ZERO); 
			}
			else {
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
				yield return new WaitForFixedUpdate();
				inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingLeft, UpDownState.ZERO); 
			}
			break;
		case InputAction.JabForward:
			if (myDirection == 1) {
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
				yield return new WaitForFixedUpdate();
				inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingRight, UpDownState.ZERO); 
			}
			else {
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
				yield return new WaitForFixedUpdate();
				inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingLeft, UpDownState.ZERO); 
			}
			break;
		case InputAction.JabUp:
			inputObj.SetVerticalAxis1Frame(UpDownState.UP);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.UP);
			break;
		case InputAction.JabDown:
			inputObj.SetVerticalAxis1Frame(UpDownState.DOWN);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.DOWN);
			break;
		default:
			// Values of 100 or more press their own button with neutral axes; lower values not
			// listed above end the coroutine here.
			if (accion.ActionType < (InputAction) 100) {
				yield break;
			}
			inputObj.SetVerticalAxis1Frame(UpDownState.ZERO);
			inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingZero);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown(accion.ActionType, 1, HeadingState.HeadingZero, UpDownState.ZERO); 
			break;
		}
	
		PeleaReacciones.ClassGolpe infoGolpePeleaReacciones = null;
		PeleaReacciones.reactionObject selectedReactionObjet = null;
		bool HaciendoAtaqueDash = false;
		RandallCaughtOnDashAttack = false;
		RandallHasEscapedDashAttack = false;

		bool EnemyCrashWall = false;

		_cancelaPerfilAtaque = false;
		bool cancelaPerfil = false;
		bool interrumpeAtaqueDashWall = false;
		bool interrumpeAtaqueDashOrilla = false;
		bool randallKilledBySceneDamage = false;

		if (DashShieldAction != InputAction.NoButton) {
			// Only the configured shield action becomes a dash attack. The hit is looked up by
			// name, and its Stunt_Regular reaction (the ground stun, which reads Stun) is the one held.
			if (accion.ActionType == DashShieldAction) {
				for (int i=0;i<myBodyController.peleaReaccion.GolpesObj.Count;i++) {
					switch (DashShieldAction) {
					case InputAction.JabButton:
						if (myBodyController.peleaReaccion.GolpesObj[i].NAME == "jab") {
							infoGolpePeleaReacciones = myBodyController.peleaReaccion.GolpesObj[i];
						}
						break;
					case InputAction.JabDown:
						if (myBodyController.peleaReaccion.GolpesObj[i].NAME == "jabLow") {
							infoGolpePeleaReacciones = myBodyController.peleaReaccion.GolpesObj[i];
						}
						break;
					case InputAction.JabUp:
						if (myBodyController.peleaReaccion.GolpesObj[i].NAME == "Uppercut") {
							infoGolpePeleaReacciones = myBodyController.peleaReaccion.GolpesObj[i];
						}
						break;
					case InputAction.DashButton:
						if (myBodyController.peleaReaccion.GolpesObj[i].NAME == "dash") {
							infoGolpePeleaReacciones = myBodyController.peleaReaccion.GolpesObj[i];
						}
						break;	
					case InputAction.FierceButton:
						if (myBodyController.peleaReaccion.GolpesObj[i].NAME == "JabExtra1") {
							infoGolpePeleaReacciones = myBodyController.peleaReaccion.GolpesObj[i];
						}
						break;
					default:	
						if (myBodyController.peleaReaccion.GolpesObj[i].NAME == "jab") {
							infoGolpePeleaReacciones = myBodyController.peleaReaccion.GolpesObj[i];
						}
						break;
					}
				}
				
				for (int i=0;i<infoGolpePeleaReacciones.reacciones.Length;i++) {
					if (infoGolpePeleaReacciones.reacciones[i].TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Stunt_Regular) {
						
						selectedReactionObjet = infoGolpePeleaReacciones.reacciones[i];
						break;
					}
				}
				if (selectedReactionObjet != null) {
					selectedReactionObjet.Stun = infoGolpePeleaReacciones._FaseActive.timeA;
					selectedReactionObjet.juggleTime = infoGolpePeleaReacciones._FaseActive.timeA;
				}
				
				HaciendoAtaqueDash = true;
			}
		}

		// The hit ends when the phase has been active and then reads empty; if it never goes
		// active, the loop also ends once the phase is empty after more than 100 steps.
		testForEndOfHit = false;
		int framesToBreak = 0;
		float tiempotemp = 0;
		int framesActive = 0;
		int ciclo = 0;
		while (true) {
			if ((testForEndOfHit == false) && (myBodyController.FASE == string.Empty) && framesToBreak > 100) {
				break;
			}
			ciclo++;
			if (testForEndOfHit == false && myBodyController.FASE == "active") {
				testForEndOfHit = true;
			}
			if (testForEndOfHit == true && myBodyController.FASE == string.Empty) {
				testForEndOfHit = false;
				break;
			}

			// During the dash's active phase the stun and juggle time count down with it, so what
			// remains matches the active time left.
			if (HaciendoAtaqueDash) {
				if (myBodyController.FASE == "active") {
					if (selectedReactionObjet != null) {
						selectedReactionObjet.Stun -= Time.fixedDeltaTime;
						selectedReactionObjet.juggleTime -= Time.fixedDeltaTime;
					}
					tiempotemp+=Time.fixedDeltaTime;
					
					framesActive++;
					
					if (EncounterController.Instance.ThePlayerController.RandallHasEscapedDashAttack) {
						RandallHasEscapedDashAttack = true;	
					}
					bool pegandoEnPared = false;
					bool cayendoPorOrilla = false;
					bool randallKilled = false;
					// When the player is held and has not escaped, walls and edges are tested on
					// the player in the facing direction; otherwise on the enemy itself. A player
					// respawn is read either way.
					if (myBodyController.direction == -1) {
						//RandallcaughtOnDash = true, RandallHasEscapedDash = false
						if (RandallCaughtOnDashAttack && !RandallHasEscapedDashAttack) {
							pegandoEnPared = EncounterController.Instance.ThePlayerController.collisionWallLeft;
							cayendoPorOrilla = !EncounterController.Instance.ThePlayerController.canMoveLimitLeft;
							randallKilled = EncounterController.Instance.ThePlayerController.anim.GetBool("RespawnActive");
						}
						else if (RandallHasEscapedDashAttack || !RandallCaughtOnDashAttack ) {
							pegandoEnPared = myBodyController.collisionWallLeft;
							cayendoPorOrilla = !myBodyController.canMoveLimitLeft;
							randallKilled = EncounterController.Instance.ThePlayerController.anim.GetBool("RespawnActive");
						}
					}
					else  {
						if (RandallCaughtOnDashAttack && !RandallHasEscapedDashAttack) {
							pegandoEnPared = EncounterController.Instance.ThePlayerController.collisionWallRight;
							cayendoPorOrilla = !EncounterController.Instance.ThePlayerController.canMoveLimitRight;
							randallKilled = EncounterController.Instance.ThePlayerController.anim.GetBool("RespawnActive");
						}
						else if (RandallHasEscapedDashAttack || !RandallCaughtOnDashAttack) {
							pegandoEnPared = myBodyController.collisionWallRight;
							cayendoPorOrilla = !myBodyController.canMoveLimitRight;
							randallKilled = EncounterController.Instance.ThePlayerController.anim.GetBool("RespawnActive");
						}
					}


					// Decided while the hit is not yet cut to recovery: a respawn cuts it; a wall
					// cuts it and, if the player escaped, suspends dash attacks and marks a crash;
					// an edge cuts it like a wall unless the player escaped, when it is only
					// recorded.
					if (!myBodyController.CancelHitToRecovery) {
						if (randallKilled) {
							myBodyController.CancelHitToRecovery = true;
							randallKilledBySceneDamage = true;
						}
						else {
							if (pegandoEnPared ) {
								myBodyController.CancelHitToRecovery = true;
								interrumpeAtaqueDashWall = true;
								if (RandallHasEscapedDashAttack) {
									StartCoroutine("suspendDashAttack");
									EnemyCrashWall = true;
								}
							}

							if (cayendoPorOrilla) {
								if (RandallHasEscapedDashAttack == true) {
									interrumpeAtaqueDashOrilla = true;
								}
								else {
									myBodyController.CancelHitToRecovery = true;
									interrumpeAtaqueDashWall = true;
								}
							}
						}
					}
				}
				// In recovery the player's escape flag resets. Not caught does nothing; caught and
				// escaped cancels the rest of the profile unless a wall stopped the dash, where a
				// crash hurts the enemy with ReactionRocks; caught and held clears the stun
				// display, leaves DanioEstaticoHostil beside the player and chains a
				// FierceForward.
				if (myBodyController.FASE == "recovery") {
					EncounterController.Instance.ThePlayerController.RandallHasEscapedDashAttack = false;
					if (RandallCaughtOnDashAttack == false) {
						// Randall no alcanzado.
					}
					else if (RandallCaughtOnDashAttack && RandallHasEscapedDashAttack) {
						// Randall alcanzado pero huyo del dash.
						if (!interrumpeAtaqueDashWall) {
							cancelaPerfil = true;
						}
						else {
							if (EnemyCrashWall) {
								myBodyController.receiverReaction(myBodyController.ReactionRocks,false,false,false,false,myBodyController.ReactionRocks.Damage);
								RandallCaughtOnDashAttack = false;
								RandallHasEscapedDashAttack = false;
							}
						}
					}
					else if (RandallCaughtOnDashAttack && RandallHasEscapedDashAttack == false) {
						// Randall alcanzado.
						if (EncounterController.Instance.ThePlayerController.stunReleaseBarra != null) {
							EncounterController.Instance.ThePlayerController.stunReleaseBarra.InicializaBarra();
							EncounterController.Instance.ThePlayerController.stunReleaseBarra.gameObject.SetActive(false);
							EncounterController.Instance.ThePlayerController.efectoRayosStun.SetActive(false);
						}
						if (!randallKilledBySceneDamage) {
							// The prefab goes 0.1 units from the player toward the enemy's side.
							Vector3 proyectilPos = EncounterController.Instance.getPlayerV3Position ();
							if (proyectilPos.x < botController.body.transform.position.x) {
								proyectilPos.x += 0.1f;
							}
							else {
								proyectilPos.x -= 0.1f;
							}
							GameObject objrocks = (GameObject) Instantiate(DanioEstaticoHostil,proyectilPos,transform.rotation);
							ProjectileController proycontrol = objrocks.GetComponent<ProjectileController>();
							proycontrol.StartProjectile(0f);
						}

						myBodyController.cancelAnyGolpe();
						AccionMovimiento am = new AccionMovimiento();
						am.ActionType = InputAction.FierceForward;
						am.DireccionParaAccion = ActionHeading.HaciaRandall;
						// The follow-up runs in a new processAttack that sets distributorFree when
						// it ends; this one exits without setting it, so the distributor waits for
						// the follow-up.
						StartCoroutine("processAttack", am);
						yield break;
					}
					// Cleared so the dash handling runs for a single recovery.
					HaciendoAtaqueDash = false;
				}
			}
			yield return new WaitForFixedUpdate();
			framesToBreak++;
		}
		RandallCaughtOnDashAttack = false;
		RandallHasEscapedDashAttack = false;

		// Read by the distributor once distributorFree is set.
		_cancelaPerfilAtaque = cancelaPerfil;
		
		distributorFree = true;
	}

	bool floatingFrames;
	bool _cancelaPerfilAtaque;
	/// <summary>
	/// After 15 physics steps, cancels the current hit if the body is still floating at an edge,
	/// then clears floatingFrames.
	/// </summary>
	IEnumerator floatSomeFrames() {
		int currFrames = 0;
		while (true) {
			if (currFrames >= 15) {	
				if (myBodyController.FlotarEnOrillaAntesDeCaer) {
					myBodyController.FlotarEnOrillaAntesDeCaer = false;
					myBodyController.cancelAnyGolpe();
				}
				break;
			} 
			currFrames++;
			yield return new WaitForFixedUpdate();
		}
		floatingFrames = false;
	}

	/// <summary>
	/// Marks the player as caught by the dash, starts the time slowdown with this behaviour's
	/// settings, and shows the stun bar once the slowdown bottoms out.
	/// </summary>
	public override void catchedByShield () {
		RandallCaughtOnDashAttack = true;
		StartCoroutine(EncounterController.Instance.scaleTimeInit(ScaleTimeSeconds, 1f, MinScaleTimeValue, true, SecondsScaleTimeSustained));
		StartCoroutine(startStunBarra());
	}

	/// <summary>
	/// Waits per rendered frame (yield null) for Time.timeScale to reach MinScaleTimeValue, then
	/// turns on the stun bar and its effect once.
	/// </summary>
	IEnumerator startStunBarra() {
		while (true) {
			if (Time.timeScale <= MinScaleTimeValue) {
				if (EncounterController.Instance.ThePlayerController.stunReleaseBarra != null) {
					EncounterController.Instance.ThePlayerController.stunReleaseBarra.gameObject.SetActive(true);
					EncounterController.Instance.ThePlayerController.stunReleaseBarra.InicializaBarra();
				}
				if (EncounterController.Instance.ThePlayerController.efectoRayosStun != null) {
					EncounterController.Instance.ThePlayerController.efectoRayosStun.SetActive(true);
				}
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Slowdown settings passed to scaleTimeInit; MinScaleTimeValue is also the threshold
	/// startStunBarra waits for.
	/// </summary>
	public float ScaleTimeSeconds = 0.3f;
	public float MinScaleTimeValue = 0.15f;
	public float SecondsScaleTimeSustained = 1f;

	/// <summary>
	/// Each range type writes its profile and active state into the slot of the matching
	/// RangeTriggered value. Before Start builds the lists only sensorActivo changes, and NoRange
	/// leaves the slots alone.
	/// </summary>
	public override void SetSensor (sensorTypeEnumeration SensorType, bool state, PerfilAccionAtaque perfil) {
		if (sensorActivo != SensorType) {
			sensorActivo = SensorType;
		}
		if (listaPerfiles == null) {
			return;
		}
		switch (SensorType) {
		case sensorTypeEnumeration.FirstRange:
			listaPerfiles[(int)RangeTriggered.FirstRange] = perfil;
			_activeProximity[(int)RangeTriggered.FirstRange] = state;
			break;
		case sensorTypeEnumeration.SecondRange:
			listaPerfiles[(int)RangeTriggered.SecondRange] = perfil;
			_activeProximity[(int)RangeTriggered.SecondRange] = state;
			break;
		case sensorTypeEnumeration.ThirdRange:
			listaPerfiles[(int)RangeTriggered.ThirdRange] = perfil;
			_activeProximity[(int)RangeTriggered.ThirdRange] = state;
			break;
		case sensorTypeEnumeration.FourthRange:
			listaPerfiles[(int)RangeTriggered.FourthRange] = perfil;
			_activeProximity[(int)RangeTriggered.FourthRange] = state;
			break;
		case sensorTypeEnumeration.FifthRange:
			listaPerfiles[(int)RangeTriggered.FifthRange] = perfil;
			_activeProximity[(int)RangeTriggered.FifthRange] = state;
			break;
		case sensorTypeEnumeration.SixthRange:
			listaPerfiles[(int)RangeTriggered.SixthRange] = perfil;
			_activeProximity[(int)RangeTriggered.SixthRange] = state;
			break;
		}
	}

	/// <summary>
	/// Attack action processAttack treats as the shield dash; NoButton turns the dash handling off.
	/// </summary>
	public InputAction DashShieldAction;
	/// <summary>
	/// Prefab with a ProjectileController, left beside the player when the dash attack pins them
	/// against a wall or an edge.
	/// </summary>
	public GameObject DanioEstaticoHostil;

	/// <summary>
	/// Per-range profile slots indexed by RangeTriggered; null means that range has no pending
	/// trigger.
	/// </summary>
	List<PerfilAccionAtaque> listaPerfiles;
	int currentRange = -1;
	/// <summary>
	/// Handshake between distribuyeAccionesAtaque and processAttack: cleared before an attack
	/// button is pressed, set when the hit ends.
	/// </summary>
	bool distributorFree = true;

	/// <summary>
	/// Per-range active flags with the same indexing as listaPerfiles; any true slot makes
	/// _isInRange true.
	/// </summary>
	public List<bool> _activeProximity;
	int totalRanges;
	
	sensorTypeEnumeration sensorActivo = sensorTypeEnumeration.NoRange;
	
	bool HaciendoAtaque;
	public bool _isInRange;
	/// <summary>
	/// Seconds spent in range with an attack chosen, compared with the profile's
	/// SegundosParaComenzar.
	/// </summary>
	public float secondsToStartAttack;
	public bool _iniciadoConteoParaAtaque;
	PerfilAccionAtaque accionesDeAtaque;
}
