/*
 * Drives a flying enemy's AI from FixedUpdate. On each physics step it picks one mode: attack,
 * when a proximity sensor has registered an attack profile; stop and fire its cannon; search
 * toward Randall; patrol an area; or idle. It then starts the coroutine for that mode. Movement is
 * sent as input actions through the enemy controller's sendToInput, and timing comes from
 * weighted-random movement profiles run by rutinaProcesamientoPerfil. The Haciendo flags are
 * shared state: each loop coroutine exits when its flag drops, and StopCurrentCoroutines runs
 * before a switch. SetSensor fills per-range slots that FixedUpdate reads to choose and time an
 * attack, which distribuyeAccionesAtaque and processAttack then perform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Overrides DirectControl, setEnemigoMareado, ShutDownSystems, catchedByShield and SetSensor from
/// BehaviourSystemBase; the rest runs from Unity's Start, OnEnable, OnDisable, Update and
/// FixedUpdate callbacks and from coroutines mostly started by name, which matters because
/// StopCoroutine with a string stops only coroutines started with a string.
/// </summary>
public class BehaviourSystemVolante : BehaviourSystemBase
{
    
    /// <summary>
    /// DetectarOrillaAtaque hace que ejecute una rutina que valida la posición del personaje contra los límites de cada mapa y así
    /// no sale de los límites establecidos.
    /// </summary>
    public bool DetectarOrillaAtaque = false;

    /// <summary>
    /// Si SiempreViendoHaciaRandall es true, el boost ve hacia Randall no importa de que lado este y da vuelta.
    /// </summary>
    public bool SiempreViendoHaciaRandall = true;
    /// <summary>
    /// En caso de que SiempreViendoHaciaRandall sea false, este array define la cantidad de tiempo y la dirección hacia donde se dirige
    /// </summary>
    public List<DireccionXTiempo> PerfilDirecciones;

    /// <summary>
    /// En caso de llegar a una orilla durante la patrulla, esta lista define las acciones disponibles a utilizar
    /// </summary>
    public List<PerfilAccionMovimiento> AccionesOrilla;

    /// <summary>
    /// Horizontal bounds of the patrol area, written together by DeterminarAreaValidaParaPatrullaje
    /// and compared against miPosX by ProcesaPatrullajeArea to decide when an edge has been
    /// reached.
    /// </summary>
    private float limiteIzquierda;
    private float limiteDerecha;
    /// <summary>
    /// Becomes true once DeterminarAreaValidaParaPatrullaje has written limiteIzquierda and
    /// limiteDerecha.
    /// </summary>
    private bool areaDeterminada = false;  
    /// <summary>
    /// The step of currentActionProfile that rutinaProcesamientoPerfil is running now.
    /// </summary>
    AccionMovimiento currentAccionMovimiento;
    /// <summary>
    /// Handshake for movement profiles: callers set it true right before starting
    /// rutinaProcesamientoPerfil, the routine sets it false after its last step, and the search,
    /// patrol and idle loops poll it to know when to pick the next profile.
    /// </summary>
    bool ProcesandoPerfil = false;
    /// <summary>
    /// Profile read by rutinaProcesamientoPerfil; it must be assigned before that routine starts
    /// because the routine takes no profile argument.
    /// </summary>
    private PerfilAccionMovimiento currentActionProfile;

    /// <summary>
    /// ParedDetectada is refreshed by validaOrillasYPared from the body's side-collision state and
    /// read by the patrol and search loops to react to walls.
    /// </summary>
    bool OrillaDetectada = false;
    bool ParedDetectada = false;

    /// <summary>
    /// True while a CambiarDireccion coroutine is running; ProcedimientoIdle checks it so it does
    /// not start a second turn on top of one in progress.
    /// </summary>
    bool procesandoCambioDireccion = false;

    /// <summary>
    /// Cannon on this GameObject, fetched in OnEnable and used by OnDisable, Update,
    /// setEnemigoMareado and the shooting routines.
    /// </summary>
    EnemigoVolador_Cannon MyGun;
    /// <summary>
    /// Seconds counted by timerToStartShooting toward SecondsBetweenBurst.
    /// </summary>
    float currentTimeToFire;

    /// <summary>
    /// Index of the next delay in SecondsBetweenBurstList; timerToStartShooting advances it by one
    /// per burst and wraps it to zero at the end of the array.
    /// </summary>
    int StartBurstList = 0; 
    /// <summary>
    /// Delays between bursts, used in turn; Start and timerToStartShooting index it directly, so it
    /// needs at least one entry.
    /// </summary>
    public float[] SecondsBetweenBurstList;
    /// <summary>
    /// Set by timerToStartShooting when its delay has elapsed; FixedUpdate turns it into a
    /// StopAndShootWeapon run only while the search routine is active.
    /// </summary>
    bool StartShootingGun = false;
    /// <summary>
    /// Pause after a burst before the next delay starts, counted in physics steps.
    /// </summary>
    public float SecondsIdleAfterBurst = 1f;
    /// <summary>
    /// Current delay; timerToStartShooting overwrites it from SecondsBetweenBurstList each time it
    /// starts, so this initial value is replaced before it is compared.
    /// </summary>
    private float SecondsBetweenBurst = 3.5f;
    /// <summary>
    /// Time after a manual shot in Update before another can be fired.
    /// </summary>
    public float secondsCoolDownGun = 2f;
    /// <summary>
    /// Blocks a second manual shot until gunUnderControlCooldown clears it or control returns to
    /// the AI.
    /// </summary>
    bool shootingGunUnderControl;

    public bool DistribuirVersionOriginal = true;

    /// <summary>
    /// Vertical band above Randall's Y used while searching: limiteInfY and limiteSupY are the full
    /// band, and the _usado pair is what ajusteVertical receives, which may be a narrowed random
    /// slice of it.
    /// </summary>
    private float limiteInfY;
    private float limiteSupY;
    private float limiteInfY_usado;
    private float limiteSupY_usado;

    /// <summary>
    /// Flight component on the body; its ColisionLateral flag is the wall signal read by
    /// validaOrillasYPared, and OnEnable destroys the GameObject if it is absent.
    /// </summary>
    movesVolador movesVoladorComponent;

    #region DefenseOfNool

    /// <summary>
    /// Closer-range attack profile found by FixedUpdate while another attack is running;
    /// distribuyeAccionesAtaque swaps it in when InterrumpirAccion is set and then clears both.
    /// </summary>
    PerfilAccionAtaque bufferAccionesDeAtaque;
    private bool InterrumpirAccion;

    #endregion DefenseOfNool

    // Use this for initialization
    /// <summary>
	/// Volante pone en marcha la IA definida. 
	/// </summary>
    private void Awake()
    {
    }

	/// <summary>
	/// Runs once, after the first OnEnable and before the first FixedUpdate; it builds the
	/// per-range lists that FixedUpdate indexes and caches the body controller and input object, so
	/// FixedUpdate relies on it having run.
	/// </summary>
	void Start () 
    {

        // Unity's integer Random.Range excludes its upper bound, so the first delay index falls in
        // 0 to Length - 2; with four delays the start is 0, 1 or 2, and later bursts then cycle
        // through all four.
        StartBurstList = Random.Range(0, (SecondsBetweenBurstList.Length - 1));

        // Applies PerfilPrefabBusqueda and PerfilPrefabPatrullaje through UpdateProperties before
        // the range lists are built.
        UpdateProperties(PerfilPrefabBusqueda, PerfilPrefabPatrullaje, true); 

        
        #region Nool's Defense
            // One range per RangeTriggered value; this count sizes _activeProximity and
            // listaPerfiles and bounds every loop over them, and since SetSensor writes fixed
            // slots 0 to 5 the enum needs at least six values for those writes to stay in range.
            totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
        #endregion

        #region NoolsAttackProcedure

        // Parallel lists indexed by range: a true flag means that range's sensor is triggered and
        // the matching slot holds the attack profile it supplied; every slot starts as false and
        // null.
        _activeProximity = new List<bool>();
        listaPerfiles = new List<PerfilAccionAtaque>();

        for (int i = 0; i < totalRanges; i++)
        {
            _activeProximity.Add(new bool());
            _activeProximity[i] = false;

            listaPerfiles.Add(null);
            listaPerfiles[i] = null;
        }
        #endregion

        #region DuplasDeAgua
            // With no direction entries ProcedimientoIdle would have nothing to cycle through, so
            // idle falls back to facing Randall.
            if (PerfilDirecciones.Count == 0)
            {
                SiempreViendoHaciaRandall = true;
            }

            // Physical patrol does not use an area, so both sizes are zeroed.
            if (PatrullajeFisico)
            {
                AreaDePatrullaje = 0;
                AreaDePatrullajeMinimo = 0;
            }
 
        #endregion DuplasDeAgua

            botController = GetComponent<EnemyStateControllerBase>();
            // The body controller and its input object are cached only here, so FixedUpdate,
            // Update and DirectControl depend on Start having run.
            myBodyController = botController.bodyController;
            myIObj = myBodyController.IObj;
            // Widens the free corner area by the distance the controller needs to decelerate from
            // axis movement; Start runs once per component, so the distance is added once.
            AreaLibreEnEsquina += botController.DistanceForDeceleration(InputAction.AxisMovement);

            sensorActivo = sensorTypeEnumeration.NoRange;

	}

    /// <summary>
    /// Resets all attack, shooting and behaviour state so the next OnEnable begins from a reset
    /// state; Unity calls OnEnable before OnDisable, so MyGun has been fetched by then.
    /// </summary>
    void OnDisable()
    {
        MyGun.StopShooting();

        #region NoolsAttackProcedure

            totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;

            if (_activeProximity != null && listaPerfiles != null)
            {
                // Clears every range slot; the null check covers a disable before Start built the
                // lists.
                for (int i = 0; i < totalRanges; i++)
                {
                    _activeProximity[i] = false; listaPerfiles[i] = null;
                }
            }

            #region DefenseOfNool

            currentTimeToFire = 0;

            ShootingGun = false;
            StartShootingGun = false;
            // Stops every coroutine on this behaviour, including CambiarDireccion and
            // frenoVertical, which StopCurrentCoroutines leaves running.
            StopAllCoroutines();
            procesandoCambioDireccion = false;
            HaciendoBusqueda = false;
            HaciendoPatrullaje = false;
            HaciendoIdle = false;
            
            _isInRange = false;
            _isAttackingVolante = false;
            _iniciadoConteoParaAtaque = false;
            accionesDeAtaque = null;
            sensorActivo = sensorTypeEnumeration.NoRange;
            StartTimer = false;

            // -1 marks no range selected.
            currentRange = -1;

            // Turns off every proximity sensor; OnEnable decides again which ones come back on.
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity obj = botController.ProximitySensorCollection[i];
                obj.gameObject.SetActive(false);
            }

            #endregion DefenseOfNool
        #endregion NoolsAttackProcedure
    }

    /// <summary>
    /// CuandoSea activado, por lo general se envia desde la máquina de estados del enemigo ya que esta desabilitiado.
    /// </summary>
    void OnEnable()
    {

        // Fetched on every enable because OnDisable and the shooting code use MyGun, and the wall
        // checks use movesVoladorComponent.
        botController = GetComponent<EnemyStateControllerBase>();
        
        MyGun = GetComponent<EnemigoVolador_Cannon>();
        movesVoladorComponent = botController.body.GetComponent<movesVolador>();

        // Without a flight component the whole enemy GameObject is destroyed; Unity carries out
        // the destruction at the end of the frame, so the sensor setup below still runs in this
        // call.
        if (movesVoladorComponent == null)
        {
            Destroy(this.gameObject);
        }

        #region NoolsAttackProcedure

        // Interrupter mode switches on only the sensors flagged InterrumpirCombo and turns all
        // others off; if no sensor carries that flag, the mode is dropped and the normal setup
        // below runs instead.
        if (ActivateInterruptor)
        {
            int subTotalActivatedInterruptors = 0;
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity obj = botController.ProximitySensorCollection[i];

                if (obj.InterrumpirCombo)
                {
                    subTotalActivatedInterruptors++;

                    obj.gameObject.SetActive(true);
                }
                else
                {
                    obj.gameObject.SetActive(false);
                }
            }
            if (subTotalActivatedInterruptors == 0)
            {
                ActivateInterruptor = false;
            }
        }
        // In normal mode, interrupt sensors are switched off and sensors flagged
        // ActivarAlFinalizarComportamiento are switched on. Sensors with neither flag keep their
        // current active state.
        if (ActivateInterruptor == false)
        {
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity obj = botController.ProximitySensorCollection[i];

                if (obj.InterrumpirCombo)
                {
                    obj.gameObject.SetActive(false);
                }
                else
                {
                    if (obj.ActivarAlFinalizarComportamiento)
                    {
                        obj.gameObject.SetActive(true);
                    }
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Anula la IA
    /// </summary>
    public override void DirectControl()
    {
        // Acts only when the body is player-controlled: clears every behaviour flag and stops all
        // coroutines so the AI sends no input while the player steers; FixedUpdate also returns
        // early in that case.
        if (myBodyController.PLAYERCONTROLLED == true)
        {

            HaciendoBusqueda = false;
            HaciendoPatrullaje = false;
            HaciendoAtaque = false;
            HaciendoIdle = false;

            StopAllCoroutines();
        }
    }

    void Update()
    {
        // Manual firing applies only under player control; otherwise the lock is released so the
        // gun is ready when control is taken.
        if (myBodyController.PLAYERCONTROLLED == false)
        {
            if (shootingGunUnderControl)
            {
                shootingGunUnderControl = false;
            }
            return;
        }


        // A jab press fires once when the cannon is idle and the cooldown is not running; Invoke
        // clears the lock by method name after secondsCoolDownGun, two seconds with the default.
        if (myIObj.ButtonValueDown_jab && MyGun.GunActive == false && shootingGunUnderControl == false)
        {
            shootingGunUnderControl = true;
            MyGun.Shoot(1);

            Invoke("gunUnderControlCooldown", secondsCoolDownGun);
        }
    }

    /// <summary>
    /// Target of the Invoke in Update; the name string there must match this method.
    /// </summary>
    void gunUnderControlCooldown()
    {
        shootingGunUnderControl = false;
    }


    /// <summary>
    /// true stops the cannon and performs the same reset as OnDisable, except that it uses
    /// StopCurrentCoroutines, so only the named behaviour routines stop and a stop input is sent;
    /// false restores the normal sensor setup. FixedUpdate reads EnemigoMareado to make a dizzy,
    /// uncontrolled enemy sink.
    /// </summary>
    public override void setEnemigoMareado(bool state)
    {
        if (state)
        {
            if (MyGun != null)
            {
                MyGun.StopShooting();
            }

        #region NoolsAttackProcedure

            totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
        
            if (_activeProximity != null && listaPerfiles != null)
            {
                for (int i = 0; i < totalRanges; i++)
                {
                    _activeProximity[i] = false; listaPerfiles[i] = null;
                }
            }

        #region DefenseOfNool

            currentTimeToFire = 0;

            ShootingGun = false;
            StartShootingGun = false;
            StopCurrentCoroutines();
            HaciendoBusqueda = false;
            HaciendoPatrullaje = false;
            HaciendoIdle = false;

            _isInRange = false;
            _isAttackingVolante = false;
            _iniciadoConteoParaAtaque = false;
            accionesDeAtaque = null;
            sensorActivo = sensorTypeEnumeration.NoRange;
            ProcesandoPerfil = false; 
            StartTimer = false;

            currentRange = -1;

        #endregion DefenseOfNool
        #endregion NoolsAttackProcedure

        }
        else
        {
            // Recovery before OnEnable fetched the controller returns here, leaving EnemigoMareado
            // unchanged.
            if (botController == null)
            {
                return;
            }

        #region NoolsAttackProcedure

            // Applies the same sensor rules as the normal branch of OnEnable.
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity obj = botController.ProximitySensorCollection[i];
                
                if (obj.InterrumpirCombo)
                {
                    obj.gameObject.SetActive(false);
                }
                else
                {
                    if (obj.ActivarAlFinalizarComportamiento)
                    {
                        obj.gameObject.SetActive(true);
                    }
                }
            }

        #endregion
        }
        EnemigoMareado = state;

    }

    /// <summary>
    /// Stops all coroutines but leaves the behaviour flags set, so FixedUpdate does not restart the
    /// routines whose Haciendo flag is still true.
    /// </summary>
    public override void ShutDownSystems()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Decision loop run once per physics step. The early checks come in order: encounter present,
    /// not moving from idle to controlled, dizzy sinking, controllable but not mind-controlled,
    /// player control, awareness, and firing in progress. After them, attack, shooting, search,
    /// patrol and idle are tried in that priority. Each starts its routine once and relies on its
    /// Haciendo flag to avoid restarting.
    /// </summary>
    void FixedUpdate()
    {
        if (EncounterController.Instance.currentEncounterObject == null)
        {
            return;
        }

        if (botController.MovingFromIdleToControlled)
        {
            return;
        }

        // A dizzy enemy that the player does not control is pushed down on every step and nothing
        // else runs.
        if (EnemigoMareado == true && myBodyController.PLAYERCONTROLLED == false)
        {
            botController.sendToInput(InputAction.VerticalAxisDown, 0f, false, ActionHeading.HaciaRandall);
        }
        else
        {
            // An enemy that can be controlled but is not under mind control stops everything and
            // waits.
            if (botController.CanBeControlled == true && botController.EnemyUnderMindControl == false)
            {
                StopAllCoroutines();
                return;
            }

            if (myBodyController.PLAYERCONTROLLED == true)
            {
                return;
            }

            // Leaving the active awareness state disables the behaviour, which triggers OnDisable
            // and its full reset.
            if (botController.generalState != AwarenessLevel.EnemyActive)
            {
                enabled = false;
                return;
            }

            if (ShootingGun == true)
            {
                return; // Siga disparando.
            }

            #region DefenseOfNool

            DeterminarDistanciaYDireccion();
            
            // Tomar distintas decisiones dependiendo de la distancia.
            _isInRange = false;

            // The enemy counts as in range if any slot's flag is set.
            for (int i = 0; i < totalRanges; i++)
            {
                if (_activeProximity[i] == true)
                {
                    _isInRange = true;
                }
            }

            if (_isInRange == true)
            {
                #region DesactivaRegionCano
                    if (EncounterController.Instance.currentEncounterObject != null)
                    {
                        EncounterController.Instance.currentEncounterObject.RandallAtacado = true;
                    }
                #endregion

                bool EncontradoComportamientoValido = false;

                #region DoubleCannon

                    // Slots are scanned from index 0, so a lower index outranks a higher one. With
                    // no attack chosen, the first filled slot is taken and movement routines stop.
                    // With an attack chosen, its Rango is compared with the slot index. A lower
                    // index is queued in bufferAccionesDeAtaque with InterrumpirAccion set, and
                    // that sensor is switched off and its slot cleared, so it is used once. An
                    // equal index keeps the current attack, and a higher one keeps scanning.
                    // Example: current Rango 2 with slot 1 filled gives an interrupt.
                    for (int i = 0; i < listaPerfiles.Count; i++)
                    {
                        if (listaPerfiles[i] != null)
                        {
                            if (accionesDeAtaque == null)
                            {
                                StopCurrentCoroutines();
                                HaciendoBusqueda = false;
                                HaciendoPatrullaje = false;
                                HaciendoIdle = false;

                                secondsToStartAttack = 0;
                                accionesDeAtaque = listaPerfiles[i];
                                EncontradoComportamientoValido = true;

                                break;
                            }
                            else
                            {
                                int sensorIDAnterior = accionesDeAtaque.Rango;
                                if (sensorIDAnterior > i)
                                {
                                    HaciendoBusqueda = false;
                                    HaciendoPatrullaje = false;
                                    HaciendoIdle = false;

                                    secondsToStartAttack = 0;
                                    bufferAccionesDeAtaque = listaPerfiles[i];
                                    InterrumpirAccion = true;
                                    EncontradoComportamientoValido = true;

                                    for (int j = 0; j < botController.ProximitySensorCollection.Count; j++)
                                    {
                                        BotSensorProximity obj = botController.ProximitySensorCollection[j];
                                        if (obj.SensorID == i)
                                        {
                                            obj.gameObject.SetActive(false);
                                            _activeProximity[i] = false;
                                            listaPerfiles[i] = null;
                                        }
                                    }

                                    break;
                                }
                                else if (sensorIDAnterior == i)
                                {
                                    EncontradoComportamientoValido = true;
                                    break;
                                }
                            }
                        }
                    }

                #endregion DoubleCannon


                // The countdown continues only while a usable profile was found on this step;
                // otherwise it restarts from zero.
                if (EncontradoComportamientoValido == true)
                {
                    StartTimer = true; 
                }
                else
                {
                    StartTimer = false;
                    secondsToStartAttack = 0f;
                }


                // Faces Randall on every counting step; when secondsToStartAttack reaches
                // SegundosParaComenzar the attack routine starts. At Unity's default 0.02 s fixed
                // step, a 0.5 s wait takes 25 steps.
                if (StartTimer == true)
                {
                    myBodyController.direction = (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform);

                    if (secondsToStartAttack >= accionesDeAtaque.SegundosParaComenzar)
                    {
                        StopCurrentCoroutines();

                        HaciendoBusqueda = false;
                        HaciendoPatrullaje = false;
                        HaciendoIdle = false;
                        
                        StartTimer = false;
                        _isAttackingVolante = true;

                        StartCoroutine("distribuyeAccionesAtaque");
                    }

                    secondsToStartAttack += Time.fixedDeltaTime;
                }
            }
            else
            {
                // Out of range with no attack running, the chosen profile and countdown are
                // dropped; a running attack is left to finish.
                if (_isAttackingVolante == false)
                {
                    StartTimer = false;
                    sensorActivo = sensorTypeEnumeration.NoRange; 
                    accionesDeAtaque = null;
                    secondsToStartAttack = 0;
                }
            }


            // While an attack is counting down or running, movement decisions are skipped;
            // DetectarOrillaAtaque decides only whether the body keeps its floor limit.
            if (_isAttackingVolante || StartTimer)
            {
                if (DetectarOrillaAtaque)
                {
                    myBodyController.useLimitFloor = true;
                }
                else
                {
                    myBodyController.useLimitFloor = false;
                }

                return;
            }

            
            // Bursts start only from search mode. The timer sets StartShootingGun, and this step
            // then stops the search routines and hands control to StopAndShootWeapon. That routine
            // clears the flags and restarts the timer when it is done.
            if (StartShootingGun && HaciendoBusqueda)
            {
                StopCurrentCoroutines();
                HaciendoBusqueda = false;
                HaciendoPatrullaje = false;
                HaciendoIdle = false;

                ShootingGun = true;
                StartShootingGun = false;
                StartCoroutine("StopAndShootWeapon");
                return;
            }

            #endregion DefenseOfNool

            // Search mode clears ReturningFromReaction, because the return turn is handled only on
            // the patrol path.
            if (UsarSistemaDeBusqueda == true)
            {
                if (ReturningFromReaction == true)
                {
                    ReturningFromReaction = false;
                }

                // && binds tighter than ||, so this is two cases sharing the same vertical test,
                // with Y strictly between the lower and upper limits. Facing left (-1), X must lie
                // from posXLimiteExterno to posXLimiteTrasero; with any other facing, from
                // posXLimiteTrasero to posXLimiteExterno. The box therefore follows the enemy's
                // facing.
                if ((myBodyController.direction == -1) && posYRandall < posYLimiteSuperior && posYRandall > posYLimiteInferior && posXRandall >= posXLimiteExterno && posXRandall <= posXLimiteTrasero || (myBodyController.direction != -1) && posYRandall < posYLimiteSuperior && posYRandall > posYLimiteInferior && posXRandall >= posXLimiteTrasero && posXRandall <= posXLimiteExterno)
                {
                    // Randall visto.

                    if (RandallDetected == false)
                    {
                        // The first sighting switches to the after-contact search profile and
                        // keeps it as PerfilPrefabBusqueda when one is set.
                        RandallDetected = true;
                        UpdateProperties(SearchProfileAfterFirstContact, null, false);
                            if (SearchProfileAfterFirstContact != null)
                            {
                                PerfilPrefabBusqueda = SearchProfileAfterFirstContact;
                            }
                    }

                    // Starts the search and the shot timer once; later steps with Randall still in
                    // the box only return.
                    if (HaciendoBusqueda == false)
                    {
                        StopCurrentCoroutines();
                        
                        HaciendoBusqueda = true;
                        HaciendoPatrullaje = false;
                        HaciendoIdle = false;

                        #region DesactivarRegionCano
                            if (EncounterController.Instance.currentEncounterObject != null)
                            {
                                EncounterController.Instance.currentEncounterObject.RandallVisto = true;
                            }
                        #endregion

                        StartCoroutine("timerToStartShooting");
                        StartCoroutine("ProcesaAcercamientoBusqueda");
                    }
                    // Returning here keeps patrol and idle from overriding search while Randall
                    // stays in the box.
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

            

            if (UsarSistemaDePatrullaje == true)
            {
                // Patrol runs when search is off or Randall is horizontally outside the box.
                // Facing right (1), that means X below posXLimiteTrasero or above
                // posXLimiteExterno; facing left (-1), the reverse pair. A facing of 0 matches
                // neither case, so patrol is skipped and idle is chosen below.
                if (UsarSistemaDeBusqueda == false || ((myBodyController.direction == 1) &&
                    (posXRandall < posXLimiteTrasero || posXRandall > posXLimiteExterno) || (myBodyController.direction == -1) &&
                    (posXRandall > posXLimiteTrasero || posXRandall < posXLimiteExterno)) == true)
                {
                    

                    // After a reaction the enemy first turns toward Randall and returns without
                    // patrolling. ReturningFromReaction stays set, so this repeats on each step
                    // until the facing matches, and then patrol starts.
                    if (ReturningFromReaction == true)
                    {
                        float direccion = (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform);
                        if (direccion != myBodyController.direction)
                        {
                            if (myBodyController.direction == -1)
                            {
                                StartCoroutine(CambiarDireccion(HeadingState.HeadingRight));
                            }
                            else
                            {
                                StartCoroutine(CambiarDireccion(HeadingState.HeadingLeft));
                            }
                            return;
                        }
                    }

                    // Patrol starts once: the limits and direction are recomputed from the current
                    // position, then the area or physical routine runs until HaciendoPatrullaje
                    // drops.
                    if (HaciendoPatrullaje == false)
                    {
                        StopCurrentCoroutines();

                        HaciendoBusqueda = false;
                        HaciendoIdle = false;

                        InstanciaPlataforma = null;
                        DeterminarAreaValidaParaPatrullaje();

                        HaciendoPatrullaje = true;
                        if (PatrullajePorArea == true)
                        {
                            StartCoroutine("ProcesaPatrullajeArea");
                        }
                        else if (PatrullajeFisico == true)
                        {
                            StartCoroutine("Procesa_patrullajeFisico");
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

            // With no other mode active, idle is the fallback; it starts once and ends when
            // HaciendoIdle is cleared.
            if (HaciendoBusqueda == false && HaciendoPatrullaje == false && HaciendoIdle == false)
            {
                StopCurrentCoroutines();
                
                HaciendoIdle = true;
                ReturningFromReaction = false;

                StartCoroutine("ProcedimientoIdle");
            }
        }
    }

    /// <summary>
    /// Picks the patrol direction by ComoCalculaDireccionEnPatrullaje and centres an area of width
    /// AreaDePatrullaje on miPosX. The side test compares |miPosX - s| with |miPosX - d|, where s =
    /// |miPosX - area| and d = |miPosX + area|. For miPosX -10 and area 4, s is 14 and d is 6,
    /// giving 24 against 16, so LadoMasCorto heads right and LadoMasLargo heads left. Ties fall to
    /// the else branches, which head right.
    /// </summary>
    private void DeterminarAreaValidaParaPatrullaje()
    {
        float centro = AreaDePatrullaje / 2f;

        float s = Mathf.Abs(miPosX - AreaDePatrullaje);
        float d = Mathf.Abs(miPosX + AreaDePatrullaje);

        float sqrs = Mathf.Abs(miPosX - s);
        float sqrd = Mathf.Abs(miPosX - d);

        switch (ComoCalculaDireccionEnPatrullaje)
        {
            case OpcionDireccionPatrullaje.LadoMasCorto: 

                if (sqrs < sqrd) { DireccionActualMovimiento = HeadingState.HeadingLeft; } else { DireccionActualMovimiento = HeadingState.HeadingRight; }

                break;
            case OpcionDireccionPatrullaje.LadoMasLargo:
                if (sqrs > sqrd) { DireccionActualMovimiento = HeadingState.HeadingLeft; } else { DireccionActualMovimiento = HeadingState.HeadingRight; }
                break;
            case OpcionDireccionPatrullaje.SiempreDerecha:
                DireccionActualMovimiento = HeadingState.HeadingRight;
                break;
            case OpcionDireccionPatrullaje.SiempreIzquierda:
                DireccionActualMovimiento = HeadingState.HeadingLeft;
                break;
            case OpcionDireccionPatrullaje.DireccionOpuestaAActual:
                if (DireccionActualMovimiento == HeadingState.HeadingLeft) { DireccionActualMovimiento = HeadingState.HeadingRight; } else { DireccionActualMovimiento = HeadingState.HeadingLeft; }
                break;
            case OpcionDireccionPatrullaje.MantenerDireccionActual:
                break;
            default:
                break;
        }
        // The limits are centred on the current X: miPosX 10 with area 4 gives 8 to 12. With area
        // 0, as physical patrol sets it, both limits equal miPosX.
        limiteIzquierda = miPosX - centro;
        limiteDerecha = limiteIzquierda + AreaDePatrullaje;
        areaDeterminada = true;
    }

    /// <summary>
    /// Timer que procesa solamente si se encuentra en el juego para poder incluirlo en las pausadas.
    /// </summary>
    /// <returns></returns>
    IEnumerator timerToStartShooting()
    {
        // Each run takes the next delay in order: with delays 2, 3 and 4 and the index at 1, it
        // waits 3 seconds and moves the index to 2; the next run waits 4 and then wraps the index
        // to 0.
        currentTimeToFire = 0;
        SecondsBetweenBurst = SecondsBetweenBurstList[StartBurstList];

        StartBurstList++;
        if (StartBurstList == SecondsBetweenBurstList.Length)
        {
            StartBurstList = 0;
        }

        while (true)
        {
            // Ends without setting StartShootingGun when the enemy becomes controllable but is not
            // under mind control, so no burst follows.
            if (botController.CanBeControlled == true && botController.EnemyUnderMindControl == false)
            {
                yield break;
            }

            if (currentTimeToFire >= SecondsBetweenBurst)
            {
                break;
            }

            // Adds one fixed step per physics step; a 3 second delay at a 0.02 s step takes 150
            // steps.
            yield return new WaitForFixedUpdate();
            currentTimeToFire += Time.fixedDeltaTime;
        }

        // FixedUpdate picks this up on its next step and starts a burst only if search is still
        // running.
        StartShootingGun = true;
    }


    /// <summary>
    /// Runs one burst and the pause after it. A mind-controlled enemy that the player is not
    /// steering fires with Shoot(1) and waits for the cannon to go idle. Otherwise it stops, waits
    /// until horizontal speed is exactly zero, fires with Shoot(-1), and keeps facing Randall while
    /// the cannon is active. Either way it ends with the idle pause, clears the shooting flags and
    /// restarts timerToStartShooting, so bursts repeat while search continues.
    /// </summary>
    IEnumerator StopAndShootWeapon()
    {
        bool cambioDeDireccion = false;
        int ticks = 0;

        if (botController.EnemyUnderMindControl && myBodyController.PLAYERCONTROLLED == false)
        {
            MyGun.Shoot(1);
            
            while (true)
            {
                if (botController.CanBeControlled == true && botController.EnemyUnderMindControl == false)
                {
                    yield break;
                }

                if (MyGun.GunActive == false)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();
            }
        }
        else
        { 

            #region detenerMovimiento
            
                botController.sendToInput(InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall);

                // Waits until velocity.x reads exactly zero before firing.
                while (true)
                {
                    if (myBodyController.velocity.x == 0)
                    {
                        break;
                    }
                    yield return new WaitForFixedUpdate();
                }

            #endregion

            MyGun.Shoot(-1);

            while (true)
            {
                // Vertical input is stopped on every step so the enemy holds its height while the
                // cannon fires.
                botController.sendToInput(InputAction.VerticalAxisStop, 0f, false, ActionHeading.HaciaRandall);

                // A turn presses toward Randall and releases once the tick count passes 2. The
                // press happens with ticks at 0, each later step adds one, and the release comes
                // on the step where ticks is 3, so the axis is held for three physics steps.
                if (myBodyController.direction != DireccionRelativaDeRandall && cambioDeDireccion == false)
                {
                    cambioDeDireccion = true;
                    if (DireccionRelativaDeRandall == -1)
                    {
                        botController.sendToInput(InputAction.AxisMovementLeft, 0f, false, ActionHeading.HaciaRandall);
                    }
                    else
                    {
                        botController.sendToInput(InputAction.AxisMovementRight, 0f, false, ActionHeading.HaciaRandall);
                    }
                }

                if (cambioDeDireccion && ticks > 2)
                {
                    botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall);
                    cambioDeDireccion = false;
                    ticks = 0;
                }

                // Movement is released as soon as the cannon reports it is no longer active.
                if (MyGun.GunActive == false)
                {
                    botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall);
                    break;
                }

                yield return new WaitForFixedUpdate();
                if (cambioDeDireccion)
                {
                    ticks++;
                }
            }
        }

        botController.sendToInput(InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall);

        float sec = 0f;

        // Idle pause after the burst, counted in physics steps: the default 1 second is 50 steps
        // at a 0.02 s step.
        while (true)
        {
            if (sec >= SecondsIdleAfterBurst)
            {
                break;
            }
            yield return new WaitForFixedUpdate();

            sec += Time.fixedDeltaTime;
        }


        // Clearing ShootingGun lets FixedUpdate resume its decisions, and the restarted timer
        // schedules the next burst.
        StartShootingGun = false;
        ShootingGun = false;
        StartCoroutine("timerToStartShooting");
    }


    /// <summary>
    /// Stops the behaviour routines by the names they were started with, then sends a stop input so
    /// no movement carries over. StopCoroutine with a string affects only coroutines started with
    /// the same string. CambiarDireccion and frenoVertical are not in this list, so a turn or
    /// vertical brake in progress keeps running.
    /// </summary>
    private void StopCurrentCoroutines()
    {
        StopCoroutine("ProcesaPatrullajeArea");
        StopCoroutine("Procesa_patrullajeFisico");
        StopCoroutine("ProcedimientoIdle");
        StopCoroutine("rutinaProcesamientoPerfil");
        StopCoroutine("ProcesaAcercamientoBusqueda");
        StopCoroutine("distribuyeAccionesAtaque");
        StopCoroutine("processAttack");
        StopCoroutine("timerToStartShooting");
        StopCoroutine("StopAndShootWeapon");
        botController.sendToInput(InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall);
    }

    /// <summary>
    /// Facing -1 needs posXRandall &gt;= posXLimiteInterno and facing 1 needs posXRandall &lt;=
    /// posXLimiteInterno; any other facing gives false. The search loop and search steps switch to
    /// inner-limit behaviour while this holds.
    /// </summary>
    private bool EnLimiteInternoBusqueda()
    {
        if (  (myBodyController.direction == -1 && posXRandall >= posXLimiteInterno) || (myBodyController.direction == 1 && posXRandall <= posXLimiteInterno))
        {
            return true;
        }
        return false; 
    }

    /// <summary>
    /// Both headings test the same side-collision flag, so a wall counts either way, while
    /// HeadingZero leaves the flag false. Callers pass the ParedDetectada field by ref, so the
    /// field itself is updated; OrillaDetectada is reset here as well.
    /// </summary>
    private void validaOrillasYPared(ref bool ParedDetectada)
    {
        

        OrillaDetectada = false;
        ParedDetectada = false;

        if (DireccionActualMovimiento == HeadingState.HeadingLeft)
        {
            if(movesVoladorComponent.ColisionLateral == true)
            {
                ParedDetectada = true;
            }
        }
        else if (DireccionActualMovimiento == HeadingState.HeadingRight)
        {
            if (movesVoladorComponent.ColisionLateral == true)
            {
                ParedDetectada = true;
            }
        }
    }

    /// <summary>
    /// frenoVertical holds its counter-thrust until its tick count exceeds FrenoVerticalTicks, so 2
    /// means three physics steps. Both tunnel values are added to Randall's Y, so the search band
    /// sits above him: with the defaults and Randall at Y 0, the band is 3.5 to 5.
    /// </summary>
    [Tooltip("cuantos ticks se dejan para el frenado suave")]
    public int FrenoVerticalTicks = 2;
    [Tooltip("limite superior por arriba del jugador en su busqueda")]
    public float TunelLimiteSuperior = 5f;
    [Tooltip("limite sinferior por debajo del jugador en su busqueda")]
    public float TunelLimiteInferior = 3.5f;

    /// <summary>
    /// Inside the band a stop and a brake are issued, below it the input is up, and above it the
    /// input is down. It is called on every physics step of a search action, so inside the band a
    /// new frenoVertical starts on each step.
    /// </summary>
    private void ajusteVertical(float _limiteInfY, float _limiteSupY)
    {
        if(miPosY >=_limiteInfY && miPosY <= _limiteSupY)
        {
            botController.sendToInput(InputAction.VerticalAxisStop, 0f, false, ActionHeading.HaciaRandall);
            StartCoroutine("frenoVertical");
        }
        else if(miPosY<_limiteInfY )
        {
            botController.sendToInput(InputAction.VerticalAxisUp, 0f, false, ActionHeading.HaciaRandall);
        }
        else if(miPosY >_limiteSupY)
        {
            botController.sendToInput(InputAction.VerticalAxisDown, 0f, false, ActionHeading.HaciaRandall);
        }
    }

    /// <summary>
    /// Pushes against the current vertical velocity, then releases after FrenoVerticalTicks + 1
    /// steps; with zero vertical speed it only waits and then releases.
    /// </summary>
    private IEnumerator frenoVertical()
    {
        int ticks = 0;
        if (myBodyController.velocity.y < 0)
        {
            botController.sendToInput(InputAction.VerticalAxisUp, 0f, false, ActionHeading.HaciaRandall);
        }
        else if (myBodyController.velocity.y > 0)
        {
            botController.sendToInput(InputAction.VerticalAxisDown, 0f, false, ActionHeading.HaciaRandall);
        }


        while (true)
        {
            if (ticks > FrenoVerticalTicks)
            {
                botController.sendToInput(InputAction.VerticalAxisStop, 0f, false, ActionHeading.HaciaRandall);
                break;
            }
            yield return new WaitForFixedUpdate();
            ticks++;
        }
        yield return null;
    }

    /// <summary>
    /// Search movement loop that runs alongside timerToStartShooting and does nothing while a burst
    /// is pending or firing. When Randall is past the inner limit, it runs one
    /// AccionesLimiteBusquedaInterna profile to its end, waiting inline. Otherwise it keeps
    /// AccionesParaBusqueda profiles running back to back, cancelling any inner profile left from
    /// the previous pass. HeadingZero leaves each step's configured heading in place.
    /// </summary>
    private IEnumerator ProcesaAcercamientoBusqueda()
    {
        ProcesandoPerfil = false;
        bool procesandoAccionesLimite = false;
        bool EnAreaInterna = false;
        int myPlatformID = 0;
        int randallPlatformID = 0;

        while (true)
        {
            // Exit path when search is cleared: stops input, the running profile and the shot
            // timer, since they belong to this search.
            if (HaciendoBusqueda == false)
            {
                botController.sendToInput(InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall);
                StopCoroutine("rutinaProcesamientoPerfil");
                StopCoroutine("timerToStartShooting");
                break;
            }

            if (ShootingGun == false && StartShootingGun == false)
            {
                validaOrillasYPared(ref ParedDetectada);

                if (EnLimiteInternoBusqueda() == true)
                {
                    EnAreaInterna = true;
                    StopCoroutine("rutinaProcesamientoPerfil");
                    ProcesandoPerfil = false;

                    botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall);
                    currentActionProfile = getPerfilAccionMovimiento(AccionesLimiteBusquedaInterna);
                    ProcesandoPerfil = true;
                    StartCoroutine("rutinaProcesamientoPerfil", HeadingState.HeadingZero);

                    while (true)
                    {
                        if (ProcesandoPerfil == false)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
 
                }
                else
                {
                    if (EnAreaInterna == true)
                    {
                        EnAreaInterna = false;
                        StopCoroutine("rutinaProcesamientoPerfil");
                        ProcesandoPerfil = false;

                    }
                    if (ProcesandoPerfil == false)
                    {
                        currentActionProfile = getPerfilAccionMovimiento(AccionesParaBusqueda);
                        ProcesandoPerfil = true;
                        StartCoroutine("rutinaProcesamientoPerfil", HeadingState.HeadingZero);
                    }
                }
  
            }
            yield return new WaitForFixedUpdate();
        }

    }

    /// <summary>
    /// Yields once and finishes without sending any input.
    /// </summary>
    private IEnumerator Procesa_patrullajeFisico()
    {
        yield return null;
    }


    /// <summary>
    /// Area patrol loop. Each step it reads the body's X, checks for a wall, and marks the edge as
    /// reached when X passes limiteIzquierda heading left or limiteDerecha heading right. At an
    /// edge or wall it runs one AccionesOrillaPatrullaje profile in the current direction, waits
    /// for it, then reverses. Otherwise it keeps AccionesMovimientoPatrullaje profiles running with
    /// the current direction forced. Example: limits 8 to 12, heading right, X 12.1 triggers the
    /// edge profile and then heading left.
    /// </summary>
    private IEnumerator ProcesaPatrullajeArea()
    {
        ProcesandoPerfil = false;
        bool procesandoAccionesOrilla = false;
        bool LimiteAlcanzado = false;

        while (true)
        {
            if (HaciendoPatrullaje == false)
            {

                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }

            // Overwrites miPosX with the live body position so the limit test uses this step's
            // position.
            miPosX = botController.body.transform.position.x;

            validaOrillasYPared(ref ParedDetectada);

            if(DireccionActualMovimiento == HeadingState.HeadingLeft)
            {
                if (miPosX <= limiteIzquierda)
                {
                    LimiteAlcanzado = true;
                }
            } 
            else if( DireccionActualMovimiento == HeadingState.HeadingRight)
            {
                if (miPosX >= limiteDerecha)
                {
                    LimiteAlcanzado = true;
                }
            }

            
            if (LimiteAlcanzado || ParedDetectada)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                ProcesandoPerfil = false;
                botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall);
                currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaPatrullaje);
                ProcesandoPerfil = true;
                StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);

                while (true)
                {
                    if (ProcesandoPerfil == false)
                    {
                        
                        // The reversal happens only after the edge profile has finished, and both
                        // triggers are cleared before the loop checks again.
                        if (DireccionActualMovimiento == HeadingState.HeadingLeft)
                        {
                            DireccionActualMovimiento = HeadingState.HeadingRight;
                        }
                        else
                        {
                            DireccionActualMovimiento = HeadingState.HeadingLeft;
                        }
                        LimiteAlcanzado = false;
                        ParedDetectada = false;
                        break;
                    }
                    yield return new WaitForFixedUpdate();
                }
            }

            if (ProcesandoPerfil == false)
            {
                currentActionProfile = getPerfilAccionMovimiento(AccionesMovimientoPatrullaje);
                ProcesandoPerfil = true;
                StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
            }

            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }
    /// <summary>
    /// Turns by pressing the axis for the requested direction, sends BothAxisStop after one physics
    /// step and ends after the second; DireccionActualMovimiento and procesandoCambioDireccion are
    /// updated only at the end.
    /// </summary>
    private IEnumerator CambiarDireccion(HeadingState direccion)
    {
        procesandoCambioDireccion = true;

        if (direccion == HeadingState.HeadingLeft)
        {
            botController.sendToInput(InputAction.AxisMovementLeft, 0f, false, ActionHeading.HaciaRandall);
        }
        else
        {
            botController.sendToInput(InputAction.AxisMovementRight, 0f, false, ActionHeading.HaciaRandall);
        }

        int ciclos = 0;
        int totalCiclos = 2;
        bool detenerAlFinalizar = true;

        while (true)
        {
            // totalCiclos / 2 is integer division, so CeilToInt receives 1 and the stop is sent
            // when ciclos is 1, after one yield.
            if (ciclos == Mathf.CeilToInt(totalCiclos / 2) && detenerAlFinalizar == true)
            {
                //Detener una vez.
                botController.sendToInput(InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall);
            }

            if (ciclos == totalCiclos)
            {
                break;
            }

            ciclos++;
            yield return new WaitForFixedUpdate();
        }

        DireccionActualMovimiento = direccion;
        procesandoCambioDireccion = false;

    }

    /// <summary>
    /// Idle loop: on each step it either keeps the enemy facing Randall or steps through
    /// PerfilDirecciones by time, and it keeps AccionesIdle profiles running with their own
    /// headings.
    /// </summary>
    private IEnumerator ProcedimientoIdle()
    {
        float tiempoParaCambiarDireccion = 0;
        int currentHeadingItem = -1;

        currentActionProfile = null;
        ProcesandoPerfil = false;

        while (true)
        {
            if (HaciendoIdle == false)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }

            if (SiempreViendoHaciaRandall == true)
            {
                // Starts a turn only when the facing differs and no turn is already running.
                if (myBodyController.direction != DireccionRelativaDeRandall && procesandoCambioDireccion == false)
                {
                    if (DireccionRelativaDeRandall == -1)
                    {
                        StartCoroutine("CambiarDireccion", HeadingState.HeadingLeft);
                    }
                    else
                    {
                        StartCoroutine("CambiarDireccion", HeadingState.HeadingRight);
                    }
                }
            }
            else
            {
                // Timed facing: each entry lasts its Segundos, then the next one starts, wrapping
                // to the first. With entries of 2 and 1 seconds, the enemy spends 2 s on the first
                // heading and 1 s on the second, repeating. The turn is skipped when the enemy
                // already faces that way or a turn is in progress.
                if (tiempoParaCambiarDireccion <= 0)
                {
                    currentHeadingItem++;
                    if (currentHeadingItem == PerfilDirecciones.Count)
                    {
                        currentHeadingItem = 0;
                    }

                    tiempoParaCambiarDireccion = PerfilDirecciones[currentHeadingItem].Segundos;

                    if (myBodyController.direction != (int)PerfilDirecciones[currentHeadingItem].Direccion && procesandoCambioDireccion == false)
                    {
                        StartCoroutine("CambiarDireccion", PerfilDirecciones[currentHeadingItem].Direccion);
                    }
                    
                }

                tiempoParaCambiarDireccion -= Time.fixedDeltaTime;
            }

            if (ProcesandoPerfil == false)
            {
                currentActionProfile = getPerfilAccionMovimiento(AccionesIdle);
                ProcesandoPerfil = true;
                StartCoroutine("rutinaProcesamientoPerfil", HeadingState.HeadingZero);
            }
            yield return new WaitForFixedUpdate();
        }
    }


    
    /// <summary>
    /// Runs every step of currentActionProfile in order and clears ProcesandoPerfil at the end. A
    /// DireccionObligada other than HeadingZero rewrites generic movement into an explicit left or
    /// right action with the current heading. Backward moves keep their action but get a left or
    /// right heading. Each step lasts SecondsForAction of counted physics time.
    /// </summary>
    private IEnumerator rutinaProcesamientoPerfil(HeadingState DireccionObligada = 0)
    {
        float secondsTotal = 0f;

        for (int i = 0; i < currentActionProfile.AccionesEnPerfil.Count; i++)
        {
            currentAccionMovimiento = currentActionProfile.AccionesEnPerfil[i];
            InputAction accion = currentAccionMovimiento.ActionType;
            int _wonkieID = currentAccionMovimiento.WonkieID;
            ActionHeading direcc = currentAccionMovimiento.DireccionParaAccion;

            if (DireccionObligada != HeadingState.HeadingZero)
            {
                direcc = ActionHeading.DireccionActual;

                switch (accion)
                {
                    case InputAction.AxisMovement:
                            accion = InputAction.AxisMovementRight;
                            if (DireccionObligada == HeadingState.HeadingLeft)
                            {
                                accion = InputAction.AxisMovementLeft;
                            }
                            break;
                    case InputAction.Walk:
                            accion = InputAction.WalkRight;
                            if (DireccionObligada == HeadingState.HeadingLeft)
                            {
                                accion = InputAction.WalkLeft;
                            }
                            break;
                    case InputAction.BackWalk:
                    case InputAction.BackDash:
                        direcc = ActionHeading.Derecha;
                        if (DireccionObligada == HeadingState.HeadingLeft)
                        {
                            direcc = ActionHeading.Izquierda;
                        }
                        break;
                }

            }


            // A Wonkie step first stops both axes and waits the number of physics steps that
            // AccelerationToFrames returns for the previous action.
            if (accion == InputAction.Wonkie)
            {
                    int framesTotal = 0;
                    int framesToWait = botController.AccelerationToFrames(PreviousAction);
                    botController.sendToInput(InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall);
                    while (true)
                    {
                        if (framesTotal >= framesToWait)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                        framesTotal++;
                    }
            }

            // The returned value is the resulting direction: 1 makes the opposite heading
            // Izquierda and anything else makes it Derecha, used when a wall forces a reversal
            // below.
            float direccResultante = botController.sendToInput(accion, currentAccionMovimiento.SecondsForAction, false, direcc, _wonkieID);

            // PreviousAction sets the wait of the next Wonkie step.
            PreviousAction = accion;
            
            // A stop aimed at Randall also turns the enemy when Randall lies opposite its facing:
            // facing -1 with Randall at larger X, or facing 1 with Randall at smaller X.
            if (direcc == ActionHeading.HaciaRandall)
            {
                if (accion == InputAction.AxisMovementStop || accion == InputAction.BothAxisStop)
                {
                    if ((myBodyController.direction == -1 && posXRandall > miPosX) || (myBodyController.direction == 1 && posXRandall < miPosX))
                    {
                        if (myBodyController.direction == -1)
                        {
                            StartCoroutine(CambiarDireccion(HeadingState.HeadingRight));
                        }
                        else
                        {
                            StartCoroutine(CambiarDireccion(HeadingState.HeadingLeft));
                        }

                    }

                }
            }
            

            secondsTotal = 0;
            bool comenzarAContar = true;
            // With StartCountingOnMaxSpeed, the duration starts only once the body reports full
            // speed for that action, per the table below.
            if (currentAccionMovimiento.StartCountingOnMaxSpeed == true)
            {
                comenzarAContar = false;
            }

            float tempSpeedX = 0, tempSpeedY = 0, tempMaxSpeedX = myBodyController.MaxSpeed, tempMaxSpeedY = myBodyController.MaxSpeedY;

            #region busqueda
                // While searching, the vertical band is set above Randall's Y; past the inner
                // limit a random slice 2 units tall is used instead. With Randall at 0 and the
                // defaults the band is 3.5 to 5, and a pick of 4.2 gives 3.2 to 5.2.
                if (HaciendoBusqueda)
                {
                    limiteSupY = posYRandall + TunelLimiteSuperior;
                    limiteInfY = posYRandall + TunelLimiteInferior;

                    if (EnLimiteInternoBusqueda() == true)
                    {
                        float limiteTemporal = Random.Range(limiteInfY, limiteSupY);
                        limiteSupY_usado = limiteTemporal + 1f;
                        limiteInfY_usado = limiteTemporal - 1f;
                    }
                    else
                    {
                        limiteSupY_usado = limiteSupY;
                        limiteInfY_usado = limiteInfY;
                    }
                }
            #endregion  busqueda
            

            ActionHeading direccOpuesta = ActionHeading.Derecha;
            if (direccResultante == 1)
            {
                direccOpuesta = ActionHeading.Izquierda;
            }

            bool direccModificada = false;

            // The wall check and time test come before the yield and the search adjustments after
            // it, so each pass is one physics step.
            while (true)
            {
                validaOrillasYPared(ref ParedDetectada);

                if (secondsTotal >= currentAccionMovimiento.SecondsForAction)
                {
                    break;
                }
                
                yield return new WaitForFixedUpdate();

            #region busqueda
                // During search the height is corrected on every step, and the step ends early
                // when Randall passes to the side opposite the facing, which moves the profile on.
                // The first wall hit resends the same action toward the opposite heading and marks
                // the step as modified. That also turns off the early exit for the rest of this
                // step.
                if (HaciendoBusqueda)
                {
                    ajusteVertical(limiteInfY_usado, limiteSupY_usado);

                    //verifica si orbita por Randall para ir cambiando de direccion en cada orbita
                    if (((myBodyController.direction == -1 && posXRandall > miPosX) || (myBodyController.direction == 1 && posXRandall < miPosX))
                        && !direccModificada)
                    {
                        break;
                    }

                    if (!direccModificada && ParedDetectada)
                    {
                        direccModificada = true;
                        botController.sendToInput(accion, currentAccionMovimiento.SecondsForAction, false, direccOpuesta, _wonkieID);
                    }


                }
            #endregion  busqueda

                // Speeds are compared for exact equality with the maximums, using the sign each
                // action lists; for example AxisMovementLeft waits for SpeedX equal to +MaxSpeed.
                // Actions not listed start counting at once.
                tempSpeedX = myBodyController.SpeedX;
                tempSpeedY = myBodyController.SpeedY;

                if (comenzarAContar == false)
                {
                    switch (accion)
                    {
                        case InputAction.AxisMovement:
                            if (Mathf.Abs(tempSpeedX) == tempMaxSpeedX) { comenzarAContar = true; }
                            break;
                        case InputAction.AxisMovementLeft:
                            if (tempSpeedX == tempMaxSpeedX) { comenzarAContar = true; }
                            break;
                        case InputAction.AxisMovementRight:
                            if (tempSpeedX == (-tempMaxSpeedX)) { comenzarAContar = true; }
                            break;
                        case InputAction.VerticalAxisDown:
                            if (tempSpeedY == tempMaxSpeedY) { comenzarAContar = true; }
                            break;
                        case InputAction.VerticalAxisUp:
                            if (tempSpeedY == (-tempMaxSpeedY)) { comenzarAContar = true; }
                            break;
                        case InputAction.MoveUpLeft:
                            if (tempSpeedX == tempMaxSpeedX && tempSpeedY == (-tempMaxSpeedY)) { comenzarAContar = true; }
                            break;
                        case InputAction.MoveUpRight:
                            if (tempSpeedX == (-tempMaxSpeedX) && tempSpeedY == (-tempMaxSpeedY)) { comenzarAContar = true; }
                            break;
                        case InputAction.MoveDownLeft:
                            if (tempSpeedX == tempMaxSpeedX && tempSpeedY == tempMaxSpeedY) { comenzarAContar = true; }
                            break;
                        case InputAction.MoveDownRight:
                            if (tempSpeedX == (-tempMaxSpeedX) && tempSpeedY == tempMaxSpeedY) { comenzarAContar = true; }
                            break;
                        default:
                            comenzarAContar = true;
                            break;

                    }
                }

                if (comenzarAContar == true)
                {
                    secondsTotal += Time.fixedDeltaTime;
                }
            }
        }
        // Signals the polling loop that it may pick the next profile.
        ProcesandoPerfil = false;
    }

    /// <summary>
    /// Weighted random choice by PorcentajeSeleccion. Unity's integer Random.Range excludes its
    /// upper bound, so the pick lies in 0 to total - 1, and the cumulative test uses &lt;=. Weights
    /// 30 and 70 give picks 0 to 30 (31 values) for the first entry and 31 to 99 for the second. An
    /// empty list returns null. If all weights are zero, Random.Range(0, 0) returns 0 and the first
    /// entry is chosen.
    /// </summary>
    private PerfilAccionMovimiento getPerfilAccionMovimiento(List<PerfilAccionMovimiento> lista)
    {
        PerfilAccionMovimiento returnObj = null;

        //Determina el % de posibilidades Totales.
        int subTotalPorcentaje = 0;
        for (int i = 0; i < lista.Count; i++)
        {
            subTotalPorcentaje += lista[i].PorcentajeSeleccion;
        }

        int valSelected = Random.Range(0, subTotalPorcentaje);

        subTotalPorcentaje = 0;
        for (int i = 0; i < lista.Count; i++)
        {
            subTotalPorcentaje += lista[i].PorcentajeSeleccion;
            if (valSelected <= subTotalPorcentaje)
            {
                returnObj = lista[i];
                break;
            }
        }
        
        return returnObj;
    }

    /// <summary>
    /// Runs the chosen attack profile. It faces Randall, then switches off each active sensor
    /// flagged DesactivarAlIniciarComportamiento or matching this profile, clearing their slots by
    /// SensorID; SensorID must therefore be a valid slot index. Attack buttons go to processAttack,
    /// while other steps are sent as inputs and timed here. At the end it clears the attack state,
    /// leaves interrupter mode and switches on sensors flagged ActivarAlFinalizarComportamiento.
    /// </summary>
    IEnumerator distribuyeAccionesAtaque()
    {
        myBodyController.direction = (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform);

        for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
        {
            BotSensorProximity obj = botController.ProximitySensorCollection[i];
            if (obj.gameObject.activeSelf == true)
            {
                if (obj.DesactivarAlIniciarComportamiento || obj.SensorID == accionesDeAtaque.SensorID)
                {
                    obj.gameObject.SetActive(false); 
                    _activeProximity[obj.SensorID] = false;
                    listaPerfiles[obj.SensorID] = null;
                }
                
            }
        }

        #region DefenseNool

            // An interrupt queued before the first step swaps in the buffered profile and starts
            // this routine again by name, ending the current run.
            if (InterrumpirAccion ==true)
            {
                accionesDeAtaque = bufferAccionesDeAtaque;
                bufferAccionesDeAtaque = null;
                InterrumpirAccion = false;

                StartCoroutine("distribuyeAccionesAtaque");
                yield break;
            }

        #endregion

        // distributorFree is the handshake with processAttack: it is cleared before that routine
        // starts and set back by processAttack once the attack's phase ends.
        distributorFree = true;
        int totalAcciones = accionesDeAtaque.AccionesEnPerfil.Count;
        for (int i = 0; i < totalAcciones; i++)
        {
            #region DefenseNool

            // Interrupts are also checked before each step, so a closer-range profile replaces
            // this one between steps.
            if (InterrumpirAccion == true)
            {
                accionesDeAtaque = bufferAccionesDeAtaque;
                bufferAccionesDeAtaque = null;
                InterrumpirAccion = false;

                StartCoroutine("distribuyeAccionesAtaque");
                yield break;
            }

            #endregion

            AccionMovimiento accion = accionesDeAtaque.AccionesEnPerfil[i];

            if (myBodyController == null || accion == null)
            {
                yield break;
            }
            
            // Jab and fierce steps, in any direction, wait for processAttack to finish and skip
            // the timing below.
            switch (accion.ActionType)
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

                    distributorFree = false;
                    StartCoroutine("processAttack", accion);

                    while (true)
                    {
                        if (distributorFree == true)
                        {
                            break;
                        }

                        yield return new WaitForFixedUpdate();
                    }
                    continue;
            }


            if (accion.ActionType == InputAction.Wonkie)
            {
                int framesTotal = 0;
                int framesToWait = botController.AccelerationToFrames(PreviousAction);
                botController.sendToInput(InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall);
                while (true)
                {
                    if (framesTotal >= framesToWait)
                    {
                        break;
                    }
                    yield return new WaitForFixedUpdate();
                    framesTotal++;
                }
            }

            // Other steps are sent directly and then held for SecondsForAction.
            botController.sendToInput(accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, accion.WonkieID);
            PreviousAction = accion.ActionType;
            
            
            float secondsTotal = 0;
            while (true)
            {
                #region DefenseOfNool
                    // Termina.
                    if (InterrumpirAccion == true)
                    {
                        // An interrupt ends the wait early only for movement, walk, stop, Wonkie
                        // and NoButton steps; any other step runs its full time, and the interrupt
                        // is taken before the next step.
                        if (accion.ActionType == InputAction.AxisMovement || accion.ActionType == InputAction.AxisMovementLeft || accion.ActionType == InputAction.AxisMovementRight || accion.ActionType == InputAction.AxisMovementStop ||
                            accion.ActionType == InputAction.Walk || accion.ActionType == InputAction.BackWalk || accion.ActionType == InputAction.WalkLeft || accion.ActionType == InputAction.WalkRight || accion.ActionType == InputAction.Wonkie ||
                            accion.ActionType == InputAction.NoButton)
                        {
                            break;
                        }
                    }
                #endregion

                if (secondsTotal >= accion.SecondsForAction)
                {
                    break;
                }

                yield return new WaitForFixedUpdate();

                // When Randall's relative side no longer matches the step's heading rule, the
                // input is resent with WonkieID 0 so the heading follows him during the step.
                if (accion.DireccionParaAccion == ActionHeading.HaciaRandall)
                {
                    if ((int)botController.RandallRelativePosition != myBodyController.direction)
                    {
                        botController.sendToInput(accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, 0);
                    }
                }
                else if (accion.DireccionParaAccion == ActionHeading.OpuestoARandall)
                {
                    if ((int)botController.RandallRelativePosition == myBodyController.direction)
                    {
                        botController.sendToInput(accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, 0);
                    }
                }

                secondsTotal += Time.fixedDeltaTime;
            }

            // StopsOnGrounded steps also wait for the body to land, with no time limit.
            if (accion.StopsOnGrounded == true && myBodyController.isGrounded == false)
            {
                while (true)
                {
                    if (myBodyController.isGrounded == true)
                    {
                        break;
                    }

                    yield return new WaitForFixedUpdate();
                }
            }
        }

        #region DEFENSE OF NOOL
        
            // Clearing _isAttackingVolante lets FixedUpdate drop or replace the attack on its next
            // step and resume movement decisions.
            _isAttackingVolante = false;
            accionesDeAtaque = null;
            secondsToStartAttack = 0;

            if (ActivateInterruptor == true)
            {
                ActivateInterruptor = false;
            }

            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity obj = botController.ProximitySensorCollection[i];
                if (obj.ActivarAlFinalizarComportamiento)
                {
                    obj.gameObject.SetActive(true);
                }


            }

        #endregion DEFENSEOFNOOL

        yield return null;
    }

    /// <summary>
    /// Presses one attack as two frames of input: a direction on the first physics step, then the
    /// button on the next. Forward presses the facing side and backwards the other; with facing -1,
    /// FierceBackwards presses right, then Fierce. Up and down variants set the vertical axis
    /// instead. It then waits for the body's FASE to become "active" and then string.Empty before
    /// freeing the distributor.
    /// </summary>
    private IEnumerator processAttack(AccionMovimiento accion)
    {
        // Makes the player or the AI Perform The Action

        InputControlObject inputObj = myIObj;

        // Facing is sampled once, before any input is given.
        float myDirection = myBodyController.direction;
        bool testForEndOfHit = false;

        // Check Input Action To Determine What To Do.
        switch (accion.ActionType)
        {
            case InputAction.FierceBackwards:
                // Final Direction to go in A.I.
                if (myDirection == -1)
                {
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                }
                else
                {
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                }

                yield return new WaitForFixedUpdate();

                inputObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            case InputAction.FierceForward:
                // Final Direction to go in A.I.
                if (myDirection == 1)
                {
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                }
                else
                {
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
            case InputAction.SpecialButtonUp:
                inputObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.SpecialButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            case InputAction.FierceDown:
                inputObj.SetVerticalAxis1Frame(UpDownState.DOWN);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            
            case InputAction.JabBackwards:
                // Final Direction to go in A.I.
                if (myDirection == -1)
                {
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                }
                else
                {
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                }
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            case InputAction.JabForward:
                // Final Direction to go in A.I.
                if (myDirection == 1)
                {
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                }
                else
                {
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                }
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            case InputAction.JabUp:
                inputObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            case InputAction.JabDown:
                inputObj.SetVerticalAxis1Frame(UpDownState.DOWN);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            
            default:
                // Other actions with a numeric value below 100 end here without any input.
                if ((int)accion.ActionType < 100)
                {
                    yield break;
                }
                // Remaining actions clear both axes for one step, then press their own button.
                inputObj.SetVerticalAxis1Frame(UpDownState.ZERO);
                inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingZero);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(accion.ActionType, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
        }

        testForEndOfHit = false;
        // The end of the hit is taken as FASE reaching "active" and then becoming empty; while
        // FASE has not reached "active", the loop keeps waiting.
        while (true)
        {
            if (testForEndOfHit == false && myBodyController.FASE == "active")
            {
                testForEndOfHit = true;
            }

            if (testForEndOfHit == true && myBodyController.FASE == string.Empty)
            {
                testForEndOfHit = false;
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        distributorFree = true;
    }


    #region Interface Implementation
    /// <summary>
    /// Being caught by a shield triggers no response from this behaviour.
    /// </summary>
    public override void catchedByShield()
    {
    }
    #endregion

    #region NoolsDefense

        // Esta función tiene la capacidad de asignar cuales sensores van a estar activos y que comportamiento utilizará cada uno de ellos.
    public override void SetSensor(sensorTypeEnumeration SensorType, bool state, PerfilAccionAtaque perfil)
    {
        // A new sensor type restarts the attack countdown, then the profile and flag go into the
        // matching slot, from FirstRange in slot 0 through SixthRange in slot 5. For example,
        // SetSensor(SecondRange, true, p) fills slot 1. Other types, such as NoRange, only update
        // sensorActivo.
        if (sensorActivo != SensorType)
        {
            sensorActivo = SensorType;
            secondsToStartAttack = 0;
        }


        // Calls made before Start built the lists still update sensorActivo but store nothing.
        if (listaPerfiles == null) { return; }

        switch (SensorType)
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
            default:
                break;
        }
    }

    /// <summary>
    /// Number of RangeTriggered values, set in Start and recomputed on each reset.
    /// </summary>
    private int totalRanges;
    private bool HaciendoAtaque = false;
    public bool _isInRange;
    /// <summary>
    /// True from the moment the attack countdown fires until distribuyeAccionesAtaque finishes;
    /// while it is true, FixedUpdate keeps the chosen attack even when out of range and skips
    /// movement decisions.
    /// </summary>
    private bool _isAttackingVolante;
    /// <summary>
    /// True while the pre-attack countdown runs.
    /// </summary>
    public bool StartTimer;
    /// <summary>
    /// Countdown in seconds compared with SegundosParaComenzar; SetSensor resets it on a
    /// sensor-type change, and FixedUpdate resets it when a profile is chosen or dropped.
    /// </summary>
    public float secondsToStartAttack;
    public bool _iniciadoConteoParaAtaque;

    /// <summary>
    /// One flag per range, written by SetSensor and cleared when a sensor's profile is taken by an
    /// attack or an interrupt.
    /// </summary>
    public List<bool> _activeProximity;
    /// <summary>
    /// Attack profile currently counting down or running; null means none.
    /// </summary>
    PerfilAccionAtaque accionesDeAtaque;
    private int currentRange = -1;

    #endregion NoolsDefense

    #region Nools Attack Procedure

        /// <summary>
        /// Cleared by distribuyeAccionesAtaque before each processAttack run and set back when that
        /// attack ends.
        /// </summary>
        bool distributorFree = true;
        /// <summary>
        /// Last sensor type passed to SetSensor; NoRange when nothing is in range.
        /// </summary>
        sensorTypeEnumeration sensorActivo = sensorTypeEnumeration.NoRange;
        /// <summary>
        /// Attack profile per range slot, paired with _activeProximity; null until a sensor
        /// reports.
        /// </summary>
        private List<PerfilAccionAtaque> listaPerfiles; 

    #endregion  Nools Attack Procedure

}
