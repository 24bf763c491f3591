/*
 * Drives one enemy's behaviour on every physics step by choosing among attack, search, patrol and
 * idle, and runs each mode as a coroutine that feeds inputs to the EnemyStateControllerBase
 * through sendToInput. FixedUpdate is the central switch: it swaps between the underground and
 * overground profiles when the body's spiderUnderGround flag changes, and that swap also rebuilds
 * the proximity sensors. It then reads the range slots that SetSensor fills, picks the
 * lowest-index attack profile and counts down before starting distribuyeAccionesAtaque. If no
 * attack is pending, it falls through to search, then patrol, then idle. The movement coroutines
 * share the ProcesandoPerfil flag with rutinaProcesamientoPerfil, which plays one weighted-random
 * movement profile at a time. Every coroutine is started by its string name so
 * StopCurrentCoroutines can stop them by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// is Class (Monobehaviour) is attached as componente to de EnemyStateControllerBase it is used when creating  custom enemies/bosses.
/// It is the classs that defines the behaviour of the enemy
/// </summary>
public class BehaviourSystemUnderground : BehaviourSystemBase
{

	/// <summary>
	/// Profile when spider is unterground
	/// </summary>
	public PerfilPrefab_SearchAndAttack perfilUnderground;
	/// <summary>
	/// Profile when spider is overground
	/// </summary>
	public PerfilPrefab_SearchAndAttack perfilOverground;
	/// <summary>
	/// Records which of the two profiles is currently loaded, so FixedUpdate calls
	/// ChangeProfileInformation only when spiderUnderGround actually changes, not on every step.
	/// </summary>
	private bool usandoPerfilUnderground;
	/// <summary>
	/// True if the cliff detection in ACTIVE
	/// </summary>
	public bool DetectarOrillaAtaque;
	/// <summary>
	/// Fraction of LimiteAreaBusquedaTrasero used by evaluaCambioDireccion as the turn threshold;
	/// with LimiteAreaBusquedaTrasero 5 and 0.6, the threshold sits 3 units from posXLimiteTrasero.
	/// </summary>
	public float PorcentajePosteriorParaVoltear = 0.6f;
	/// <summary>
	/// True: head will follow Randall Position
	/// </summary>
	public bool SiempreViendoHaciaRandall = false;
	/// <summary>
	/// If SiempreViendoHaciaRandall is FALSE the enemy will turn around
	/// by following the sequence of this array
	/// </summary>
	public List<DireccionXTiempo> PerfilDirecciones;
	/// <summary>
	/// These list allows to determine in a random could through percentage what Movements want to be performed when on a patrol.
	/// </summary>
	public List<PerfilAccionMovimiento> AccionesOrilla;
	/// <summary>
	/// Patrol bounds in world x, computed by DeterminarAreaValidaParaPatrullaje and compared
	/// against miPosX in ProcesaPatrullajeArea.
	/// </summary>
	private float limiteIzquierda;
	private float limiteDerecha;
	/// <summary>
	/// Cleared by FixedUpdate before each area calculation; it stays false when there is no
	/// platform or the platform is narrower than AreaDePatrullajeMinimo, and patrol then gives way
	/// to idle.
	/// </summary>
	private bool areaDeterminada = false;
	public AccionMovimiento currentAccionMovimiento;
	/// <summary>
	/// True while rutinaProcesamientoPerfil is playing a movement profile; the mode coroutines wait
	/// for it to turn false before picking the next profile, and every mode change resets it so a
	/// fresh profile starts.
	/// </summary>
	private bool ProcesandoPerfil;
	public PerfilAccionMovimiento currentActionProfile;
	/// <summary>
	/// Ledge and wall flags shared by the search and patrol loops and refreshed on each step by
	/// validaOrillasYPared.
	/// </summary>
	private bool OrillaDetectada;
	private bool ParedDetectada;
	/// <summary>
	/// True while CambiarDireccion runs; idle checks it so turns don't overlap, and the patrol
	/// loops wait on it after hitting a wall.
	/// </summary>
	private bool procesandoCambioDireccion;
	/// <summary>
	/// Higher-priority attack profile that FixedUpdate parks here while an attack is running;
	/// distribuyeAccionesAtaque swaps it in and restarts when InterrumpirAccion is set.
	/// </summary>
	private PerfilAccionAtaque bufferAccionesDeAtaque;
	private bool InterrumpirAccion;
	bool GoingUnder;
	/// <summary>
	/// trugale para salir del frame si este es demasiado largo al cambiar a modo underground
	/// </summary>
	int framesSafety;

	/// <summary>
	/// One slot per RangeTriggered value, indexed by range; SetSensor fills a slot with the profile
	/// of the sensor that fired, and a null slot means that range has nothing to offer.
	/// </summary>
	List<PerfilAccionAtaque> listaPerfiles;
	public bool StartTimer;
	/// <summary>
	/// Parallel to listaPerfiles: true while the sensor for that range index reports contact.
	/// </summary>
	public List<bool> _activeProximity;
	int totalRanges;
	bool HaciendoAtaque;
	public bool _isInRange = false;
	/// <summary>
	/// Seconds accumulated in fixed steps while StartTimer is on; it is reset whenever the chosen
	/// profile or the active sensor type changes.
	/// </summary>
	public float secondsToStartAttack = 0f;
	public bool _iniciadoConteoParaAtaque = false;
	public PerfilAccionAtaque accionesDeAtaque;
	/// <summary>
	/// Picks the centred patrol area over the whole-platform area when the platform is narrower
	/// than AreaDePatrullaje.
	/// </summary>
	public bool DistribuirVersionOriginal = true;
	private int currentRange = -1;
	/// <summary>
	/// Cleared by distribuyeAccionesAtaque before it starts processAttack, and set again by
	/// processAttack when the hit has finished, so the distributor waits for each attack to end.
	/// </summary>
	private bool distributorFree = true;
	/// <summary>
	/// Last sensor type reported to SetSensor; a different type resets the attack countdown.
	/// </summary>
	private sensorTypeEnumeration sensorActivo = sensorTypeEnumeration.NoRange;

	void Awake()
	{
		// Taken in Awake because OnEnable, which runs before Start, already reads the controller's
		// sensor collection.
		this.botController = base.GetComponent<EnemyStateControllerBase>();
	}
	void Start()
	{
		myBodyController = botController.bodyController;
		myIObj = myBodyController.IObj;
		usandoPerfilUnderground = false;
		// Loads the base search and patrol profiles before the lists below are built.
		this.UpdateProperties(PerfilPrefabBusqueda,PerfilPrefabPatrullaje , true);
		// The slot lists are sized from the enum count, so slot indices line up with the range
		// indices used by SetSensor and with each profile's Rango and SensorID.
		totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
		_activeProximity = new List<bool>();
		listaPerfiles = new List<PerfilAccionAtaque>();
		for(int i =0 ;i<totalRanges;i++)
		{
			_activeProximity.Add(false);
			listaPerfiles.Add(null);
		}

		// With an empty direction list, ProcedimientoIdle would index element 0 of it, so idle is
		// switched to simply facing Randall instead.
		if(PerfilDirecciones.Count == 0)
		{
			SiempreViendoHaciaRandall = true;
		}
		// Physical patrol walks to real ledges and walls, so the area sizes are zeroed; any
		// non-null platform then passes the width checks in DeterminarAreaValidaParaPatrullaje.
		if(PatrullajeFisico)
		{
			AreaDePatrullaje = 0f;
			AreaDePatrullajeMinimo = 0f;
		}
		this.botController = base.GetComponent<EnemyStateControllerBase>();
		// Adds the value DistanceForDeceleration returns for axis movement to the corner margin,
		// so every patrol limit that subtracts AreaLibreEnEsquina includes it; Start runs once, so
		// it is added only once.
		this.AreaLibreEnEsquina = AreaLibreEnEsquina + this.botController.DistanceForDeceleration(InputAction.AxisMovement);
		sensorActivo = sensorTypeEnumeration.NoRange;
	}
	void OnDisable()
	{
		totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
		// The lists are created in Start, so they can still be null if the component is disabled
		// before Start has run.
		if(_activeProximity!=null && listaPerfiles!=null)
		{
			for(int i =0 ;i<totalRanges;i++)
			{
				_activeProximity[i] = false;
				listaPerfiles[i] = null;
			}
		}
		// Stops every coroutine and then clears all mode flags and range slots, so on re-enable
		// FixedUpdate starts from idle with no stale attack pending.
		StopAllCoroutines();
		procesandoCambioDireccion = false;
		HaciendoBusqueda = false;
		HaciendoPatrullaje = false;
		HaciendoIdle = false;
		_isInRange = false;
		_isAttacking = false;
		_iniciadoConteoParaAtaque = false;
		accionesDeAtaque = null;
		sensorActivo = sensorTypeEnumeration.NoRange;
		StartTimer = false;
		currentRange = -1;
		// Every proximity sensor is deactivated so none can feed SetSensor while this behaviour is
		// off.
		for(int i=0;i<this.botController.ProximitySensorCollection.Count;i++)
		{
			BotSensorProximity sensorProximity = botController.ProximitySensorCollection[i];
			sensorProximity.gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{

		// When an interruption was requested and interrupt sensors exist, only the combo-interrupt
		// sensors are switched on. Otherwise those are switched off and sensors flagged
		// ActivarAlFinalizarComportamiento are switched on, while the rest are left as they are.
		if(ActivateInterruptor && botController.ContadorSensoresInterrupcion > 0 )
		{
			for(int i=0;i<botController.ProximitySensorCollection.Count;i++)
			{
				BotSensorProximity sensorProximity = botController.ProximitySensorCollection[i];
				if(sensorProximity.InterrumpirCombo)
				{
					sensorProximity.gameObject.SetActive(true);
				}
				else{
					sensorProximity.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			for(int i=0;i<botController.ProximitySensorCollection.Count;i++)
			{
				BotSensorProximity sensorProximity = botController.ProximitySensorCollection[i];
				if(sensorProximity.InterrumpirCombo)
				{
					sensorProximity.gameObject.SetActive(false);
				}
				else
				{
					if(sensorProximity.ActivarAlFinalizarComportamiento)
					{
						sensorProximity.gameObject.SetActive(true);
					}
				}
			}
		}
		// The request is consumed, so only this one enable sees it.
		ActivateInterruptor = false;
	}

	public override void DirectControl ()
	{
		// While the player controls this body, all AI modes are dropped and coroutines are
		// stopped; FixedUpdate also repeats this check on every step.
		if (myBodyController.PLAYERCONTROLLED)
		{
			HaciendoBusqueda = false;
			HaciendoPatrullaje = false;
			HaciendoAtaque = false;
			HaciendoIdle = false;
			GoingUnder = false;
			this.StopAllCoroutines ();
		}
	}


	IEnumerator goUnder_enemigoAliado()
	{
		// Sends a dash, then waits for the body to report spiderUnderGround, giving up after 31
		// fixed steps: the counter runs from 0 and the loop breaks once it exceeds 30.
		botController.sendToInput (InputAction.DashButton, 0f, false, ActionHeading.HaciaRandall, 0);
		framesSafety = 0;
		while(true)
		{
			if(myBodyController.spiderUnderGround || framesSafety > 30)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
			framesSafety++;
		}
		// Same profile swap as FixedUpdate; setting usandoPerfilUnderground first keeps
		// FixedUpdate from repeating it on its next step.
		if(myBodyController.spiderUnderGround)
		{
			usandoPerfilUnderground = true;
			this.ChangeProfileInformation(perfilUnderground);
			StopCurrentCoroutines();
			HaciendoBusqueda = false;
			HaciendoPatrullaje = false;
			HaciendoIdle = false;
			ProcesandoPerfil = false;
			_isAttacking = false;
		}
		GoingUnder = false;
	}
	/// <summary>
	/// Use to disable enemy and resets all procedures in the Behaviour system.
	/// to be used by controlling method
	/// </summary>
	/// <param name="state">If set to <c>true</c> state.</param>
	public override void setEnemigoMareado(bool state)
	{
		// Entering the dizzy state clears range slots, attack state and the running modes, so
		// nothing resumes mid-action afterwards; FixedUpdate returns early while EnemigoMareado is
		// true.
		if(state)
		{
			totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
			if(_activeProximity!=null && listaPerfiles!=null)
			{
				for(int i =0 ;i<totalRanges;i++)
				{
					_activeProximity[i] = false;
					listaPerfiles[i] = null;
				}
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
			ProcesandoPerfil = false;
			StartTimer = false;
			currentRange = -1;
		}
		else
		{
			// Leaving the dizzy state restores sensors the same way as OnEnable's second branch:
			// interrupt sensors off, and sensors flagged ActivarAlFinalizarComportamiento on.
			for(int i=0;i<this.botController.ProximitySensorCollection.Count;i++)
			{
				BotSensorProximity sensorProximity = botController.ProximitySensorCollection[i];
				if(sensorProximity.InterrumpirCombo)
				{
					sensorProximity.gameObject.SetActive(false);
				}
				else
				{
					if(sensorProximity.ActivarAlFinalizarComportamiento)
					{
						sensorProximity.gameObject.SetActive(true);
					}
				}
			}
		}
		EnemigoMareado = state;
	}

	public override void ShutDownSystems()
	{
		this.StopAllCoroutines ();
	}

	void FixedUpdate ()
	{
		//main switcher
		if (botController.generalState!=AwarenessLevel.EnemyActive) {
			// Disabling runs OnDisable, which resets everything; FixedUpdate stays off until
			// something enables the component again.
			this.enabled = false;
			return;
		}
		if(botController.MovingFromIdleToControlled)
		{
			return;
		}
		// While the player controls this body or is held by the spider, all coroutines are stopped
		// on every step and each mode flag is cleared.
		if(this.myBodyController.PLAYERCONTROLLED || EncounterController.Instance.ThePlayerController.inGrabOfSpider)
		{
			this.StopAllCoroutines ();
			procesandoCambioDireccion = false;
			HaciendoBusqueda = false;
			HaciendoPatrullaje = false;
			HaciendoIdle = false;
			_isAttacking = false;
			return;
		}
		if(EnemigoMareado)
		{
			return;
		}

		// Clearing the platform while airborne makes the patrol branch see a null platform after
		// landing, which forces a new patrol area for wherever the body lands.
		if(!myBodyController.isGrounded)
		{
			InstanciaPlataforma = null;
			return;
		}
		// The profile is swapped only on a transition; each swap stops the running modes so the
		// next steps restart them with the new profile's data.
		if(myBodyController.spiderUnderGround)
		{
			if(!usandoPerfilUnderground)
			{
				usandoPerfilUnderground = true;
				this.ChangeProfileInformation(perfilUnderground);
				StopCurrentCoroutines();
				HaciendoBusqueda = false;
				HaciendoPatrullaje = false;
				HaciendoIdle = false;
				ProcesandoPerfil = false;
				_isAttacking = false;
			}
		}
		else
		{
			if(usandoPerfilUnderground)
			{
				usandoPerfilUnderground = false;
				this.ChangeProfileInformation(perfilOverground);
				StopCurrentCoroutines();
				HaciendoBusqueda = false;
				HaciendoPatrullaje = false;
				HaciendoIdle = false;
				ProcesandoPerfil = false;
				_isAttacking = false;
			}
		}
		// Called before any of the range, search-box and patrol tests below.
		DeterminarDistanciaYDireccion();
		_isInRange = false;
		// In range if any slot is active.
		for(int i = 0; i < totalRanges; i++)
		{
			if(_activeProximity[i])
			{
				_isInRange = true;
			}
		}
		if(_isInRange)
		{
			if(EncounterController.Instance.currentEncounterObject != null)
			{
				EncounterController.Instance.currentEncounterObject.RandallAtacado = true;
			}
			#region DETERMINA ACCIONES DE ATAQUE
			bool atacaFinal = false;
			// Scans slots from the lowest index. If no profile is held, the first non-null one is
			// taken. If the held profile has a higher Rango than the slot found, the slot is
			// buffered as an interruption, and its sensor is switched off and its slot cleared. An
			// equal Rango keeps the timer going. Example: held Rango 2 and slot 0 filled, so slot
			// 0 is buffered; held Rango 1 with only slot 2 filled leaves atacaFinal false, which
			// stops the timer.
			for(int i = 0; i < listaPerfiles.Count; i++)
			{
				//buscando al primer perfil disponible
				if(listaPerfiles[i] != null)
				{
					//primer perfil coincidente
					if(accionesDeAtaque == null)
					{
						StopCurrentCoroutines();
						HaciendoBusqueda = false;
						HaciendoPatrullaje = false;
						HaciendoIdle = false;
						secondsToStartAttack = 0f;
						accionesDeAtaque = listaPerfiles[i];
						atacaFinal = true;
						break;
					}
					else//prioridad de perfiles en menor indice
					{
						//gana el perfil de menro indice
						if(accionesDeAtaque.Rango > i)
						{
							HaciendoBusqueda = false;
							HaciendoPatrullaje = false;
							HaciendoIdle = false;
							secondsToStartAttack = 0f;
							bufferAccionesDeAtaque = listaPerfiles[i];
							InterrumpirAccion = true;
							atacaFinal = true;
							for(int n=0;n<this.botController.ProximitySensorCollection.Count;n++)
							{
								BotSensorProximity sensorProximity = botController.ProximitySensorCollection[n];

								if(sensorProximity.SensorID == i)
								{
									sensorProximity.gameObject.SetActive(false);
									_activeProximity[i] = false;
									listaPerfiles[i] = null;
								}
							}
							break;
						}
						if(accionesDeAtaque.Rango == i)
						{
							atacaFinal = true;
							break;
						}
					}
				}
			}
			if(atacaFinal)
			{
				StartTimer = true;
			}
			else
			{
				StartTimer = false;
				secondsToStartAttack = 0f;
			}
			#endregion
#region INICIA CONTEO PARA INICIAR ATAQUE
			// The check comes before the increment, so with SegundosParaComenzar 0 the attack
			// starts on the first step of the count; with 0.5 s and 0.02 s steps it starts after
			// about 25 steps.
			if(StartTimer)
			{
				if(secondsToStartAttack >= accionesDeAtaque.SegundosParaComenzar)
				{
					StopCurrentCoroutines();
					HaciendoBusqueda = false;
					HaciendoPatrullaje = false;
					HaciendoIdle = false;
					ProcesandoPerfil = false;
					StartTimer = false;
					_isAttacking = true;
					StartCoroutine("distribuyeAccionesAtaque");
				}
				secondsToStartAttack += Time.fixedDeltaTime;
			}
#endregion
		}
		else if(!_isAttacking)
		{
			StartTimer = false;
			sensorActivo = sensorTypeEnumeration.NoRange;
			accionesDeAtaque = null;
			secondsToStartAttack = 0f;
		}

		// While attacking or counting down, only the floor-limit setting is applied and search,
		// patrol and idle are skipped.
		if(_isAttacking || StartTimer)
		{
			if(DetectarOrillaAtaque)
			{
				myBodyController.useLimitFloor = true;
			}
			else
			{
				myBodyController.useLimitFloor = false;
			}
			return;
		}

		//decisión de conducta
		if(UsarSistemaDeBusqueda)
		{
			if(ReturningFromReaction)
			{
				ReturningFromReaction = false;
			}
			bool permitirBusqueda = false;

			// The search box depends on facing. Facing left (-1), Randall's x must lie between
			// posXLimiteExterno and posXLimiteTrasero; facing right, between posXLimiteTrasero and
			// posXLimiteExterno. In both cases y must lie strictly between the lower and upper
			// limits.
			if (myBodyController.direction == -1)
			{
				//valida 1
				if(posYRandall<posYLimiteSuperior && posYRandall > posYLimiteInferior)
				{
					//valida 2
					if(posXRandall >=posXLimiteExterno && posXRandall <= posXLimiteTrasero)
					{
						permitirBusqueda = true;
					}
				}
			}
			else
			{
				if(posYRandall<posYLimiteSuperior && posYRandall > posYLimiteInferior)
				{
					if(posXRandall >=posXLimiteTrasero && posXRandall <= posXLimiteExterno)
					{
						permitirBusqueda = true;
					}
				}
			}
			if(permitirBusqueda)
			{
				// The after-first-contact search profile is applied once, on the first detection,
				// and replaces the base search profile if it is set.
				if(!RandallDetected)
				{
					RandallDetected = true;
					UpdateProperties(SearchProfileAfterFirstContact,null,false);
					if(SearchProfileAfterFirstContact !=null)
					{
						PerfilPrefabBusqueda = SearchProfileAfterFirstContact;
					}
				}

				if(DetectarOrillaBusqueda)
				{
					myBodyController.useLimitFloor = true;
				}
				else
				{
					myBodyController.useLimitFloor = false;
				}
				// The search coroutine starts only on entry into search mode; while searching it
				// keeps running across steps.
				if(!HaciendoBusqueda)
				{
					StopCurrentCoroutines();
					HaciendoBusqueda = true;
					HaciendoPatrullaje = false;
					HaciendoIdle = false;
					if(EncounterController.Instance.currentEncounterObject != null)
					{
						EncounterController.Instance.currentEncounterObject.RandallVisto = true;
					}
					StartCoroutine("ProcesaAcercamientoBusqueda");
				}
				return;
			}
			else
			{
				HaciendoBusqueda = false;
			}

		}
		else
		{
			HaciendoBusqueda = false;
		}

		if(UsarSistemaDePatrullaje)
		{
			// Patrol runs when there is no search system or Randall is outside the box
			// horizontally for the current facing; the vertical limits are not checked here.
			if(!UsarSistemaDeBusqueda || myBodyController.direction == 1 && (posXRandall>posXLimiteTrasero || posXRandall<posXLimiteExterno) || myBodyController.direction == -1 && (posXRandall<posXLimiteTrasero || posXRandall>posXLimiteExterno))
			{
				if(ReturningFromReaction)
				{
					myBodyController.direction = (int)EncounterController.Instance.LookTowardsRandall (botController.body.transform);
					InstanciaPlataforma = null;
				}
				// While underground, a dash input is sent on every step this branch runs.
				if(myBodyController.spiderUnderGround)
				{
					botController.sendToInput (InputAction.DashButton, 0f, false, ActionHeading.HaciaRandall,0);
				}
				if(!HaciendoPatrullaje)
				{
					StopCurrentCoroutines();
					HaciendoBusqueda = false;
					HaciendoPatrullaje = true;
					HaciendoIdle = false;

					InstanciaPlataforma = null;
				}
				if(DetectarOrillaPatrullaje)
				{
					myBodyController.useLimitFloor = true;
				}
				else
				{
					myBodyController.useLimitFloor = false;
				}
				// When the platform reference was null, as on the first patrol step or after
				// landing, the area is recomputed and the matching patrol coroutine restarted.
				// When it was non-null but different, only the reference is updated and the
				// running patrol continues.
				if (InstanciaPlataforma != myBodyController.PlatformTransform) {

					if (InstanciaPlataforma == null) {
						InstanciaPlataforma = myBodyController.PlatformTransform;

						StopCoroutine("ProcesaPatrullajeArea");
						StopCoroutine("Procesa_patrullajeFisico");
						areaDeterminada = false;
						DeterminarAreaValidaParaPatrullaje
						();
						//determinar limite para patrullaje
						if (areaDeterminada) {
							HaciendoPatrullaje = true;
							if (PatrullajePorArea) {
								StartCoroutine("ProcesaPatrullajeArea");
							} else if (PatrullajeFisico) {
								StartCoroutine("Procesa_patrullajeFisico");
							}
						} else {
							// Without a valid area, patrol is dropped, so the idle fallback below
							// starts on this same step.
							HaciendoPatrullaje = false;
						}
					} else {
						InstanciaPlataforma = myBodyController.PlatformTransform;

					}

				}

			}
			else
			{
				HaciendoPatrullaje = false;
			}
		}
		else
		{
			HaciendoPatrullaje = false;
		}
		// Idle runs only when neither search nor patrol claimed the step, and it is started once
		// on entry.
		if(!HaciendoBusqueda && !HaciendoPatrullaje && !HaciendoIdle)
		{
			StopCurrentCoroutines();
			HaciendoIdle = true;
			ReturningFromReaction = false;
			if(myBodyController.spiderUnderGround)
			{
				botController.sendToInput (InputAction.DashButton, 0f, false, ActionHeading.HaciaRandall,0);
			}
			StartCoroutine("ProcedimientoIdle");
		}
	}
	/// <summary>
	/// Determina limites posibles para patrullaje desde la posicion actual en direccion de patrullaje
	/// determina limite izquierdo y derecho de la posiblidad de patrullaje
	/// </summary>
	private void DeterminarAreaValidaParaPatrullaje()
	{
		// Treats localScale.x as the platform's width centred on its position. Example: platform
		// at x 10 with scale 8 spans 6 to 14; with miPosX 7, AreaDePatrullaje 4 and
		// AreaLibreEnEsquina 0.5, the left distance 1 is under the half-width 2, so the limits
		// become 6.5 and 10.5. With no platform nothing is set and areaDeterminada stays false.
		float AreaDePatrullajeMitad = AreaDePatrullaje / 2;
		if (InstanciaPlataforma != null)
		{
			float Ancho = InstanciaPlataforma.localScale.x;
			float PlataformaIzquierda = InstanciaPlataforma.position.x - InstanciaPlataforma.localScale.x / 2;
			float PlataformaDerecha = PlataformaIzquierda + InstanciaPlataforma.localScale.x;



			float DistanciaX_Izquierda = Mathf.Abs(miPosX - PlataformaIzquierda);
			float DistanciaX_Derecha = Mathf.Abs(miPosX - PlataformaDerecha);
			// The starting heading is chosen from the configured option; the opposite-direction
			// option flips whatever heading is stored now.
			switch (ComoCalculaDireccionEnPatrullaje) {
			case OpcionDireccionPatrullaje.LadoMasCorto:
				if (DistanciaX_Izquierda < DistanciaX_Derecha) {
					DireccionActualMovimiento = HeadingState.HeadingLeft;
				} else {
					DireccionActualMovimiento = HeadingState.HeadingRight;
				}
				break;
			case OpcionDireccionPatrullaje.LadoMasLargo:
				if (DistanciaX_Izquierda > DistanciaX_Derecha) {
					DireccionActualMovimiento = HeadingState.HeadingLeft;
				} else {
					DireccionActualMovimiento = HeadingState.HeadingRight;
				}
				break;
			case OpcionDireccionPatrullaje.SiempreDerecha:
				DireccionActualMovimiento = HeadingState.HeadingRight;
				break;
			case OpcionDireccionPatrullaje.SiempreIzquierda:
				DireccionActualMovimiento = HeadingState.HeadingLeft;
				break;
			case OpcionDireccionPatrullaje.DireccionOpuestaAActual:
				if (DireccionActualMovimiento == HeadingState.HeadingLeft) {
					DireccionActualMovimiento = HeadingState.HeadingRight;
				} else {
					DireccionActualMovimiento = HeadingState.HeadingLeft;
				}
				break;
			case OpcionDireccionPatrullaje.MantenerDireccionActual:
				break;
			}
			// After a reaction, the heading points toward Randall, overriding the option above,
			// and the flag is consumed.
			if(ReturningFromReaction)
			{
				DireccionActualMovimiento = EncounterController.Instance.LookTowardsRandall (botController.body.transform);
				ReturningFromReaction = false;
			}
			// Platforms narrower than the minimum give no patrol area. Wide platforms get a window
			// AreaDePatrullaje wide, centred on the body when both sides have room, otherwise
			// pushed inward from the nearer edge by AreaLibreEnEsquina and clamped at the far
			// edge's margin.
			if (Ancho < AreaDePatrullajeMinimo) {
				limiteIzquierda = 0f;
				limiteDerecha = 0f;
				areaDeterminada = false;
			} else if (Ancho >= AreaDePatrullaje) {
				if (DistanciaX_Izquierda >= AreaDePatrullajeMitad && DistanciaX_Derecha >= AreaDePatrullajeMitad) {
					limiteIzquierda = miPosX - AreaDePatrullajeMitad;
					limiteDerecha = limiteIzquierda + AreaDePatrullaje;
					areaDeterminada = true;
				} else if (DistanciaX_Izquierda < AreaDePatrullajeMitad) {
					limiteIzquierda = PlataformaIzquierda + AreaLibreEnEsquina;
					limiteDerecha = limiteIzquierda + AreaDePatrullaje;
					if (limiteDerecha > (PlataformaDerecha - AreaLibreEnEsquina)) {
						limiteDerecha = PlataformaDerecha - AreaLibreEnEsquina;
					}
					areaDeterminada = true;
				} else {
					limiteDerecha = PlataformaDerecha - AreaLibreEnEsquina;
					limiteIzquierda = limiteDerecha - AreaDePatrullaje;
					if (limiteIzquierda < PlataformaIzquierda + AreaLibreEnEsquina) {
						limiteIzquierda = PlataformaIzquierda + AreaLibreEnEsquina;
					}
					areaDeterminada = true;
				}
			} else {
				// A platform between the minimum and AreaDePatrullaje gets a centred window that
				// can reach past its edges, or the bare platform edges when
				// DistribuirVersionOriginal is off and ledge detection is on.
				if(DistribuirVersionOriginal)
				{
					limiteIzquierda = miPosX - AreaDePatrullajeMitad;
					limiteDerecha = limiteIzquierda + AreaDePatrullaje;
				}
				else if(DetectarOrillaPatrullaje)
				{
					limiteIzquierda = PlataformaIzquierda;
					limiteDerecha = PlataformaDerecha;
				}
				else
				{
					limiteIzquierda = miPosX - AreaDePatrullajeMitad;
					limiteDerecha = limiteIzquierda + AreaDePatrullaje;
				}


				areaDeterminada = true;
			}
		}
	}


	private void StopCurrentCoroutines()
	{
		// StopCoroutine with a string stops only coroutines started with the same string, which is
		// why every mode coroutine is started by name. CambiarDireccion is not in this list, so a
		// turn in progress keeps running. Movement is then stopped.
		StopCoroutine("ProcesaPatrullajeArea");
		StopCoroutine("Procesa_patrullajeFisico");
		StopCoroutine("ProcedimientoIdle");
		StopCoroutine("rutinaProcesamientoPerfil");
		StopCoroutine("ProcesaAcercamientoBusqueda");
		StopCoroutine("distribuyeAccionesAtaque");
		StopCoroutine("processAttack");
		botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall, 0);
	}
	private bool EnLimiteInternoBusqueda()
	{
		// True once Randall reaches or passes the inner search limit on the side the body faces: x
		// at or above the limit when facing left, at or below it when facing right.
		if((myBodyController.direction == -1 && posXRandall>=posXLimiteInterno) || (myBodyController.direction == 1 && posXRandall<=posXLimiteInterno))
		{
			return true;
		}
		return false;
	}
	private void validaOrillasYPared(ref bool OrillaDetectada,ref bool ParedDetectada)
	{
		// Both flags are reset first. Walls are tested against the body's facing, while ledges are
		// tested against DireccionActualMovimiento and only when useLimitFloor is on.
		OrillaDetectada = false;
		ParedDetectada = false;
		if(myBodyController.direction == -1 && myBodyController.collisionWallLeft)
		{
			ParedDetectada = true;
		}
		else if(myBodyController.direction == 1 && myBodyController.collisionWallRight)
		{
			ParedDetectada = true;
		}
		if (myBodyController.useLimitFloor)
		{
			if(DireccionActualMovimiento == HeadingState.HeadingLeft && myBodyController.endLimitLeft)
			{
				OrillaDetectada = true;
			}
			else if(DireccionActualMovimiento == HeadingState.HeadingRight && myBodyController.endLimitRight)
			{
				OrillaDetectada = true;
			}
		}
	}
	IEnumerator ProcesaAcercamientoBusqueda()
	{
		// Runs each fixed step until search mode ends, choosing between three things: the
		// inner-limit profile, the ledge/wall profile, and the normal approach profile.
		ProcesandoPerfil = false;
		bool EnAreaInterna = false;
		while(true)
		{
			if(!HaciendoBusqueda)
			{
				StopCoroutine("rutinaProcesamientoPerfil");
				break;
			}
			
			validaOrillasYPared(ref OrillaDetectada,ref ParedDetectada);
			//************* detecta si esta en limite interno
			
			if(EnLimiteInternoBusqueda())
			{
				EnAreaInterna = true;
				StopCoroutine("rutinaProcesamientoPerfil");
				ProcesandoPerfil = false;
				botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall, 0);
				this.currentActionProfile = getPerfilAccionMovimiento (AccionesLimiteBusquedaInterna);
				ProcesandoPerfil = true;
				StartCoroutine("rutinaProcesamientoPerfil",HeadingState.HeadingZero);
				while(true)
				{
					if(!EnLimiteInternoBusqueda())
					{
						break;
					}
					if(!ProcesandoPerfil)
					{
						break;
					}
					yield return new WaitForFixedUpdate();
				}
			}
			else
			{
				// Leaving the inner zone cancels the inner-limit profile so the approach profile
				// can start.
				if(EnAreaInterna)
				{
					EnAreaInterna = false;
					StopCoroutine("rutinaProcesamientoPerfil");
					ProcesandoPerfil = false;
				}
				// At a ledge or wall, any running profile is cut off, the edge profile plays
				// toward the current heading, and the stored heading is flipped once it finishes.
				if(OrillaDetectada || ParedDetectada)
				{
					if(ProcesandoPerfil)
					{
						StopCoroutine("rutinaProcesamientoPerfil");
						ProcesandoPerfil = false;
					}
					botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall, 0);
					this.currentActionProfile = getPerfilAccionMovimiento (AccionesOrillaBusqueda);
					ProcesandoPerfil = true;
					StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
					while(true)
					{
						if(!ProcesandoPerfil)
						{
							if(DireccionActualMovimiento == HeadingState.HeadingLeft)
							{
								DireccionActualMovimiento = HeadingState.HeadingRight;
							}
							else
							{
								DireccionActualMovimiento = HeadingState.HeadingLeft;
							}
							break;
						}
						yield return new WaitForFixedUpdate();
					}
				}
				else if(!ProcesandoPerfil)
				{
					this.currentActionProfile = getPerfilAccionMovimiento (AccionesParaBusqueda);
					ProcesandoPerfil = true;
					StartCoroutine("rutinaProcesamientoPerfil",HeadingState.HeadingZero);
				}
				
			}
			//*************
			yield return new WaitForFixedUpdate();
		}
	}
	IEnumerator Procesa_patrullajeFisico()
	{
		// Physical patrol has no area limits and turns only at ledges and walls.
		ProcesandoPerfil = false;
		while(true)
		{
			if(!HaciendoPatrullaje)
			{
				StopCoroutine("rutinaProcesamientoPerfil");
				break;
			}
			
			validaOrillasYPared(ref OrillaDetectada,ref ParedDetectada);
			
			if(OrillaDetectada || ParedDetectada)
			{

				StopCoroutine("rutinaProcesamientoPerfil");
				ProcesandoPerfil = false;
				botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall, 0);
				// At a ledge, the edge profile plays first and the heading flips afterwards. At a
				// wall, the body turns at once through CambiarDireccion and the loop waits for the
				// turn to finish.
				if(!ParedDetectada)
				{
					this.currentActionProfile = getPerfilAccionMovimiento (AccionesOrillaPatrullaje);
					ProcesandoPerfil = true;
					StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
					while(true)
					{
						if(!ProcesandoPerfil)
						{
							if(DireccionActualMovimiento == HeadingState.HeadingLeft)
							{
								DireccionActualMovimiento = HeadingState.HeadingRight;
							}
							else
							{
								DireccionActualMovimiento = HeadingState.HeadingLeft;
							}
							break;
						}
						yield return new WaitForFixedUpdate();
					}

				}
				else
				{
					if(DireccionActualMovimiento == HeadingState.HeadingLeft)
					{
						DireccionActualMovimiento = HeadingState.HeadingRight;
						StartCoroutine("CambiarDireccion",HeadingState.HeadingRight);
					}
					else
					{
						DireccionActualMovimiento = HeadingState.HeadingLeft;
						StartCoroutine("CambiarDireccion",HeadingState.HeadingLeft);
					}
					while(true)
					{
						if(!procesandoCambioDireccion)
						{
							break;
						}
						yield return new WaitForFixedUpdate();
					}
				}
			}
			// Once nothing is playing, the detection flags are cleared and a patrol movement
			// profile is played toward the stored heading.
			if(!ProcesandoPerfil)
			{
				OrillaDetectada = false;
				ParedDetectada = false;
				this.currentActionProfile = getPerfilAccionMovimiento (AccionesMovimientoPatrullaje);
				ProcesandoPerfil = true;
				StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	IEnumerator ProcesaPatrullajeArea()
	{
		ProcesandoPerfil = false;
		bool LimiteAlcanzado = false;
		while(true)
		{
			if(!HaciendoPatrullaje)
			{
				StopCoroutine("rutinaProcesamientoPerfil");
				break;
			}
			// The position is refreshed here because this loop compares it with the patrol limits
			// on every step.
			miPosX = botController.body.transform.position.x;
			validaOrillasYPared(ref OrillaDetectada,ref ParedDetectada);
			// A limit counts only in the direction of travel, so a body that starts outside the
			// window on the side it is leaving is not stopped.
			if(DireccionActualMovimiento == HeadingState.HeadingLeft && miPosX<=limiteIzquierda)
			{
				LimiteAlcanzado = true;
			}
			else if(DireccionActualMovimiento == HeadingState.HeadingRight && miPosX>=limiteDerecha)
			{
				LimiteAlcanzado = true;
			}
			if(LimiteAlcanzado || OrillaDetectada || ParedDetectada)
			{

				StopCoroutine("rutinaProcesamientoPerfil");
				ProcesandoPerfil = false;
				botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall, 0);
				if(!ParedDetectada)
				{
					this.currentActionProfile = getPerfilAccionMovimiento (AccionesOrillaPatrullaje);
					ProcesandoPerfil = true;
					StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
					while(true)
					{
						if(!ProcesandoPerfil)
						{
							if(DireccionActualMovimiento == HeadingState.HeadingLeft)
							{
								DireccionActualMovimiento = HeadingState.HeadingRight;
							}
							else
							{
								DireccionActualMovimiento = HeadingState.HeadingLeft;
							}
							break;
						}
						yield return new WaitForFixedUpdate();
					}
			
				}
				else
				{
					if(DireccionActualMovimiento == HeadingState.HeadingLeft)
					{
						DireccionActualMovimiento = HeadingState.HeadingRight;
						StartCoroutine("CambiarDireccion",HeadingState.HeadingRight);
					}
					else
					{
						DireccionActualMovimiento = HeadingState.HeadingLeft;
						StartCoroutine("CambiarDireccion",HeadingState.HeadingLeft);
					}
					while(true)
					{
						if(!procesandoCambioDireccion)
						{
							break;
						}
						yield return new WaitForFixedUpdate();
					}
				}
			}
			// LimiteAlcanzado stays set until a new movement profile starts, so the turn runs only
			// once per limit hit.
			if(!ProcesandoPerfil)
			{
				OrillaDetectada = false;
				LimiteAlcanzado = false;
				this.currentActionProfile = getPerfilAccionMovimiento (AccionesMovimientoPatrullaje);
				ProcesandoPerfil = true;
				StartCoroutine("rutinaProcesamientoPerfil",DireccionActualMovimiento);
			}
			yield return new WaitForFixedUpdate();
		}
		yield return null;
	}
	IEnumerator CambiarDireccion(HeadingState direccion)
	{
		// Holds the axis toward the new side, releases it half way, and ends after the number of
		// frames AccelerationToFrames returns for axis movement. totalCiclos/2 is integer
		// division, so with 7 frames the stop is sent at cycle 3 and the loop ends at cycle 7. The
		// heading is stored only at the end.
		procesandoCambioDireccion = true;
		if(direccion == HeadingState.HeadingLeft)
		{
			botController.sendToInput(InputAction.AxisMovementLeft, 0f, false, ActionHeading.HaciaRandall, 0);
		}
		else
		{
			botController.sendToInput(InputAction.AxisMovementRight, 0f, false, ActionHeading.HaciaRandall, 0);
		}
		int ciclos = 0;
		int totalCiclos = botController.AccelerationToFrames (InputAction.AxisMovement);
		while(true)
		{
			if(ciclos == Mathf.Ceil(totalCiclos/2))
			{
				botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall, 0);
			}
			if(ciclos == totalCiclos)
			{
				break;
			}
			ciclos++;
			yield return new WaitForFixedUpdate();
		}
		DireccionActualMovimiento = direccion;
		procesandoCambioDireccion = false;
	}
	IEnumerator ProcedimientoIdle()
	{
		// Runs while idle is active. It keeps facing Randall or follows PerfilDirecciones, and
		// keeps replaying the idle movement profile without a forced direction.
		float tiempoParaCambiarDireccion = 0f;
		int currentHeadingItem = -1;
		currentActionProfile = null;
		ProcesandoPerfil=false;
		while(true)
		{
			if(!HaciendoIdle)
			{
				StopCoroutine("rutinaProcesamientoPerfil");
				break;
			}
			if (SiempreViendoHaciaRandall)
			{
				// A turn starts only when facing differs from Randall's side and no other turn is
				// running.
				if(myBodyController.direction != DireccionRelativaDeRandall && !procesandoCambioDireccion)
				{
					if(DireccionRelativaDeRandall == -1)
					{
						StartCoroutine("CambiarDireccion",HeadingState.HeadingLeft);
					}
					else
					{
						StartCoroutine("CambiarDireccion",HeadingState.HeadingRight);
					}
				}
			}
			else
			{
				// Steps cyclically through the direction list, loading each entry's seconds when
				// the timer runs out. Example: entries (Left, 2 s) and (Right, 3 s) run index 0
				// for 2 s, then index 1 for 3 s, then wrap to index 0.
				if(tiempoParaCambiarDireccion<=0)
				{
					currentHeadingItem ++;
					if(currentHeadingItem == PerfilDirecciones.Count)
					{
						currentHeadingItem = 0;
					}
					tiempoParaCambiarDireccion = PerfilDirecciones[currentHeadingItem].Segundos;
					if(myBodyController.direction != (int)PerfilDirecciones[currentHeadingItem].Direccion && !procesandoCambioDireccion)
					{
						StartCoroutine("CambiarDireccion",PerfilDirecciones[currentHeadingItem].Direccion);
					}
				}
				tiempoParaCambiarDireccion -=Time.fixedDeltaTime;
			}
			if(!ProcesandoPerfil)
			{
				this.currentActionProfile = getPerfilAccionMovimiento (AccionesIdle);
				ProcesandoPerfil = true;
				StartCoroutine("rutinaProcesamientoPerfil",HeadingState.HeadingZero);
			}
			yield return new WaitForFixedUpdate();
		}
	}
	/// <summary>
	/// las accion es en si pasos tal y como (giro,caminar,saltar...)Solo se envia lo que sucede en esos pasos.
	/// </summary>
	/// <param name="DireccionObligada">DireccionObligada. IMPORTANTE El uso de esta mmisma coroutine para diferentes condiciones en esta ultima direccion obliga a las coroutines involucradas a que no solo sean secuencialmente independientes, iniciando algunas a sea solo cuando la otra termina o dependiendo de un proceso lento. por ejemplo cambiarDireccion es totalmente independiente, pues cada espera hasta el final para prender la nueva senal.</param>
	IEnumerator rutinaProcesamientoPerfil(HeadingState DireccionObligada = HeadingState.HeadingZero)
	{
		// With no profile or no action list, the flag is cleared at once so the caller picks again
		// on its next step.
		float secondsTotal = 0f;
		if(this.currentActionProfile == null || this.currentActionProfile.AccionesEnPerfil == null)
		{
			this.ProcesandoPerfil = false;
			yield break;

		}
		for (int i = 0; i < currentActionProfile.AccionesEnPerfil.Count; i++) {
			currentAccionMovimiento = currentActionProfile.AccionesEnPerfil [i];
			InputAction accion = currentAccionMovimiento.ActionType;
			int _wonkieID = currentAccionMovimiento.WonkieID;
			ActionHeading direcc = currentAccionMovimiento.DireccionParaAccion;

			// A forced direction turns generic movement into its left or right variant and fixes
			// the heading of back walks and back dashes.
			if(DireccionObligada != HeadingState.HeadingZero)
			{
				switch(accion)
				{

				case InputAction.AxisMovement:
					accion = InputAction.AxisMovementRight;
					if(DireccionObligada == HeadingState.HeadingLeft)
					{
						accion = InputAction.AxisMovementLeft;
					}
					break;
				case InputAction.Walk:
					accion = InputAction.WalkRight;
					if(DireccionObligada == HeadingState.HeadingLeft)
					{
						accion = InputAction.WalkLeft;
					}
					break;
				case InputAction.BackWalk:
				case InputAction.BackDash:
					direcc = ActionHeading.Derecha;
					if(DireccionObligada == HeadingState.HeadingLeft)
					{
						direcc = ActionHeading.Izquierda;
					}
					break;
				}
			}
			// A stop action with a heading taps the horizontal axis for one frame to turn when the
			// target side differs from the current facing, updates the stored heading, and waits
			// one step.
			if(accion == InputAction.AxisMovementStop)
			{
				bool cambiaDir = false;
				float myDir = myBodyController.direction;
				switch(direcc)
				{
				case ActionHeading.Derecha:
					if(myDir == -1)
					{
						cambiaDir = true;
					}
					break;
				case ActionHeading.DireccionOpuesta:
					cambiaDir = true;
					break;
				case ActionHeading.HaciaRandall:
					if(myDir != (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform))
					{
						cambiaDir = true;
					}
					break;
				case ActionHeading.Izquierda:
					if(myDir == 1)
					{
						cambiaDir = true;
					}
					break;
				case ActionHeading.OpuestoARandall:
					if(myDir == (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform))
					{
						cambiaDir = true;
					}
					break;

				}
				if(cambiaDir)
				{
					if(myDir == -1)
					{
						myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
						DireccionActualMovimiento = HeadingState.HeadingRight;
					}else {
						myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
						DireccionActualMovimiento = HeadingState.HeadingLeft;
					}
					yield return new WaitForFixedUpdate();
				}
			}
			// Before a Wonkie action both axes stop, then the routine waits the frames
			// AccelerationToFrames returns for the previous action.
			if (accion == InputAction.Wonkie) {
				int framesTotal = 0;
				int framesToWait = botController.AccelerationToFrames (PreviousAction);
				botController.sendToInput (InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall, 0);
				while (true) {
					if (framesTotal >= framesToWait) {
						break;
					}
					yield return new WaitForFixedUpdate ();
					framesTotal++;
				}
			}
			// sendToInput returns the resulting direction; a return of 1 makes left the opposite
			// heading, and any other value makes it right.
			float direccResultante = botController.sendToInput (accion, currentAccionMovimiento.SecondsForAction, false, direcc, _wonkieID);
			float _secondsForAcion = currentAccionMovimiento.SecondsForAction;
			secondsTotal = 0f;
			bool orillaDetectada = false;
			bool paredDetectada = false;
			ActionHeading direccOpuesta = ActionHeading.Derecha;
			if(direccResultante == 1)
			{
				direccOpuesta = ActionHeading.Izquierda;
			}
			bool direccModificada = false;
			// Holds for the action's seconds, counted in fixed steps, and sends the same action
			// once in the opposite heading on the first ledge or wall. Actions of 0 seconds send
			// and move on within the same step.
			while(true)
			{
				validaOrillasYPared(ref orillaDetectada,ref paredDetectada);
				if(!direccModificada)
				{
					if(orillaDetectada || paredDetectada)
					{
						direccModificada = true;
						botController.sendToInput(accion,currentAccionMovimiento.SecondsForAction,false,direccOpuesta,_wonkieID);
					}
				}
				if(secondsTotal>=_secondsForAcion)
				{
					break;
				}
				yield return new WaitForFixedUpdate();

				secondsTotal += Time.fixedDeltaTime;
			}
			// Stored for the next Wonkie wait, which may happen in the next profile.
			PreviousAction = accion;
		}
		this.ProcesandoPerfil = false;
	}

	/// <summary>
	/// Evalua el cambio de direccion, retorna true cuando decide hacerlo
	/// </summary>
	/// <param name="desdedonde">Desdedonde.</param>
	bool evaluaCambioDireccion (string desdedonde)
	{
		bool volteando = false;
		// Turns only while underground. Facing left, the threshold is posXLimiteTrasero minus the
		// scaled rear limit. Example: Trasero 10, limit 5 and 0.6 give 7, so Randall at x 8 makes
		// the body tap right.
		if(myBodyController.spiderUnderGround)
		{

			float limiteParaInvertir;
			if(myBodyController.direction == -1)
			{
				limiteParaInvertir = posXLimiteTrasero - (LimiteAreaBusquedaTrasero * PorcentajePosteriorParaVoltear);
				if(posXRandall> limiteParaInvertir)
				{
					myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
					DireccionActualMovimiento = HeadingState.HeadingRight;
					volteando = true;
				}
			}
			else
			{
				limiteParaInvertir = posXLimiteTrasero + (LimiteAreaBusquedaTrasero * PorcentajePosteriorParaVoltear);
				if(posXRandall <limiteParaInvertir)
				{
					myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
					DireccionActualMovimiento = HeadingState.HeadingLeft;
					volteando = true;

				}
			}
		}
		return volteando;
	}

	PerfilAccionMovimiento getPerfilAccionMovimiento(List<PerfilAccionMovimiento> lista)
	{
		// Weighted pick over PorcentajeSeleccion. The cursor is drawn in [0, total) and the first
		// entry whose running sum is at least the cursor wins. Example: weights 30 and 70 give
		// cursor 0–99; cursors 0–30 pick the first entry and 31–99 the second. An empty list
		// returns null.
		PerfilAccionMovimiento temp = null;
		int totalProbabilidades = 0;
		for(int i =0;i<lista.Count;i++)
		{
			totalProbabilidades += lista[i].PorcentajeSeleccion;
		}
		int cursor = UnityEngine.Random.Range (0, totalProbabilidades);
		totalProbabilidades = 0;
		for(int i =0;i<lista.Count;i++)
		{
			totalProbabilidades += lista[i].PorcentajeSeleccion;
			if(cursor<=totalProbabilidades)
			{
				temp = lista[i];
				break;
			}
		}
		return temp;
	}


	IEnumerator distribuyeAccionesAtaque()
	{
		// _isAttacking keeps FixedUpdate out of search, patrol and idle until this routine ends.
		_isAttacking = true;
		if(accionesDeAtaque == null || accionesDeAtaque.AccionesEnPerfil == null)
		{
			_isAttacking = false;
			yield break;
		}

		// A local copy is kept so the loop keeps playing this profile even though the shared field
		// can be replaced by an interruption.
		PerfilAccionAtaque _accionesDeAtaque = accionesDeAtaque;
		// Active sensors flagged to switch off on start, and the sensor that triggered this
		// profile, are switched off and their slots cleared, so FixedUpdate no longer offers the
		// same range.
		for(int i =0; i < botController.ProximitySensorCollection.Count; i++)
		{
			BotSensorProximity _proximity = botController.ProximitySensorCollection[i];
			if(_proximity.gameObject.activeSelf)
			{
				if(_proximity.DesactivarAlIniciarComportamiento || _proximity.SensorID == accionesDeAtaque.SensorID)
				{
					_proximity.gameObject.SetActive(false);
					_activeProximity[_proximity.SensorID] = false;
					listaPerfiles[_proximity.SensorID]= null;
				}
			}
		}

		// If a higher-priority profile was buffered before the first action, it becomes current
		// and the routine restarts itself by name. StartCoroutine runs the new instance up to its
		// first yield before this one exits.
		if(InterrumpirAccion)
		{
			accionesDeAtaque = bufferAccionesDeAtaque;
			bufferAccionesDeAtaque = null;
			InterrumpirAccion = false;
			_isAttacking = false;
			StartCoroutine("distribuyeAccionesAtaque");
			yield break;
		}




		distributorFree = true;
		int totalAcciones = _accionesDeAtaque.AccionesEnPerfil.Count;
		for(int cursor = 0; cursor < totalAcciones; cursor++)
		{
			//posible interrupcion de accion
			if(InterrumpirAccion)
			{
				accionesDeAtaque = bufferAccionesDeAtaque;
				bufferAccionesDeAtaque = null;
				InterrumpirAccion = false;
				_isAttacking = false;
				StartCoroutine("distribuyeAccionesAtaque");
				yield break;
			}
			AccionMovimiento accion =  _accionesDeAtaque.AccionesEnPerfil[cursor];
			switch(accion.ActionType)
			{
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
			case InputAction.SpecialButton:
				// Attack inputs face Randall, then run in processAttack while this loop waits on
				// distributorFree.
				myBodyController.direction = (int)EncounterController.Instance.LookTowardsRandall (botController.body.transform);
				distributorFree = false;
				StartCoroutine("processAttack", accion);
				while(true)
				{
					if(distributorFree)
					{
						break;
					}
					yield return new WaitForFixedUpdate();
				}
				continue;
			}
			if (accion.ActionType == InputAction.Wonkie) {
				int framesTotal = 0;
				int framesToWait = botController.AccelerationToFrames (PreviousAction);
				botController.sendToInput (InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall, 0);
				while (true) {
					if (framesTotal >= framesToWait) {
						break;
					}
					yield return new WaitForFixedUpdate ();
					framesTotal++;
				}
			}
			float direccResultante = botController.sendToInput (accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, accion.WonkieID);

			PreviousAction = accion.ActionType;

			float secondsTotal = 0f;
			float _secondsForAction = accion.SecondsForAction;
			bool orillaDetectada = false;
			bool paredDetectada = false;
			ActionHeading direccOpuesta = ActionHeading.Derecha;
			if(direccResultante == 1)
			{
				direccOpuesta = ActionHeading.Izquierda;
			}
			bool direccModificada = false;

			while(true)
			{
				validaOrillasYPared(ref orillaDetectada, ref paredDetectada);
				//si no termina en ground, puede tener que cambiar de direccion
				if(!accion.StopsOnGrounded && accion.ActionType!= InputAction.DashButton && !direccModificada)
				{
					if(orillaDetectada || paredDetectada)
					{
						direccModificada = true;//solo permite un cambio de direccion
						botController.sendToInput(accion.ActionType,accion.SecondsForAction,false,direccOpuesta,accion.WonkieID);
					}
				}
				// Movement-type actions end as soon as an interruption is pending; attacks and
				// other actions run their full time.
				if(InterrumpirAccion && (
					accion.ActionType == InputAction.AxisMovement || 
					accion.ActionType == InputAction.AxisMovementLeft || 
					accion.ActionType == InputAction.AxisMovementRight || 
					accion.ActionType == InputAction.AxisMovementStop ||
					accion.ActionType == InputAction.Walk ||
					accion.ActionType == InputAction.BackWalk ||
					accion.ActionType == InputAction.WalkLeft ||
					accion.ActionType == InputAction.WalkRight ||
					accion.ActionType == InputAction.Wonkie ||
					accion.ActionType == InputAction.NoButton
				)) {

					break;


				}
				if(secondsTotal>=_secondsForAction) 
				{
					break;
				}

				yield return new WaitForFixedUpdate();
				secondsTotal +=Time.fixedDeltaTime;

			}

			// Actions flagged StopsOnGrounded also wait until the body lands.
			if(accion.StopsOnGrounded && !myBodyController.isGrounded)
			{
				while(true)
				{
					if(myBodyController.isGrounded)
					{
						break;
					}
					yield return new WaitForFixedUpdate();
				}

			}
		}
		// After the last action, the body presses toward the player's side, clears the attack
		// state and re-enables end-of-behaviour sensors, and only then releases FixedUpdate by
		// clearing _isAttacking.
		if(EncounterController.Instance.getPlayerRelativePosition(botController.body.transform) == -1)
		{
			botController.sendToInput (InputAction.AxisMovementLeft, 0f, false, ActionHeading.HaciaRandall, 0);
		}
		else
		{
			
			botController.sendToInput (InputAction.AxisMovementRight, 0f, false, ActionHeading.HaciaRandall, 0);
		}
		accionesDeAtaque =null;
		secondsToStartAttack = 0f;
		if(ActivateInterruptor)
		{
			ActivateInterruptor = false;
		}

		for(int n=0;n<this.botController.ProximitySensorCollection.Count;n++)
		{
			BotSensorProximity sensorProximity = botController.ProximitySensorCollection[n];
			if(sensorProximity.ActivarAlFinalizarComportamiento)
			{
				sensorProximity.gameObject.SetActive(true);

			}
		}
		_isAttacking = false;
	}
	private IEnumerator processAttack(AccionMovimiento accion)
	{
		InputControlObject inputObj = myIObj;
		// Flips facing to the player's side first, so forward and backward inputs are relative to
		// the player.
		if(EncounterController.Instance.getPlayerRelativePosition(botController.body.transform) != myBodyController.direction)
		{
			myBodyController.direction *= -1;
		}
		float myDirection = myBodyController.direction;
		bool testForEndOfHit = false;
		// Each directional attack taps its axis for one frame, waits a step, then presses the
		// plain button; backward taps away from the current facing and forward taps toward it.
		switch(accion.ActionType)
		{
		case InputAction.FierceBackwards:
			if(myDirection == -1)
			{
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
			}
			else
			{
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
			}
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown (InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.FierceForward:
			if(myDirection == 1)
			{
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
			}
			else
			{
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
			}
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown (InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.FierceUp:
			inputObj.SetVerticalAxis1Frame(UpDownState.UP);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown (InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.SpecialButtonUp:
			inputObj.SetVerticalAxis1Frame(UpDownState.UP);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown (InputAction.SpecialButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.FierceDown:
			inputObj.SetVerticalAxis1Frame(UpDownState.DOWN);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown (InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.JabBackwards:
			if(myDirection == -1)
			{
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
			}
			else
			{
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
			}
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown (InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.JabForward:
			if(myDirection == 1)
			{
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
			}
			else
			{
				inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
			}
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown (InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.JabUp:
			inputObj.SetVerticalAxis1Frame(UpDownState.UP);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown (InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		case InputAction.JabDown:
			inputObj.SetVerticalAxis1Frame(UpDownState.DOWN);
			yield return new WaitForFixedUpdate();
			inputObj.SetButtonDown (InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		default:
			// Any other action whose enum value is 100 or more gets neutral axes for one step and
			// is then pressed as its own button.
			if((int)accion.ActionType < 100)
			{
				yield break;
			}
			inputObj.SetVerticalAxis1Frame(UpDownState.ZERO);
			inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingZero);
			yield return new WaitForFixedUpdate();

			inputObj.SetButtonDown (accion.ActionType, 1, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		}
		testForEndOfHit = false;
		// Waits for FASE to become "active" and then empty, which marks the end of the hit, before
		// letting the distributor continue.
		while (true) {
			if (!testForEndOfHit && myBodyController.FASE == "active") {
				testForEndOfHit = true;
			}
			if (testForEndOfHit && myBodyController.FASE == string.Empty) {
				testForEndOfHit = false;
				break;
			}
			yield return new WaitForFixedUpdate();
		}

		distributorFree = true;

	}

	public override void SetSensor(sensorTypeEnumeration SensorType, bool state, PerfilAccionAtaque perfil)
	{
		// A different sensor type restarts the countdown, even when it reports the same state.
		if(sensorActivo != SensorType)
		{
			sensorActivo = SensorType;
			secondsToStartAttack = 0f;
		}
		// Calls that arrive before Start has built the lists are ignored.
		if(listaPerfiles == null)
		{
			return;
		}
		// Each sensor type maps to a fixed slot from 0 to 5; any other type changes nothing here.
		switch(SensorType)
		{
		case sensorTypeEnumeration.FirstRange:
			listaPerfiles[0] = perfil;
			_activeProximity[0] = state;
			break;
		case sensorTypeEnumeration.SecondRange:
			listaPerfiles[1] = perfil;
			_activeProximity[1] = state;
			break;
		case sensorTypeEnumeration.ThirdRange:
			listaPerfiles[2] = perfil;
			_activeProximity[2] = state;
			break;
		case sensorTypeEnumeration.FourthRange:
			listaPerfiles[3] = perfil;
			_activeProximity[3] = state;
			break;
		case sensorTypeEnumeration.FifthRange:
			listaPerfiles[4] = perfil;
			_activeProximity[4] = state;
			break;
		case sensorTypeEnumeration.SixthRange:
			listaPerfiles[5] = perfil;
			_activeProximity[5] = state;
			break;

		}
	}

	public override void catchedByShield()
	{
	}
	private void ChangeProfileInformation(PerfilPrefab_SearchAndAttack perfil)
	{
		// Loads the new profile's search and patrol data, then replaces every proximity sensor
		// with those described by the profile.
		UpdateProperties(perfil.BUSQUEDA,perfil.PATRULLAJE,false);
		int total = botController.ProximitySensorCollection.Count;
		int curso = 0;

		// The count is taken first and index 0 is removed each time, so every existing sensor is
		// destroyed.
		for (int i = 0; i < total; i++) {
			GameObject.Destroy (botController.ProximitySensorCollection [curso].gameObject);
			botController.ProximitySensorCollection.RemoveAt (curso);
		}
		botController.ContadorSensoresInterrupcion = 0;
		foreach (ObjetoPerfilAtaque objAtaque in perfil.ColeccionPerfiles) {
			// The sensor stays inactive while its components are added and configured, so
			// BotSensorProximity's Awake and OnEnable run only after its profile and controller
			// are set.
			GameObject newSensor = new GameObject ();
			newSensor.SetActive (false);
			newSensor.transform.parent = botController.SensorAnchor;
			newSensor.name = objAtaque.PerfilAtaque.SensorType.ToString();
			// The depth depends on mind control and is written back into the profile's own entry,
			// which the foreach over class instances allows.
			if (botController.EnemyUnderMindControl) {
				objAtaque.TriggerPosition.z = -0.2f;
			} else {
				objAtaque.TriggerPosition.z = -0.6f;
			}
			newSensor.transform.localPosition = objAtaque.TriggerPosition;
			objAtaque.TriggerScale.z = 1f;
			newSensor.transform.localScale = objAtaque.TriggerScale;
			// The non-kinematic, gravity-free rigidbody together with the trigger box gives the
			// sensor trigger events without it falling.
			newSensor.AddComponent<Rigidbody> ();
			newSensor.GetComponent<Rigidbody> ().useGravity = false;
			newSensor.GetComponent<Rigidbody> ().isKinematic = false;
			Vector3 colliderSize = new Vector3 (1f, 1f, 0.5f);
			newSensor.AddComponent<BoxCollider> ();
			newSensor.GetComponent<BoxCollider> ().size = colliderSize;
			newSensor.GetComponent<BoxCollider> ().isTrigger = true;
			newSensor.AddComponent<BotSensorProximity> ();
			BotSensorProximity behaviour = newSensor.GetComponent<BotSensorProximity> ();
			behaviour.PerfilPrefabAtaque = objAtaque.PerfilAtaque;
			// Interrupting sensors are counted again from zero; OnEnable reads this count.
			if (objAtaque.PerfilAtaque.InterrumpirCombo)
			{
				botController.ContadorSensoresInterrupcion++;
			}

			behaviour.SetProperties (this.botController);
			botController.ProximitySensorCollection.Add (behaviour);
			newSensor.SetActive (true);
		}
	}

}
