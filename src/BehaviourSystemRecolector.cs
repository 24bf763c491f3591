/*
 * Drives an enemy bot each physics step. FixedUpdate picks one activity in priority order: a
 * proximity-triggered attack profile, a random gun shot at Randall, a hostile emergent profile,
 * search toward Randall, patrol, or idle. It then starts the matching coroutine by name. Each
 * activity plays weighted-random PerfilAccionMovimiento lists through rutinaProcesamientoPerfil,
 * which clears the shared ProcesandoPerfil flag when a list ends. The mode flags
 * (HaciendoBusqueda, HaciendoPatrullaje, HaciendoIdle, _isAttacking) end the running loops, and
 * StopCurrentCoroutines halts them by string name. Proximity sensors report through SetSensor into
 * per-range slots that distribuyeAccionesAtaque consumes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BehaviourSystemRecolector : BehaviourSystemBase
{
    /// <summary>
    /// Found in Start as the DashActiveSensor child of Randall's transform.
    /// distribuyeAccionesAtaque shows and hides it during a dash and reads its DashActive flag to
    /// cancel the dash, and OnDisable hides it.
    /// </summary>
    private DashActiveSensor _sensorDashActive;
    /// <summary>
    /// Read only in OnEnable, and only while ActivateInterruptor is set. When a wall touches the
    /// side opposite the facing, a roll of Random.Range(0, 100) below PercentageToEscape plays
    /// EscapeAction once. For example, 30 lets rolls 0 to 29 escape, which is 30 of 100 outcomes.
    /// </summary>
    public bool CanEscapeAfterReaction;
    public int PercentageToEscape;
    public PerfilAccionMovimiento EscapeAction;
    /// <summary>
    /// While an attack is counting down or playing, FixedUpdate copies this into
    /// myBodyController.useLimitFloor, which turns edge detection on or off.
    /// </summary>
    public bool DetectarOrillaAtaque;

    [Tooltip("Esta opción hace que el enemigo siempre se mantenga viendo hacia Randall independientemente del perfil de direcciones")]
    public bool SiempreViendoHaciaRandall;

    /// <summary>
    /// Heading schedule that ProcedimientoIdle cycles through, one entry per Direccion/Segundos
    /// pair. When the list is empty, Start forces SiempreViendoHaciaRandall to true, so the
    /// schedule is never indexed.
    /// </summary>
    public List<DireccionXTiempo> PerfilDirecciones;
    public List<PerfilAccionMovimiento> AccionesOrilla;

    public bool PuedeDispararBusqueda;
    public bool PuedeDispararPatrullaje;
    public bool PuedeDispararIdle;

    private float currentTimeToFire;
    private int StartBurstList;
    public float[] SecondsBetweenBurstList;
    public float SecondsIdleAfterBurst = 1f;
    private float SecondsBetweenBurst = 3.5f;

    /// <summary>
    /// Shot distances used by lookForRandall and processingGunAttack. With 15 and 30, Randall at 10
    /// units gets no shot, at 20 gets a jab, and at 40 gets the special (laser) button.
    /// </summary>
    public float DistanceForLaser = 30f;
    public float DistanceForBullet = 15f;

    /// <summary>
    /// Only ever cleared in this class. ProcesaAcercamientoBusqueda skips its per-step work while
    /// this or ShootingGun is true.
    /// </summary>
    private bool StartShootingGun;
    private bool shootingGunUnderControl;
    /// <summary>
    /// Added to _cummulativePercentageToShoot on every eligible step. The sum is compared against a
    /// roll between 0 and 99.99. With 0.001, the sum reaches 1.0 after 1000 eligible steps, which
    /// beats a roll of 0.8 at that point.
    /// </summary>
    public float PercentageToShoot = 0.001f;

    /// <summary>
    /// True while rutinaProcesamientoPerfil is playing currentActionProfile. Callers set it to true
    /// before starting the routine, and the routine clears it when the list ends or is missing.
    /// Every activity loop polls it to know when to pick the next profile.
    /// </summary>
    private bool ProcesandoPerfil = false;
    /// <summary>
    /// Profile that rutinaProcesamientoPerfil reads when it starts, so it must be assigned before
    /// each StartCoroutine("rutinaProcesamientoPerfil").
    /// </summary>
    private PerfilAccionMovimiento currentActionProfile;

    /// <summary>
    /// Written through ref by validaOrillasYPared on each loop step of search and patrol.
    /// </summary>
    private bool OrillaDetectada = false;
    private bool ParedDetectada = false;

    /// <summary>
    /// True while CambiarDireccion runs. Patrol loops wait until it clears, and ProcedimientoIdle
    /// will not start a second turn while it is set.
    /// </summary>
    private bool procesandoCambioDireccion;

    [Tooltip("Si es atacado, ejecutará las acciones de ataque una tras otra, si no, se devuelve a las acciones que estaba ejecutando")]
    public bool DistribuirVersionOriginal = true;

    /// <summary>
    /// FixedUpdate stores a lower-range profile here and raises InterrumpirAccion while an attack
    /// action plays. The timed-action loop in distribuyeAccionesAtaque ends early on the flag. When
    /// distribuyeAccionesAtaque next starts, it swaps in the buffered profile and restarts itself.
    /// </summary>
    private PerfilAccionAtaque bufferAccionesDeAtaque;
    private bool InterrumpirAccion;

    /// <summary>
    /// True while HostileInRange drives ProcesaPerfilEmergente. FixedUpdate returns before search,
    /// patrol or idle while it is set.
    /// </summary>
    private bool ProcesandoPerfilEmergente;

    // Puntos de traslape
    private float limiteIzquierda, limiteDerecha;
    /// <summary>
    /// Patrol geometry is filled by DeterminarAreaValidaParaPatrullaje. The platform is treated as
    /// localScale.x wide and centered on its position. ProcesaPatrullajeArea turns at
    /// limiteIzquierda and limiteDerecha.
    /// </summary>
    private float mitadArea;
    private float AnchoTotalPlataforma;
    private float limiteIzquierdoPlataforma, limiteDerechoPlataforma;
    private float AreaToTheLeft, AreaToTheRight;
    /// <summary>
    /// Tells FixedUpdate whether a patrol coroutine may start after the area is recomputed.
    /// </summary>
    private bool areaDeterminada = false;

    // Estos datos vienen del Smart Object
    private AccionMovimiento currentAccionMovimiento;

    // Detección de proximidad
    private int currentRange = -1;

    /// <summary>
    /// Cleared while processAttack or processJumpAttack is running. Each of them sets it back when
    /// it ends, and distribuyeAccionesAtaque polls it before moving to the next action.
    /// </summary>
    private bool distributorFree = true;
    public InputAction accionParaDisparar;

    /// <summary>
    /// Last sensor type passed to SetSensor. It is reset to NoRange when nothing is in range and no
    /// attack is playing.
    /// </summary>
    private sensorTypeEnumeration sensorActivo = sensorTypeEnumeration.NoRange;

    /// <summary>
    /// True while the search loop plays AccionesLimiteBusquedaInterna. On leaving the inner limit,
    /// that profile is stopped so a normal search profile can start.
    /// </summary>
    private bool EnAreaInterna;
    /// <summary>
    /// Set by ProcesaPatrullajeArea when the bot passes the limit in its direction of travel, and
    /// cleared when a new movement profile starts.
    /// </summary>
    private bool LimiteAlcanzado;
    /// <summary>
    /// Step counter and target used by CambiarDireccion.
    /// </summary>
    private int ciclos;
    private int totalCiclos;
    /// <summary>
    /// Countdown in seconds until ProcedimientoIdle moves to the next PerfilDirecciones entry.
    /// </summary>
    private float tiempoParaCambiarDireccion;

    /// <summary>
    /// Starts at -1 so that the first increment in ProcedimientoIdle selects entry 0.
    /// </summary>
    private int currentHeadingItem;

    /// <summary>
    /// Shared wait counters for the Wonkie pauses and timed actions in rutinaProcesamientoPerfil
    /// and distribuyeAccionesAtaque.
    /// </summary>
    private int framesTotal;
    private int framesToWait;
    private float secondsTotal;

    /// <summary>
    /// Attack profile being counted down or played; null means no attack is pending. FixedUpdate
    /// compares its Rango with slot indexes to decide whether a lower slot replaces it.
    /// </summary>
    private PerfilAccionAtaque accionesDeAtaque;
    /// <summary>
    /// One slot per RangeTriggered value. SetSensor writes the slots, and they are cleared to null
    /// when consumed. FixedUpdate scans them from index 0 upward.
    /// </summary>
    private List<PerfilAccionAtaque> listaPerfiles;

    /// <summary>
    /// Attack-list entry currently being played. FixedUpdate checks its ActionType before buffering
    /// an interruption, and it is nulled when distribuyeAccionesAtaque finishes.
    /// </summary>
    private AccionMovimiento accion;

    /// <summary>
    /// Recomputed at the start of each FixedUpdate decision as the OR of all _activeProximity
    /// slots.
    /// </summary>
    public bool _isInRange;
    private int totalRanges;
    public List<bool> _activeProximity;

    private bool HaciendoAtaque;
    /// <summary>
    /// Grows by fixedDeltaTime each step while ContinuaTimerAtaque holds. The attack distributor
    /// starts on the step it reaches accionesDeAtaque.SegundosParaComenzar.
    /// </summary>
    public float secondsToStartAttack;
    private float secondsTotalD;
    /// <summary>
    /// processAttack captures the facing here at its start, so forward and backward taps use the
    /// direction the bot had when the attack began.
    /// </summary>
    private float myDirection;
    public bool _iniciadoConteoParaAtaque;

    /// <summary>
    /// A roll of 0 means no roll has been made yet. The roll is then kept across steps until a shot
    /// fires, while the cumulative value resets whenever the bot turns away or Randall is too
    /// close.
    /// </summary>
    public float _cummulativePercentageToShoot = 0f;
    public float _chanceToShoot = 0f;

    /// <summary>
    /// Set by processAttack once FASE reads "active", so the next empty FASE marks the end of the
    /// hit.
    /// </summary>
    private bool testForEndOfHit;
    /// <summary>
    /// Recomputed every FixedUpdate. When false, secondsToStartAttack is reset to 0.
    /// </summary>
    private bool ContinuaTimerAtaque;

    /// <summary>
    /// Busca a Randall para posiblemente hacer el fuego
    /// </summary>
    /// <returns></returns>
    private bool lookForRandall()
    {
        // Returns true only on the step a shot starts. The facing must match Randall's relative
        // position, and his distance must be at least DistanceForBullet. Each eligible step adds
        // PercentageToShoot, and the shot fires once the held roll falls below the sum. For
        // example, with PercentageToShoot 0.5 and a roll of 2.3, the fifth consecutive eligible
        // step gives 2.5 and fires.
        bool IsshootingGun = false;

        float headingRandall = EncounterController.Instance.getPlayerRelativePosition(myBodyController.transform);
        // Turning away resets the accumulated chance but keeps the existing roll.
        if (myBodyController.direction != headingRandall)
        {
            // Al cambiar de dirección se reinicia el porcentaje acumulado
            _cummulativePercentageToShoot = 0f;
            return IsshootingGun;
        }

        // Si mi dirección es hacia Randall y Randall está en el rango de antes de emisión
        // entonces juzgamos su distancia
        // Validamos que la distancia sea igual o mayor a la distancia que quisimos del rectángulo fuego
        float randallDistance = EncounterController.Instance.getPlayerRelativeDistance(myBodyController.transform);

        // Randall closer than DistanceForBullet also restarts accumulation, so the chance only
        // builds while he stays far enough away.
        if (randallDistance < DistanceForBullet)
        {
            _cummulativePercentageToShoot = 0f;
            return IsshootingGun;
        }

        // Todas las condiciones se cumplen, vamos a generar un porcentaje de fuego en frames
        // según el porcentaje que desee el Smart Object
        _cummulativePercentageToShoot += PercentageToShoot;

        // Generamos un 0.00
        if (_chanceToShoot == 0f)
            _chanceToShoot = UnityEngine.Random.Range(0.00f, 99.99f);

        // Y vemos si el numerito es menor al porcentaje que generamos
        // Disparo!!
        if (_chanceToShoot < _cummulativePercentageToShoot)
        {
            IsshootingGun = true;

            // Clearing both values makes the next shot roll afresh and accumulate from zero.
            _chanceToShoot = 0f;
            _cummulativePercentageToShoot = 0f;

            // All activity coroutines are stopped and every mode flag cleared. With _isAttacking
            // set, FixedUpdate returns early until processingGunAttack clears it; afterwards the
            // flags are false, so the right activity restarts on a later step.
            StopCurrentCoroutines();
            HaciendoBusqueda = false;
            HaciendoPatrullaje = false;
            HaciendoIdle = false;
            ProcesandoPerfil = false;
            ProcesandoPerfilEmergente = false;
            ProcesandoPerfilEscapePared = false;

            _isAttacking = true;

            myIObj.StopBothAxis();
            // Started by name so that StopCurrentCoroutines can stop it.
            StartCoroutine("processingGunAttack", randallDistance);
        }

        return IsshootingGun;
    }

    /// <summary>
    /// Esta corrutina dispara hacia Randall según su distancia (puño o láser)
    /// y espera hasta que el disparo termine para liberar el estado de ataque.
    /// </summary>
    /// <param name="randallDistance"></param>
    /// <returns></returns>
    private IEnumerator processingGunAttack(float randallDistance)
    {
        // Jab below DistanceForLaser; otherwise the current facing is tapped for one frame and
        // SpecialButton is pressed one fixed step later. The loop then polls each fixed step until
        // the move ends, and only then releases _isAttacking.
        bool esLaser = false;

        if (randallDistance < DistanceForLaser)
            myIObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);

        else
        {
            esLaser = true;

            if (myBodyController.direction == -1f)
                myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);

            else
                myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);

            yield return new WaitForFixedUpdate();
            myIObj.SetButtonDown(InputAction.SpecialButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
        }

        // The laser only counts as finished after FASE has been seen as "startup". Without this
        // flag, an empty FASE before startup would end the wait at once.
        bool actionStarted = false;
        while (true)
        {
            // Esto solo aplica para disparo de láser  
            if (esLaser)
            {
                if (actionStarted == false)
                {
                    if (myBodyController.FASE == "startup")
                        actionStarted = true;
                }

                if (actionStarted)
                {
                    if (myBodyController.FASE == string.Empty)
                        break;
                }
            }
            else
            {
                // Esto aplica para disparo de puño
                if (myBodyController.gameObject.GetComponent<movesRecolector>()._IsShooting == false)
                {
                    break;
                }
            }
            yield return new WaitForFixedUpdate();
        }
        _isAttacking = false;
    }

    /// <summary>
    /// Plays EscapeAction once through rutinaProcesamientoPerfil and waits for ProcesandoPerfil to
    /// clear. It then switches off the interruptor sensors, switches on those marked
    /// ActivarAlFinalizarComportamiento, and clears ProcesandoPerfilEscapePared so FixedUpdate
    /// resumes.
    /// </summary>
    private IEnumerator procesaEscapePared()
    {
        // Usa el perfil de escape
        currentActionProfile = EscapeAction;
        ProcesandoPerfil = true;
        // Passing the current heading turns generic AxisMovement and Walk entries into left or
        // right inputs.
        StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);

        while (true)
        {
            if (!ProcesandoPerfil)
                break;
            yield return new WaitForFixedUpdate();
        }

        // OnEnable skipped sensor setup when it chose to escape, so the sensors are rearmed here
        // instead.
        for (int x = 0; x < botController.ProximitySensorCollection.Count; x++)
        {
            BotSensorProximity sensor = botController.ProximitySensorCollection[x];
            if (sensor.InterrumpirCombo)
            {
                sensor.gameObject.SetActive(false);
            }
            else
            {
                if (sensor.ActivarAlFinalizarComportamiento)
                {
                    sensor.gameObject.SetActive(true);
                }
            }
        }

        ProcesandoPerfilEscapePared = false;
    }

    void Awake()
    {
        // Start reads botController.bodyController, so this must run first.
        botController = this.GetComponent<EnemyStateControllerBase>();
    }

    void Start()
    {
        myBodyController = botController.bodyController;
        myIObj = myBodyController.IObj;
        // Looks up the child by the name "DashActiveSensor"; Start fails if Randall has no such
        // child.
        _sensorDashActive = myBodyController._randall.transform.FindChild("DashActiveSensor").gameObject.GetComponent<DashActiveSensor>();

        StartBurstList = UnityEngine.Random.Range(0, SecondsBetweenBurstList.Length - 1);

        UpdateProperties(PerfilPrefabBusqueda, PerfilPrefabPatrullaje, true);
        // SetSensor writes indexes 0 to 5, so RangeTriggered must have at least six values for
        // these lists to hold every sensor.
        totalRanges = Enum.GetValues(typeof(RangeTriggered)).Length;

        // Both lists are created here. SetSensor returns early while listaPerfiles is still null.
        _activeProximity = new List<bool>();
        listaPerfiles = new List<PerfilAccionAtaque>();
        for (int x = 0; x < totalRanges; x++)
        {
            this._activeProximity.Add(false);
            this.listaPerfiles.Add(null);
        }

        if (PerfilDirecciones.Count == 0)
            SiempreViendoHaciaRandall = true;

        // Zeroing the sizes for physical patrol makes the minimum-width check in
        // DeterminarAreaValidaParaPatrullaje pass for any non-negative platform width.
        if (PatrullajeFisico)
        {
            AreaDePatrullaje = 0f;
            AreaDePatrullajeMinimo = 0f;
        }

        // The deceleration distance is added once, so area limits keep enough margin from platform
        // ends for the bot to stop.
        AreaLibreEnEsquina += botController.DistanceForDeceleration(InputAction.AxisMovement);

        sensorActivo = sensorTypeEnumeration.NoRange;
    }

    void OnDisable()
    {
        // Resets firing, sensor slots, pending attack and mode flags, and stops every coroutine on
        // this component. All proximity sensors are hidden; OnEnable rearms them.
        this.StartShootingGun = false;
        this.ShootingGun = false;

        _sensorDashActive.gameObject.SetActive(false);



        // The slots must already exist from Start; the loop overwrites them without resizing.
        this.totalRanges = Enum.GetValues(typeof(RangeTriggered)).Length;
        for (int x = 0; x < totalRanges; x++)
        {
            this._activeProximity[x] = false;
            this.listaPerfiles[x] = null;
        }

        this.StopAllCoroutines();
        procesandoCambioDireccion = false;
        ProcesandoPerfilEscapePared = false;
        HaciendoBusqueda = false;
        HaciendoPatrullaje = false;
        HaciendoIdle = false;

        _isInRange = false;
        _isAttacking = false;
        _iniciadoConteoParaAtaque = false;
        accionesDeAtaque = null;
        this.sensorActivo = sensorTypeEnumeration.NoRange;

        ProcesandoPerfilEmergente = false;
        currentRange = -1;

        for (int x = 0; x < botController.ProximitySensorCollection.Count; x++)
        {
            BotSensorProximity sensor = botController.ProximitySensorCollection[x];
            sensor.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // With ActivateInterruptor set, either the wall escape runs, or, if any sensor has
        // InterrumpirCombo, only those sensors stay active. Otherwise interruptor sensors are
        // turned off and ActivarAlFinalizarComportamiento sensors on, and other sensors keep their
        // current state.
        if (ActivateInterruptor)
        {
            if (CanEscapeAfterReaction)
            {
                // The wall counts only on the side opposite the facing: facing left (-1) with a
                // right wall, or facing right with a left wall.
                if ((myBodyController.direction == -1f && myBodyController.collisionWallRight) ||
                    (myBodyController.direction == 1f && myBodyController.collisionWallLeft))
                {
                    // Integer Random.Range excludes its upper bound, so rolls run 0 to 99.
                    int porcentaje = UnityEngine.Random.Range(0, 100);
                    if (porcentaje < PercentageToEscape)
                    {
                        ProcesandoPerfilEscapePared = true;
                        StartCoroutine("procesaEscapePared");
                        // Returning here leaves sensor setup to the end of procesaEscapePared.
                        return;
                    }
                }
            }

            // First pass only checks whether any interruptor sensor exists; the second pass
            // applies the matching activation pattern.
            bool encontradoInterruptor = false;
            for (int x = 0; x < botController.ProximitySensorCollection.Count; x++)
            {
                BotSensorProximity sensor = botController.ProximitySensorCollection[x];
                if (sensor.InterrumpirCombo)
                {
                    encontradoInterruptor = true;
                    break;
                }
            }
            if (encontradoInterruptor)
            {
                for (int x = 0; x < botController.ProximitySensorCollection.Count; x++)
                {
                    BotSensorProximity sensor = botController.ProximitySensorCollection[x];
                    if (sensor.InterrumpirCombo)
                    {
                        sensor.gameObject.SetActive(true);
                    }
                    else
                    {
                        sensor.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int x = 0; x < botController.ProximitySensorCollection.Count; x++)
                {
                    BotSensorProximity sensor = botController.ProximitySensorCollection[x];
                    if (sensor.InterrumpirCombo)
                    {
                        sensor.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (sensor.ActivarAlFinalizarComportamiento)
                        {
                            sensor.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        else
        {
            for (int x = 0; x < botController.ProximitySensorCollection.Count; x++)
            {
                BotSensorProximity sensor = botController.ProximitySensorCollection[x];
                if (sensor.InterrumpirCombo)
                {
                    sensor.gameObject.SetActive(false);
                }
                else
                {
                    if (sensor.ActivarAlFinalizarComportamiento)
                    {
                        sensor.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    public override void DirectControl()
    {
        // Player control clears every mode flag and stops all coroutines. FixedUpdate also returns
        // early while PLAYERCONTROLLED holds, so nothing restarts until control returns.
        if (myBodyController.PLAYERCONTROLLED)
        {
            HaciendoBusqueda = false;
            HaciendoPatrullaje = false;
            HaciendoAtaque = false;
            HaciendoIdle = false;
            StopAllCoroutines();
        }
    }

    public override void setEnemigoMareado(bool state)
    {
        // Becoming dizzy clears the same firing, slot and attack state as OnDisable, but stops
        // only the named activity coroutines and leaves the sensors as they are. Recovering rearms
        // the sensors the same way as the non-interruptor path in OnEnable.
        if (state)
        {
            
            this.StartShootingGun = false;
            this.ShootingGun = false;
            this.totalRanges = Enum.GetValues(typeof(RangeTriggered)).Length;
            for (int x = 0; x < totalRanges; x++)
            {
                this._activeProximity[x] = false;
                this.listaPerfiles[x] = null;
            }
            this.StopCurrentCoroutines();
            HaciendoBusqueda = false;
            HaciendoPatrullaje = false;
            HaciendoIdle = false;

            _isInRange = false;
            _isAttacking = false;
            _iniciadoConteoParaAtaque = false;
            accionesDeAtaque = null;
            this.sensorActivo = sensorTypeEnumeration.NoRange;

            ProcesandoPerfilEmergente = false;
            currentRange = -1;
        }
        else
        {
            for (int x = 0; x < botController.ProximitySensorCollection.Count; x++)
            {
                BotSensorProximity sensor = botController.ProximitySensorCollection[x];
                if (sensor.InterrumpirCombo)
                {
                    sensor.gameObject.SetActive(false);
                }
                else
                {
                    if (sensor.ActivarAlFinalizarComportamiento)
                    {
                        sensor.gameObject.SetActive(true);
                    }
                }
            }
        }
        // FixedUpdate checks EnemigoMareado and does nothing while it is true.
        this.EnemigoMareado=state;
    }

    public override void ShutDownSystems()
    {
        // Stops every coroutine but leaves the mode flags untouched.
        StopAllCoroutines();
    }

    // FixedUpdate is called once per frame
    void FixedUpdate()
    {
#region Validaciones especiales de movimiento
        // Antes de hacer cualquier cosa verificamos que el bot
        // esté inicializado, si no es así no hacemos nada
         if (!botController.EnemigoInicializado)
            return;

        // Verificamos si el bot es válido, solo por este sistema que es de los principales por AI        
        if (botController.generalState != AwarenessLevel.EnemyActive)
        {
            // Disabling the component triggers OnDisable, which resets all attack and sensor state
            // before it stops.
            this.enabled = false;
            return;
        }

        // Si el bot está en proceso de detectar a Randall no puede hacer nada en especial
        if (botController.MovingFromIdleToControlled)
            return;

        // Si el enemigo se está mareando no hacemos nada
        if (EnemigoMareado)
            return;

        // Si el jugador está controlando la entidad desde este Behaviour no hacemos nada
        if (myBodyController.PLAYERCONTROLLED)
            return;
        
        // Si está en modo patrullaje verificamos que
        // siempre esté sobre una plataforma, si no es así, la referencia
        // de la plataforma no es válida
        if (_haciendoPatrullaje && !myBodyController.isGrounded)
        {
            // Nulling the platform makes the patrol branch recompute the patrol area once the bot
            // is grounded again.
            InstanciaPlataforma = null;
            return;
        }

        if (ProcesandoPerfilEscapePared)
            return;

        // While a gun shot is flagged, no new decision is made this step.
        if (ShootingGun)
            return;

#endregion       
        DeterminarDistanciaYDireccion();

        //Si en algún rango hay un objetivo, activa el flag
        this._isInRange = false;
        // Any single active slot puts the bot in range.
        for (int x = 0; x < totalRanges; x++)
        {
            if (_activeProximity[x])
            {
                this._isInRange = true;
            }
        }

        //Si se detectó un objetivo, se activa este flag para el procedimiento de abajo y se da
        //de alta el objetivo en el EncounterController
        ContinuaTimerAtaque = false;
        if (this._isInRange)
        {
            if (EncounterController.Instance.currentEncounterObject != null)
                EncounterController.Instance.currentEncounterObject.RandallAtacado = true;

            // Slots are scanned from index 0. With no pending profile, the first filled slot
            // becomes the pending attack with the timer reset. A slot below the pending Rango
            // either buffers an interruption or replaces the pending profile. Reaching the pending
            // Rango keeps counting and ends the scan, and higher slots are ignored. For example,
            // with pending Rango 2, slot 0 arriving while nothing plays replaces it without
            // resetting the timer.
            for (int x = 0; x < listaPerfiles.Count; x++)
            {
                //Los registros siempre vienen ordenados por rango, de menor a mayor
                if (this.listaPerfiles[x] != null)
                {
                    //si apenas tiene un objetivo, ni modo, tira directo
                    if (this.accionesDeAtaque == null)
                    {
                        StopCurrentCoroutines();                        
                        HaciendoBusqueda = false;
                        HaciendoPatrullaje = false;
                        HaciendoIdle = false;
                        this.secondsToStartAttack = 0f;
                        this.accionesDeAtaque = this.listaPerfiles[x];
                        this.ContinuaTimerAtaque = true;
                        break;
                    }

                    //Si el rango es menor o igual al registrado es que debe ejecutarse el 
                    //Smart Object de este rango
                    if (x < this.accionesDeAtaque.Rango)
                    {
                        if (this.listaPerfiles[x] != null && this.accion != null)
                        {
                            //Revisa si la acción que estaba ejecutando se puede interrumpir (es un dash)
                            if (!(this.accion.ActionType == InputAction.JumpButton || this.accion.ActionType == InputAction.BackDash || this.accion.ActionType == InputAction.DashButton) || this.accion.ActionType < InputAction.FierceButton)
                            {
                                //Ni modo de igual manera interrumpir la acción porque Randall sigue en otro rango
                                //aunque su posición cambie
                                bufferAccionesDeAtaque = this.listaPerfiles[x];
                                InterrumpirAccion = true;
                                this.ContinuaTimerAtaque = false;
                                // The sensor with SensorID x is hidden and its slot cleared, so
                                // the same profile is not picked up again on the next step.
                                for (int s = 0; s < botController.ProximitySensorCollection.Count; s++)
                                {
                                    BotSensorProximity sensor = botController.ProximitySensorCollection[s];
                                    if (sensor.SensorID == x)
                                    {
                                        sensor.gameObject.SetActive(false);
                                        _activeProximity[x] = false;
                                        listaPerfiles[x] = null;

                                    }
                                }
                                // ContinuaTimerAtaque is false here, so the start timer resets
                                // while the current distributor keeps running and reads the
                                // buffer.
                                break;
                            }
                        }
                        //Detenemos la acción por si ya estaba en ejecución
                        StopCurrentCoroutines();
                       
                        // Reached when no action is playing or the interruption test failed. Any
                        // pending buffer is dropped, and the lower slot's profile becomes pending
                        // with the start timer left running.
                        this.distributorFree = true;
                        this.InterrumpirAccion = false;
                        this.bufferAccionesDeAtaque = null;

                        this.accionesDeAtaque = this.listaPerfiles[x];
                        this.ContinuaTimerAtaque = true;
                    }

                    //Primero busca de arriba hacia abajo, entonces, con el primer ataque detectado detiene busqueda
                    if (this.accionesDeAtaque.Rango == x)
                    {
                        this.ContinuaTimerAtaque = true;
                        break;
                    }
                }
            }
        }
        else
        {
            // When nothing is in range and no attack is playing, the pending profile and its timer
            // are dropped.
            if (!this._isAttacking)
            {
                this.sensorActivo = sensorTypeEnumeration.NoRange;
                accionesDeAtaque = null;
                secondsToStartAttack = 0f;
                
            }
                
        }

        //Este if administra el tiempo necesario para iniciar el ataque, una vez terminado, comienza la ejecución de las acciones
        //La activación en este caso es por medio de las condiciones de arriba, en este caso el sensor activo implica presencia de 
        //un objetivo en alguno de los rangos
        if (this.ContinuaTimerAtaque)
        {
            // Checked before the increment. For example, with SegundosParaComenzar 0.5 and
            // fixedDeltaTime 0.02, the distributor starts after about 25 increments.
            if (this.secondsToStartAttack >= accionesDeAtaque.SegundosParaComenzar)
            {
                StopCurrentCoroutines();

                HaciendoBusqueda = false;
                HaciendoPatrullaje = false;
                HaciendoIdle = false;
                _isAttacking = true;

                // Started by name so StopCurrentCoroutines can stop it, as FixedUpdate does when a
                // lower range takes over.
                StartCoroutine("distribuyeAccionesAtaque");
            }

            this.secondsToStartAttack += Time.fixedDeltaTime;
        }
        else
        {
            this.secondsToStartAttack = 0f;
        }

        // While an attack is counting down or playing, only edge detection is configured.
        // Shooting, emergent, search, patrol and idle are all skipped.
        if (this._isAttacking || this.ContinuaTimerAtaque)
        {
            // Si se está trasladando un punto fijo y es un ataque, perderá la capacidad de detectar orilla
            if (this.DetectarOrillaAtaque)
            {
                myBodyController.useLimitFloor = true;
            }
            else
            {
                myBodyController.useLimitFloor = false;
            }
            return;
        }
        
        //Busca a Randall, si lo encuentra entonces cambia el estado de fuego
        if (this.lookForRandall())
        {
            return;
        }

        #region Proceso de perfiles emergentes. Tipos de monedero

        //Lo pongo duros de momento en el HostileInRange, se actualiza en los sensores que tengan el smart object
        //de monedero de interacción CON Randall. Los de la izquierda en el EnemyStateControllerBase
        if (this.HostileInRange)
        {
            // Entering the hostile state stops the current activity, halts both axes and starts
            // the emergent loop once. Leaving it clears the flags so the loop ends and the
            // activities below can restart.
            if (ProcesandoPerfilEmergente == false)
            {
                HaciendoBusqueda = false;
                HaciendoPatrullaje = false;
                HaciendoIdle = false;
                ProcesandoPerfil = false;
                ProcesandoPerfilEmergente = true;

                StopCurrentCoroutines();
                botController.sendToInput(InputAction.BothAxisStop, 0.0f, false, ActionHeading.HaciaRandall);

                StartCoroutine("ProcesaPerfilEmergente");
            }
        }
        else if (ProcesandoPerfilEmergente)
        {
            ProcesandoPerfil = false;
            ProcesandoPerfilEmergente = false;
            StopCurrentCoroutines();
        }

        if (ProcesandoPerfilEmergente)
            return;

        #endregion

        //Inicia el algoritmo de estados dependiendo de la posición de Randall
        // De esta forma viene de fábrica (en caso de que no se pueda asignar) y el Smart Object
        // debe extender de la clase PerfilAccionMovimiento, de esta forma se asignan las listas de 
        // acciones que necesitan en su nueva instancia
        if (UsarSistemaDeBusqueda)
        {
            if (ReturningFromReaction)
                ReturningFromReaction = false;

            // The area is a box between posXLimiteExterno and posXLimiteTrasero, whose order
            // depends on the facing, and strictly between the lower and upper Y limits. The
            // previous step's DeterminarDistanciaYDireccion call filled these positions.
            bool BehindBackside = false;

            // Validamos que Randall esté en el rango vertical de búsqueda
            if (myBodyController.direction == -1f)
            {
                //Entramos al área de búsqueda Randall en X, Y a la derecha
                //Estamos de frente
                if (posYRandall < posYLimiteSuperior && posYRandall > posYLimiteInferior && // Y
                    posXRandall >= posXLimiteExterno && posXRandall <= posXLimiteTrasero)   // X
                {
                    BehindBackside = true;
                }
            }
            else
            {
                //Entramos al área de búsqueda Randall en X, Y a la derecha
                //Estamos dándole la espalda
                if (posYRandall < posYLimiteSuperior && posYRandall > posYLimiteInferior && // Y
                    posXRandall >= posXLimiteTrasero && posXRandall <= posXLimiteExterno)   // X
                {
                    BehindBackside = true;
                }
            }

            // Bot se mueve hacia el ataque luego de haber terminado el tiempo de reacción
            if (BehindBackside) //El ataque ya se realiza en el sistema de combate, aquí sólo reacciona.
            {
                // Si es un sistema huidizo sólo cambia la variable
                // y el sistema se encarga de modificar inmediatamente su estado con el cambio de la variable
                if (!EncounterController.Instance.currentEncounterObject.EncounterIsHostile)
                {
                    // In a non-hostile encounter, the bot drops to Idle and reports back through
                    // RandallWasSpottedReturn instead of searching.
                    botController.SetGeneralState(AwarenessLevel.Idle);
                    EncounterController.Instance.RandallWasSpottedReturn(botController);
                    return;
                }
                else
                {
                    //Al entrar al área de búsqueda se siguirá usando este perfil
                    if (RandallDetected == false)
                    {
                        // The switch to the first-contact search profile happens once. Later
                        // entries into the box keep using it as PerfilPrefabBusqueda.
                        RandallDetected = true;
                        UpdateProperties(SearchProfileAfterFirstContact, null, false);
                        if (SearchProfileAfterFirstContact != null)
                            PerfilPrefabBusqueda = SearchProfileAfterFirstContact;
                    }
                }

                // Detectar orilla al acercarse a Randall
                if (DetectarOrillaBusqueda)
                    myBodyController.useLimitFloor = true;
                else
                    myBodyController.useLimitFloor = false;

                // Validamos que el bot siempre esté viendo hacia Randall
                if ((myBodyController.direction == -1f && posXRandall > miPosX) ||
                    (myBodyController.direction == 1f && posXRandall < miPosX))
                {
                    // Flipping direction also updates DireccionActualMovimiento, so later profiles
                    // move the same way the bot faces.
                    myBodyController.direction = -myBodyController.direction;
                    if (myBodyController.direction == -1f)
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                    else
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                }

                // The search loop starts only on the transition into search. While
                // HaciendoBusqueda stays true, each step returns here and leaves that loop
                // running.
                if (HaciendoBusqueda == false)
                {
                    StopCurrentCoroutines();
                    HaciendoBusqueda = true;
                    HaciendoPatrullaje = false;
                    HaciendoIdle = false;

                    //suponemos que al pasar por aquí ya se encontró el objetivo al menos X veces, 
                    //Como el proceso se está repitiendo hay que asignar el randallvisto en true
                    if (EncounterController.Instance.currentEncounterObject != null)
                        EncounterController.Instance.currentEncounterObject.RandallVisto = true;

                    StartCoroutine("ProcesaAcercamientoBusqueda");
                }
                return;
            }
            else
            {
                // Clearing the flag makes ProcesaAcercamientoBusqueda exit on its next step.
                HaciendoBusqueda = false;
            }
        }
        else
        {
            HaciendoBusqueda = false;
        }

        if (UsarSistemaDePatrullaje)
        {
            // Si estoy en búsqueda, primero reviso que Randall esté en el área de ataque, entonces primero
            // hay que validar que randall no pueda ser accesible en la búsqueda, no tiene caso empezar patrullaje
            bool puedePatrullar = true;
            if (UsarSistemaDeBusqueda)
            {
                // With search enabled, patrol is allowed only when Randall's X lies outside the
                // Trasero–Externo span. For example, facing right with Trasero 10 and Externo 20,
                // Randall at 15 but outside the Y band blocks both search and patrol, so the bot
                // idles.
                puedePatrullar = false;
                if (myBodyController.direction == 1f)
                {
                    if (posXRandall < posXLimiteTrasero || posXRandall > posXLimiteExterno)
                        puedePatrullar = true;
                }
                else if (myBodyController.direction == -1f)
                {
                    if (posXRandall > posXLimiteTrasero || posXRandall < posXLimiteExterno)
                        puedePatrullar = true;
                }
            }

            if (puedePatrullar)
            {
                if (ReturningFromReaction)
                {
                    // After a reaction the bot turns toward Randall, and nulling the platform
                    // forces the area to be recomputed below.
                    myBodyController.direction = (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform);
                    InstanciaPlataforma = null;
                }

                if (HaciendoPatrullaje == false)
                {
                    StopCurrentCoroutines();
                    HaciendoBusqueda = false;
                    HaciendoPatrullaje = true;
                    HaciendoIdle = false;

                    // Como comienza el patrullaje se "resetea"
                    InstanciaPlataforma = null;
                }

                // Detectar orilla al patrullar
                if (DetectarOrillaPatrullaje)
                    myBodyController.useLimitFloor = true;
                else
                    myBodyController.useLimitFloor = false;

                // A null platform triggers a full area recompute and a restart of the chosen
                // patrol coroutine. A different non-null platform is only adopted, so crossing
                // onto a new platform keeps the old limits.
                if (InstanciaPlataforma != myBodyController.PlatformTransform)
                {
                    if (InstanciaPlataforma == null)
                    {
                        InstanciaPlataforma = myBodyController.PlatformTransform;
                        // Both patrol coroutines are stopped first so that two patrol loops never
                        // run at once after a restart.
                        StopCoroutine("ProcesaPatrullajeArea");
                        StopCoroutine("Procesa_patrullajeFisico");

                        areaDeterminada = false;
                        // FixedUpdate clears areaDeterminada just before this call, so a null
                        // platform leaves it false.
                        DeterminarAreaValidaParaPatrullaje();

                        if (areaDeterminada)
                        {
                            HaciendoPatrullaje = true;

                            if (PatrullajePorArea)
                                StartCoroutine("ProcesaPatrullajeArea");
                            else
                            {
                                if (PatrullajeFisico)
                                    StartCoroutine("Procesa_patrullajeFisico");
                            }
                        }
                        else
                        {
                            HaciendoPatrullaje = false;
                        }

                        //si hubo otra instancia de plataforma es que hubo pasó por una transición
                        //Si repite plataforma (entró y salio) se asume que no hubo transición
                        //Por tanto no es necesario volver a entrar

                        if (PatrullajePorArea && areaDeterminada)
                            HaciendoPatrullaje = true;
                    }
                    else
                    {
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

        // Idle is the fallback when neither search nor patrol claims the step. HaciendoIdle stays
        // true afterwards, so ProcedimientoIdle is started only once.
        if (!HaciendoBusqueda && !HaciendoPatrullaje && !HaciendoIdle)
        {
            StopCurrentCoroutines();
            HaciendoIdle = true;
            ReturningFromReaction = false;
            StartCoroutine("ProcedimientoIdle");
        }
    }

    /// <summary>
    /// Keeps a weighted-random AccionesPerfilEmergenteHostil profile playing, picking a new one
    /// each time the previous one ends. When FixedUpdate clears ProcesandoPerfilEmergente, it stops
    /// the running profile and exits.
    /// </summary>
    private IEnumerator ProcesaPerfilEmergente()
    {
        while (true)
        {
            if (!ProcesandoPerfilEmergente)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                ProcesandoPerfil = false;
                break;
            }

            if (!ProcesandoPerfil)
            {
                ProcesandoPerfil = true;
                currentActionProfile = getPerfilAccionMovimiento(AccionesPerfilEmergenteHostil);
                StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
            }

            yield return new WaitForFixedUpdate();
        }
    }
    
    /// <summary>
    /// Determina un área válida para el patrullaje a partir del punto fijo
    /// </summary>
    private void DeterminarAreaValidaParaPatrullaje()
    {
        // The platform edges are position.x plus or minus localScale.x / 2, and the start
        // direction follows ComoCalculaDireccionEnPatrullaje. For example, a platform at x 0 with
        // scale 20 has edges -10 and 10. With the bot at -7, area 8 (half 4) and margin 1, the
        // left side is only 3, so the limits become -9 and -1.
        mitadArea = AreaDePatrullaje / 2;

        if (InstanciaPlataforma != null)
        {
            AnchoTotalPlataforma = InstanciaPlataforma.localScale.x;
            limiteIzquierdoPlataforma = InstanciaPlataforma.position.x - (InstanciaPlataforma.localScale.x / 2);
            limiteDerechoPlataforma = limiteIzquierdoPlataforma + InstanciaPlataforma.localScale.x;

            AreaToTheLeft = Mathf.Abs(miPosX - limiteIzquierdoPlataforma);
            AreaToTheRight = Mathf.Abs(miPosX - limiteDerechoPlataforma);

            switch (ComoCalculaDireccionEnPatrullaje)
            { 
                case OpcionDireccionPatrullaje.LadoMasCorto:
                    // On a tie between the two sides, both shortest-side and longest-side choose
                    // right.
                    if (AreaToTheLeft < AreaToTheRight)
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                    else
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                    break;
                case OpcionDireccionPatrullaje.LadoMasLargo:
                    if (AreaToTheLeft > AreaToTheRight)
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                    else
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                    break;
                case OpcionDireccionPatrullaje.SiempreDerecha:
                    DireccionActualMovimiento = HeadingState.HeadingRight;
                    break;
                case OpcionDireccionPatrullaje.SiempreIzquierda:
                    DireccionActualMovimiento = HeadingState.HeadingLeft;
                    break;
                case OpcionDireccionPatrullaje.DireccionOpuestaAActual:
                    if (DireccionActualMovimiento == HeadingState.HeadingLeft)
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                    else
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                    break;
                case OpcionDireccionPatrullaje.MantenerDireccionActual:
                    break;
            }

            if (ReturningFromReaction)
            {
                // Returning from a reaction overrides the configured choice and faces Randall.
                DireccionActualMovimiento = EncounterController.Instance.LookTowardsRandall(botController.body.transform);
                ReturningFromReaction = false;
            }

            // Si la plataforma en donde el patrullaje es menor al área de patrullaje mínimo
            // entonces no permite moverse
            if (AnchoTotalPlataforma < AreaDePatrullajeMinimo)
            {
                limiteIzquierda = 0f;
                limiteDerecha = 0f;
                areaDeterminada = false;
            }
            else
            {
                if (AnchoTotalPlataforma >= AreaDePatrullaje)
                {
                    // When both sides have at least half the area, the area is centered on the
                    // bot.
                    if (AreaToTheLeft >= mitadArea && AreaToTheRight >= mitadArea)
                    {
                        limiteIzquierda = miPosX - mitadArea;
                        limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                        areaDeterminada = true;
                    }
                    else
                    {
                        // A short side anchors the area at that platform edge plus
                        // AreaLibreEnEsquina and clips the far end to the opposite edge minus the
                        // same margin.
                        if (AreaToTheLeft < mitadArea)
                        {
                            limiteIzquierda = limiteIzquierdoPlataforma + AreaLibreEnEsquina;
                            limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                            if (limiteDerecha > limiteDerechoPlataforma - AreaLibreEnEsquina)
                                limiteDerecha = limiteDerechoPlataforma - AreaLibreEnEsquina;
                            areaDeterminada = true;
                        }
                        else
                        {
                            limiteDerecha = limiteDerechoPlataforma - AreaLibreEnEsquina;
                            limiteIzquierda = limiteDerecha - AreaDePatrullaje;
                            if (limiteIzquierda < limiteIzquierdoPlataforma + AreaLibreEnEsquina)
                                limiteIzquierda = limiteIzquierdoPlataforma + AreaLibreEnEsquina;
                            areaDeterminada = true;
                        }
                    }
                }
                else
                {
                    // The platform is narrower than the area here, so the centered limits can
                    // reach past the platform edges. Only the DetectarOrillaPatrullaje branch uses
                    // the exact edges.
                    if (DistribuirVersionOriginal)
                    {
                        limiteIzquierda = miPosX - mitadArea;
                        limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                    }
                    else
                    {
                        if (DetectarOrillaPatrullaje)
                        {
                            limiteIzquierda = limiteIzquierdoPlataforma;
                            limiteDerecha = limiteDerechoPlataforma;
                        }
                        else
                        {
                            limiteIzquierda = miPosX - mitadArea;
                            limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                        }
                    }
                    areaDeterminada = true;
                }
            }
        }
    }

    private void StopCurrentCoroutines()
    {
        // Coroutines are stopped by their string names, which works only for coroutines started
        // with the same string. CambiarDireccion and processJumpAttack are not in this list. The
        // final input stops horizontal movement.
        StopCoroutine("ProcesaPatrullajeArea");
        StopCoroutine("Procesa_patrullajeFisico");
        StopCoroutine("ProcedimientoIdle");
        StopCoroutine("rutinaProcesamientoPerfil");
        StopCoroutine("ProcesaAcercamientoBusqueda");
        StopCoroutine("distribuyeAccionesAtaque");
        StopCoroutine("processAttack");
        StopCoroutine("ProcesaPerfilEmergente");
        StopCoroutine("StopAndShootWeapon");
        StopCoroutine("processingGunAttack");
        botController.sendToInput(InputAction.AxisMovementStop, 0.0f, false, ActionHeading.HaciaRandall);
    }

    private bool EnLimiteInternoBusqueda()
    {
        // Facing left (-1), the check passes when Randall's X is at or above posXLimiteInterno;
        // facing right, when it is at or below.
        if (((myBodyController.direction == -1f) && (posXRandall >= posXLimiteInterno)) ||
            ((myBodyController.direction == 1f) && (posXRandall <= posXLimiteInterno)))
            return true;
        return false;
    }

    /// <summary>
    ///Calcula de acuerdo con la posición X y la dirección del bot si las detecciones de orilla
    ///y pared emitieron un resultado positivo o negativo. Estos valores serán siempre falsos si no
    ///están activos.
    /// </summary>
    /// <param name="OrillaDetectada">Si una orilla del mapa se detectó.</param>
    /// <param name="ParedDetectada">Si una pared se detectó.</param>
    private void validaOrillasYPared(ref bool OrillaDetectada, ref bool ParedDetectada)
    {
        // Both results are cleared first, so a HeadingZero heading reports neither. Edges count
        // only while useLimitFloor is on.
        OrillaDetectada = false;
        ParedDetectada = false;

       
        if (DireccionActualMovimiento == HeadingState.HeadingLeft)
        {
            if (myBodyController.collisionWallLeft)
                ParedDetectada = true;
        }
        else
        {
            if (DireccionActualMovimiento == HeadingState.HeadingRight)
            {
                if (myBodyController.collisionWallRight)
                    ParedDetectada = true;
            }
        }


        if (myBodyController.useLimitFloor)
        {
            if (DireccionActualMovimiento == HeadingState.HeadingLeft)
            {
                if (myBodyController.endLimitLeft)
                    OrillaDetectada = true;
            }
            else
            {
                if (DireccionActualMovimiento == HeadingState.HeadingRight)
                {
                    if (myBodyController.endLimitRight)
                        OrillaDetectada = true;
                }
            }
        }
    }

    /// <summary>
    /// Realiza todos los movimientos intermedios para acercarse a Randall
    /// </summary>
    /// <returns></returns>
    private IEnumerator ProcesaAcercamientoBusqueda()
    {
        // Each step, unless a shot is flagged, this loop does one of three things. At the inner
        // limit it plays AccionesLimiteBusquedaInterna in place until Randall leaves or the
        // profile ends. At an edge it plays AccionesOrillaBusqueda and then reverses the heading.
        // Otherwise it keeps an AccionesParaBusqueda profile running with HeadingZero.
        ProcesandoPerfil = false;
       
        EnAreaInterna = false;
        while (true)
        {
            if (!HaciendoBusqueda)
            {
                // The emergent loop plays its profile under the same coroutine name, so stopping
                // by name here would cut it off.
                if (!ProcesandoPerfilEmergente)
                    StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }
 
             if (!ShootingGun && !StartShootingGun)
             {
                validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);

                if (EnLimiteInternoBusqueda())
                {
                    EnAreaInterna = true;
                    StopCoroutine("rutinaProcesamientoPerfil");
                    ProcesandoPerfil = false;
                    botController.sendToInput(InputAction.AxisMovementStop, 0.0f, false, ActionHeading.HaciaRandall);
                    currentActionProfile = getPerfilAccionMovimiento(AccionesLimiteBusquedaInterna);
                    ProcesandoPerfil = true;
                    StartCoroutine("rutinaProcesamientoPerfil", HeadingState.HeadingZero);
                    // This inner wait holds the outer loop in place while the inner-limit profile
                    // plays.
                    while (true)
                    {
                        if (!EnLimiteInternoBusqueda())
                        {
                            break;
                        }

                        if (!ProcesandoPerfil)
                            break;

                        yield return new WaitForFixedUpdate();
                    }
                }
                else
                {
                    if (EnAreaInterna)
                    {
                        EnAreaInterna = false;
                        StopCoroutine("rutinaProcesamientoPerfil");
                        ProcesandoPerfil = false;
                    }

                    // Only edges are handled while searching; walls do not change the search
                    // heading.
                    if (OrillaDetectada)
                    {
                        if (ProcesandoPerfil)
                        {
                            StopCoroutine("rutinaProcesamientoPerfil");
                            ProcesandoPerfil = false;
                        }
                        botController.sendToInput(InputAction.AxisMovementStop, 0.0f, false, ActionHeading.HaciaRandall);
                        currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaBusqueda);

                        ProcesandoPerfil = true;
                        StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);

                        while (true)
                        {
                            if (!ProcesandoPerfil)
                            {
                                if (DireccionActualMovimiento == HeadingState.HeadingLeft)
                                    DireccionActualMovimiento = HeadingState.HeadingRight;
                                else
                                    DireccionActualMovimiento = HeadingState.HeadingLeft;
                                break;
                            }
                            yield return new WaitForFixedUpdate();
                        }
                    }
                    else
                    {
                        if (!ProcesandoPerfil)
                        {
                            currentActionProfile = getPerfilAccionMovimiento(AccionesParaBusqueda);
                            ProcesandoPerfil = true;
                            StartCoroutine("rutinaProcesamientoPerfil", HeadingState.HeadingZero);
                        }
                    }
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Este procedimiento que realiza el bot cuando está en estado patrullaje
    /// </summary>
    /// <returns></returns>
    private IEnumerator Procesa_patrullajeFisico()
    {
        // Physical patrol has no fixed limits. At an edge it plays AccionesOrillaPatrullaje and
        // then reverses the heading. At a wall it turns through CambiarDireccion and waits for it.
        // Otherwise it keeps an AccionesMovimientoPatrullaje profile moving in
        // DireccionActualMovimiento.
        ProcesandoPerfil = false;

        while (true)
        {
            if (!HaciendoPatrullaje)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }

            validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);

            if (OrillaDetectada || ParedDetectada)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                ProcesandoPerfil = false;

                botController.sendToInput(InputAction.AxisMovementStop, 0.0f, false, ActionHeading.HaciaRandall);

                if (!ParedDetectada)
                {
                    currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaPatrullaje);
                    ProcesandoPerfil = true;
                    StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);

                    while (true)
                    {
                        if (!ProcesandoPerfil)
                        {
                            if (DireccionActualMovimiento == HeadingState.HeadingLeft)
                                DireccionActualMovimiento = HeadingState.HeadingRight;
                            else
                                DireccionActualMovimiento = HeadingState.HeadingLeft;
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                    
                }
                else
                {
                    // The heading is flipped before CambiarDireccion starts, and CambiarDireccion
                    // sets it again when it finishes.
                    if (DireccionActualMovimiento == HeadingState.HeadingLeft)
                    {
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                        StartCoroutine("CambiarDireccion", HeadingState.HeadingRight);
                    }
                    else
                    {                      
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                        StartCoroutine("CambiarDireccion", HeadingState.HeadingLeft);
                    }

                    while (true)
                    {
                        if (!procesandoCambioDireccion)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                }
            }

            if (!ProcesandoPerfil)
            {
                OrillaDetectada = false;
                ParedDetectada = false;
                currentActionProfile = getPerfilAccionMovimiento(AccionesMovimientoPatrullaje);
                ProcesandoPerfil = true;
                StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Area patrol works like physical patrol but also turns at limiteIzquierda and limiteDerecha,
    /// comparing the current body X each step. At a limit or edge it plays AccionesOrillaPatrullaje
    /// and then turns through CambiarDireccion. At a wall it turns directly.
    /// </summary>
    private IEnumerator ProcesaPatrullajeArea()
    {
        ProcesandoPerfil = false;
        LimiteAlcanzado = false;
        while (true)
        {
            if (!HaciendoPatrullaje)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }

            miPosX = botController.body.transform.position.x;

            validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);
            
            if (DireccionActualMovimiento == HeadingState.HeadingLeft)
            {
                if (miPosX <= limiteIzquierda)
                {
                    LimiteAlcanzado = true;
                }
            }
            else
            {
                if (miPosX >= limiteDerecha)
                {
                    LimiteAlcanzado = true;
                }
            }
            

            if (LimiteAlcanzado || OrillaDetectada || ParedDetectada)
            {
                // A dash in progress is allowed to finish, by waiting until the body leaves the
                // Dash state, before the profile is cut.
                if (currentAccionMovimiento.ActionType == InputAction.DashButton)
                {
                    while (true)
                    {
                        if (myBodyController.stateRandall != randallCharacterController.State.Dash)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                }

                StopCoroutine("rutinaProcesamientoPerfil");
                ProcesandoPerfil = false;

                botController.sendToInput(InputAction.AxisMovementStop, 0.0f, false, ActionHeading.HaciaRandall);

                if (!ParedDetectada)
                {
                    currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaPatrullaje);
                    ProcesandoPerfil = true;
                    StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
                    
                    while (true)
                    {
                        if (!ProcesandoPerfil)
                        {
                            if (DireccionActualMovimiento == HeadingState.HeadingLeft)
                            {
                                DireccionActualMovimiento = HeadingState.HeadingRight;
                                StartCoroutine("CambiarDireccion", HeadingState.HeadingRight);
                            }
                            else
                            {
                                DireccionActualMovimiento = HeadingState.HeadingLeft;
                                StartCoroutine("CambiarDireccion", HeadingState.HeadingLeft);
                            }

                            while (true)
                            {
                                if (!procesandoCambioDireccion)
                                {
                                    break;
                                }
                                yield return new WaitForFixedUpdate();
                            }
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                }
                else
                {
                    if (DireccionActualMovimiento == HeadingState.HeadingLeft)
                    {
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                        StartCoroutine("CambiarDireccion", HeadingState.HeadingRight);
                    }
                    else
                    {
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                        StartCoroutine("CambiarDireccion", HeadingState.HeadingLeft);
                    }
                    
                    while (true)
                    {
                        if (!procesandoCambioDireccion)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                }
            }

            if (!ProcesandoPerfil)
            {
                // ParedDetectada needs no reset here because validaOrillasYPared clears it at the
                // start of every step.
                OrillaDetectada = false;
                LimiteAlcanzado = false;
                currentActionProfile = getPerfilAccionMovimiento(AccionesMovimientoPatrullaje);
                ProcesandoPerfil = true;
                StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
            }

            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    /// <summary>
    /// Presses the axis toward the requested side and holds it for AccelerationToFrames + 1 fixed
    /// steps, sending a stop on the last one. For example, 3 frames gives totalCiclos 4: four steps
    /// pass, the stop is sent and the loop exits in the same step.
    /// </summary>
    private IEnumerator CambiarDireccion(HeadingState direccion)
    {
        procesandoCambioDireccion = true;
        if (direccion == HeadingState.HeadingLeft)
        {
            botController.sendToInput(InputAction.AxisMovementLeft, 0.0f, false, ActionHeading.HaciaRandall);
        }
        else
        {
            botController.sendToInput(InputAction.AxisMovementRight, 0.0f, false, ActionHeading.HaciaRandall);
        }

        ciclos = 0;
        totalCiclos = botController.AccelerationToFrames(InputAction.AxisMovement) + 1;
        while (true)
        {
            if (ciclos == Mathf.Ceil(totalCiclos))
                botController.sendToInput(InputAction.AxisMovementStop, 0.0f, false, ActionHeading.HaciaRandall);
            if (ciclos == totalCiclos)
            {
                break;
            }
            ciclos++;
            yield return new WaitForFixedUpdate();
        }
        DireccionActualMovimiento = direccion;
        procesandoCambioDireccion = false; ;
    }

    /// <summary>
    /// Keeps the bot facing Randall or following the PerfilDirecciones schedule, while always
    /// keeping an AccionesIdle profile running with HeadingZero.
    /// </summary>
    private IEnumerator ProcedimientoIdle()
    {
        tiempoParaCambiarDireccion = 0;
        currentHeadingItem = -1;
        currentActionProfile = null;
        ProcesandoPerfil = false;

        while (true)
        {
            if (!HaciendoIdle)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }

            if (SiempreViendoHaciaRandall)
            {
                if (myBodyController.direction != DireccionRelativaDeRandall && !procesandoCambioDireccion)
                {
                    if (DireccionRelativaDeRandall == -1f)
                        StartCoroutine("CambiarDireccion", HeadingState.HeadingLeft);
                    else
                        StartCoroutine("CambiarDireccion", HeadingState.HeadingRight);
                }
            }
            else
            {
                // For example, with entries (Left, 2 s) and (Right, 1 s), the bot turns left,
                // turns right 2 s later, and wraps back to left 1 s after that.
                if (tiempoParaCambiarDireccion <= 0)
                {
                    currentHeadingItem++;
                    if (currentHeadingItem == PerfilDirecciones.Count)
                        currentHeadingItem = 0;
                    tiempoParaCambiarDireccion = PerfilDirecciones[currentHeadingItem].Segundos;
                    if (myBodyController.direction != (int)PerfilDirecciones[currentHeadingItem].Direccion && !procesandoCambioDireccion)
                    {
                        StartCoroutine("CambiarDireccion", PerfilDirecciones[currentHeadingItem].Direccion);
                    }
                }
                tiempoParaCambiarDireccion -= Time.fixedDeltaTime;
            }
            if (!ProcesandoPerfil)
            {
                currentActionProfile = getPerfilAccionMovimiento(AccionesIdle);
                ProcesandoPerfil = true;
                StartCoroutine("rutinaProcesamientoPerfil", HeadingState.HeadingZero);
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Plays every entry of currentActionProfile in order. For each one it maps the heading,
    /// optionally pauses for a Wonkie, sends the input, waits SecondsForAction in fixed steps,
    /// optionally waits to land, and records PreviousAction. For example, 0.1 s at a 0.02 step
    /// waits 5 steps. A null profile or list ends at once with ProcesandoPerfil cleared.
    /// </summary>
    private IEnumerator rutinaProcesamientoPerfil(HeadingState DireccionObligada = 0)
    {
        secondsTotal = 0;
        if (currentActionProfile == null || currentActionProfile.AccionesEnPerfil == null)
        {
            ProcesandoPerfil = false;
            yield break;
        }

        for (int i = 0; i < currentActionProfile.AccionesEnPerfil.Count; i++)
        {
            currentAccionMovimiento = currentActionProfile.AccionesEnPerfil[i];
            InputAction accion = currentAccionMovimiento.ActionType;
            int _wonkieID = currentAccionMovimiento.WonkieID;
            ActionHeading direcc = currentAccionMovimiento.DireccionParaAccion;

            // A non-zero heading turns generic AxisMovement and Walk into their left or right
            // variants and sets the direction of BackWalk and BackDash. With the enum's zero
            // value, the entries pass through unchanged.
            if (DireccionObligada != 0) //Izquierda o Derecha
            {
                switch (accion)
                {
                    case InputAction.AxisMovement:
                        accion = InputAction.AxisMovementRight;
                        if (DireccionObligada == HeadingState.HeadingLeft)
                            accion = InputAction.AxisMovementLeft;
                        break;
                    case InputAction.Walk:
                        accion = InputAction.WalkRight;
                        if (DireccionObligada == HeadingState.HeadingLeft)
                            accion = InputAction.WalkLeft;
                        break;
                    case InputAction.BackWalk:
                    case InputAction.BackDash:
                        direcc = ActionHeading.Derecha;
                        if (DireccionObligada == HeadingState.HeadingLeft)
                            direcc = ActionHeading.Izquierda;
                        break;
                }
            }
            // A Wonkie entry first stops both axes and waits the acceleration frames of the
            // previous action plus one.
            if (accion == InputAction.Wonkie)
            {
                framesTotal = 0;
                framesToWait = botController.AccelerationToFrames(PreviousAction) + 1;
                botController.sendToInput(InputAction.BothAxisStop, 0.0f, false, ActionHeading.HaciaRandall);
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
            botController.sendToInput(accion, currentAccionMovimiento.SecondsForAction, false, direcc, _wonkieID);
            secondsTotal = 0f;
            while (true)
            {
                if (secondsTotal >= currentAccionMovimiento.SecondsForAction)
                {
                    break;
                }
                yield return new WaitForFixedUpdate();
                secondsTotal += Time.fixedDeltaTime;
            }

            if (currentAccionMovimiento.StopsOnGrounded)
            {
                while (true)
                {
                    if (myBodyController.isGrounded)
                        break;
                    yield return new WaitForFixedUpdate();
                }
            }
            // The recorded action is the mapped one, so the next Wonkie pause uses the left or
            // right variant.
            PreviousAction = accion;
        }

        ProcesandoPerfil = false;
        yield break;
    }

    private PerfilAccionMovimiento getPerfilAccionMovimiento(List<PerfilAccionMovimiento> lista)
    {
        // Picks an entry by weight. Integer Random.Range excludes its upper bound, and the first
        // cumulative sum that is at or above the roll wins. For example, weights 30 and 70 give a
        // roll of 0 to 99: rolls 0 to 30 select the first entry and 31 to 99 the second. All-zero
        // weights select the first entry, and an empty list returns null.
        PerfilAccionMovimiento returnValue = null;
        int totalPorcentajes = 0;
        for (int i = 0; i < lista.Count; i++)
        {
            totalPorcentajes += lista[i].PorcentajeSeleccion;
        }
        int porcentaje = UnityEngine.Random.Range(0, totalPorcentajes);
        totalPorcentajes = 0;
        for (int i = 0; i < lista.Count; i++)
        {
            totalPorcentajes += lista[i].PorcentajeSeleccion;
            if (porcentaje <= totalPorcentajes)
            {
                returnValue = lista[i];
                break;
            }
        }
        return returnValue;
    }

    private IEnumerator distribuyeAccionesAtaque()
    {
        //por si no se actualizó en el OnDisable
        // Se apagan los proximity sensor utilizados en el ataque
        for (int x = 0; x < botController.ProximitySensorCollection.Count; x++)
        {
            BotSensorProximity sensor = botController.ProximitySensorCollection[x];
            if (sensor.gameObject.activeSelf)
            {
                // SensorID doubles as the slot index into _activeProximity and listaPerfiles.
                if (sensor.DesactivarAlIniciarComportamiento || sensor.SensorID == this.accionesDeAtaque.SensorID)
                {
                    sensor.gameObject.SetActive(false);
                    this._activeProximity[sensor.SensorID] = false;
                    this.listaPerfiles[sensor.SensorID] = null;
                }                
            }
        }

        // Restarting by name gives a fresh run that hides the new profile's sensor through the
        // loop above before any action plays.
        if (this.InterrumpirAccion)
        {
            this.accionesDeAtaque = this.bufferAccionesDeAtaque;
            this.bufferAccionesDeAtaque = null;
            this.InterrumpirAccion = false;
            this.StartCoroutine("distribuyeAccionesAtaque");
            yield break;
        }

        this.distributorFree = true;
        int totalAcciones = accionesDeAtaque.AccionesEnPerfil.Count;
        for (int x = 0; x < totalAcciones; x++)
        {
            this.accion = accionesDeAtaque.AccionesEnPerfil[x];
            HeadingState direccionMovimiento = HeadingState.HeadingLeft;
            // By default the bot faces the attacked object. The switch overrides this for fixed,
            // current, opposite and away-from-target headings, and leaves any other heading aimed
            // at the target.
            if (botController.body.transform.position.x < accionesDeAtaque.ObjetoAtacado.transform.position.x)
                direccionMovimiento = HeadingState.HeadingRight;
            //opuesto a Randall o hacia el objetivo
            switch (accion.DireccionParaAccion)
            {
                case ActionHeading.Derecha:
                    direccionMovimiento = HeadingState.HeadingRight;
                    break;
                case ActionHeading.Izquierda:
                    direccionMovimiento = HeadingState.HeadingLeft;
                    break;
                case ActionHeading.DireccionActual:
                    direccionMovimiento = HeadingState.HeadingLeft;
                    if (myBodyController.direction == 1)
                        direccionMovimiento = HeadingState.HeadingRight;
                    break;
                case ActionHeading.DireccionOpuesta:
                    direccionMovimiento = HeadingState.HeadingRight;
                    if (myBodyController.direction == 1)
                        direccionMovimiento = HeadingState.HeadingLeft;
                    break;
                case ActionHeading.OpuestoARandall:
                    if (direccionMovimiento == HeadingState.HeadingLeft)
                    {
                        direccionMovimiento = HeadingState.HeadingRight;
                    }
                    else
                    {
                        direccionMovimiento = HeadingState.HeadingLeft;
                    }
                    break;
            }
            // The chosen heading is cast into direction, and one fixed step passes before the
            // input is sent.
            myBodyController.direction = (int)direccionMovimiento;
            yield return new WaitForFixedUpdate();

            if (accion.ActionType == InputAction.FierceButton ||
                accion.ActionType == InputAction.JabButton ||
                accion.ActionType == InputAction.JabForward ||
                accion.ActionType == InputAction.JabBackwards ||
                accion.ActionType == InputAction.JabUp ||
                accion.ActionType == InputAction.JabDown ||
                accion.ActionType == InputAction.FierceForward ||
                accion.ActionType == InputAction.FierceBackwards ||
                accion.ActionType == InputAction.FierceUp ||
                accion.ActionType == InputAction.FierceDown)
            {
                // The distributor blocks here until processAttack frees it, so melee actions never
                // overlap.
                this.distributorFree = false;

                StartCoroutine("processAttack", accion);

                while (true)
                {
                    if (this.distributorFree)
                    {
                        break;
                    }
                    yield return new WaitForFixedUpdate();
                }
                continue;

            }

            if (accion.ActionType == InputAction.JumpAttackJab)
            {
                this.distributorFree = false;

                StartCoroutine("processJumpAttack", accion);

                while (true)
                {
                    if (this.distributorFree)
                    {
                        break;
                    }
                    yield return new WaitForFixedUpdate();
                }
                continue;

            }
            //generar un temporal para no cambiar accion de la lista original
            AccionMovimiento tmpAccion = new AccionMovimiento();
            tmpAccion.ActionType = this.accion.ActionType;
            tmpAccion.DireccionParaAccion = this.accion.DireccionParaAccion;
            tmpAccion.SecondsForAction = this.accion.SecondsForAction;
            tmpAccion.StartCountingOnMaxSpeed = this.accion.StartCountingOnMaxSpeed;
            tmpAccion.StopsOnGrounded = this.accion.StopsOnGrounded;
            tmpAccion.WonkieID = this.accion.WonkieID;
            if (tmpAccion.ActionType == InputAction.Wonkie)
            {
                framesTotal = 0;
                // This Wonkie pause waits AccelerationToFrames(PreviousAction) steps without the
                // extra frame that rutinaProcesamientoPerfil adds.
                framesToWait = botController.AccelerationToFrames(PreviousAction);
                botController.sendToInput(InputAction.BothAxisStop, 0.0f, false, ActionHeading.HaciaRandall);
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

            //SI este flag está activo, el bot camina siempre hacia el spawnpoint, 
            //quien pone ese flag activo es la clase encargada de realizar el movimiento desde GameController
            if (this.MoveToSpawnPoint)
            {
                // While grounded, every action except a stop becomes a walk toward the spawn
                // point. AxisMovement is used when the spawn lies ahead and BackWalk when it lies
                // behind, with 99 s so the checks below end it. For example, facing left at x 10
                // with the spawn at x 4 gives AxisMovement.
                if (myBodyController.isGrounded) //Estando en el piso
                {
                    if (tmpAccion.ActionType != InputAction.AxisMovementStop)
                    {
                        if (myBodyController.direction == -1f)
                        {
                            if (myBodyController.transform.position.x > botController.OriginalSpawnPosition.x)
                            {
                                tmpAccion.ActionType = InputAction.AxisMovement;
                            }
                            else
                            {
                                tmpAccion.ActionType = InputAction.BackWalk;
                            }
                        }
                        else
                        {
                            if (myBodyController.transform.position.x < botController.OriginalSpawnPosition.x)
                            {
                                tmpAccion.ActionType = InputAction.AxisMovement;
                            }
                            else
                            {
                                tmpAccion.ActionType = InputAction.BackWalk;
                            }
                        }
                        tmpAccion.SecondsForAction = 99f;
                    }
                }

            }

            botController.sendToInput(tmpAccion.ActionType, tmpAccion.SecondsForAction, false, tmpAccion.DireccionParaAccion, tmpAccion.WonkieID);
            
            PreviousAction = tmpAccion.ActionType;
            secondsTotalD = 0f;
            while (true)
            {
                // A buffered interruption ends the action early unless it waits to land or is a
                // dash.
                if (this.InterrumpirAccion && !tmpAccion.StopsOnGrounded && tmpAccion.ActionType != InputAction.DashButton)
                    break;

                // A dash ignores SecondsForAction: the sensor is hidden and the loop waits for
                // FASE "startup" and then empty. During "active" with a positive dash axis, the
                // sensor is shown with DashActive set. If DashActive later clears, the dash axis
                // is forced to -1, CancelHitToRecovery is set and the sensor hidden.
                if (accion.ActionType == InputAction.DashButton)
                {
                    _sensorDashActive.gameObject.SetActive(false);
                    bool dashIniciado = false;
                    while (true)
                    {
                        if (dashIniciado == false)
                        {
                            if (botController.bodyController.FASE == "startup")
                            {
                                dashIniciado = true;
                            }
                        }

                        if (dashIniciado)
                        {
                            if (botController.bodyController.FASE == string.Empty)
                                break;
                        }

                        if (myBodyController.FASE == "active")
                        {
                            if (myIObj.AxisRawDash > 0f)
                            {
                                
                                if (!_sensorDashActive.gameObject.activeSelf)
                                {
                                    _sensorDashActive.gameObject.SetActive(true);
                                    _sensorDashActive.DashActive = true;
                                }
                                if (_sensorDashActive.gameObject.activeSelf)
                                {
                                    if (!_sensorDashActive.DashActive)
                                    {
                                        myIObj.AxisRawDash = -1f;
                                        myBodyController.CancelHitToRecovery = true;
                                        _sensorDashActive.gameObject.SetActive(false);
                                    }                                   
                                }
                            }
                        }

                        yield return new WaitForFixedUpdate();
                    }
                    break;
                }

                //SI este flag está activo, el bot camina siempre hacia el spawnpoint, 
                //quien pone ese flag activo es la clase encargada de realizar el movimiento desde GameController
                if (this.MoveToSpawnPoint)
                {
                    // Moving right toward the spawn stops at the spawn X or as soon as the right
                    // side is blocked; the next block mirrors this for moving left.
                    if ((tmpAccion.ActionType == InputAction.BackWalk && myBodyController.direction == -1f)
                        || (tmpAccion.ActionType == InputAction.AxisMovement && myBodyController.direction == 1f))
                    {
                        if (myBodyController.transform.position.x >= botController.OriginalSpawnPosition.x)
                        {
                            break;
                        }
                        else
                        {
                            if (myBodyController.canMoveLimitRight == false || myBodyController.collisionWallRight)
                            {
                                break;
                            }
                        }
                    }

                    if ((tmpAccion.ActionType == InputAction.BackWalk && myBodyController.direction == 1f)
                        || (tmpAccion.ActionType == InputAction.AxisMovement && myBodyController.direction == -1f))
                    {
                        if (myBodyController.transform.position.x <= botController.OriginalSpawnPosition.x)
                        {
                            break;
                        }
                        else
                        {
                            if (myBodyController.canMoveLimitLeft == false || myBodyController.collisionWallLeft)
                            {
                                break;
                            }
                        }
                    }
                }

                if (this.secondsTotalD >= tmpAccion.SecondsForAction)
                    break;
                // HaciaRandall and OpuestoARandall actions are re-sent whenever Randall's side
                // stops matching the facing, so the heading follows him during the action.
                if (!tmpAccion.StopsOnGrounded && tmpAccion.ActionType != InputAction.DashButton)
                {
                    if (tmpAccion.DireccionParaAccion == ActionHeading.HaciaRandall)
                    {
                        if ((int)botController.RandallRelativePosition != myBodyController.direction)
                            botController.sendToInput(tmpAccion.ActionType, tmpAccion.SecondsForAction, false, tmpAccion.DireccionParaAccion);
                    }
                    else
                    {
                        if (tmpAccion.DireccionParaAccion == ActionHeading.OpuestoARandall)
                        {
                            if ((int)botController.RandallRelativePosition == myBodyController.direction)
                                botController.sendToInput(tmpAccion.ActionType, tmpAccion.SecondsForAction, false, tmpAccion.DireccionParaAccion);
                        }
                    }
                }
                secondsTotalD += Time.fixedDeltaTime;
                yield return new WaitForFixedUpdate();
            }

            if (tmpAccion.StopsOnGrounded)
            {
                if (!myBodyController.isGrounded)
                {
                    while (true)
                    {
                        if (myBodyController.isGrounded)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                }
            }
        }
        // Clearing these lets FixedUpdate leave its attack branch on the next step.
        this._isAttacking = false;
        this.accionesDeAtaque = null;
        this.secondsToStartAttack = 0f;

        // After one attack, the next OnEnable takes the non-interruptor sensor path.
        if (this.ActivateInterruptor)
            this.ActivateInterruptor = false;
        //Todos los sensores de activación por monedero que estén desactivos se activan
        for (int x = 0; x < botController.ProximitySensorCollection.Count; x++)
        {
            BotSensorProximity sensor = botController.ProximitySensorCollection[x];
            if (sensor.ActivarAlFinalizarComportamiento)
            {
                sensor.gameObject.SetActive(true);
            }
        }
        accion = null;
        yield return null;
    }

    private IEnumerator processJumpAttack(AccionMovimiento accion)
    {
        // The first step only presses the axis. Each later step, until SecondsForAction elapses,
        // presses both axis and jump. After that the axis is released, and a single jab is sent on
        // the first step with Randall's distance below 6.5. The routine ends once the buttons are
        // released and the body is grounded, then frees the distributor.
        float seconds = 0f;
        bool ataqueEnviado = false;
        bool movementStarted = false;
        bool releaseButtons = false;
        float distance = 0f;
        while (true)
        {
            if (movementStarted && !releaseButtons)
            {
                botController.sendToInput(InputAction.AxisMovement, 0f, false, accion.DireccionParaAccion);
                botController.sendToInput(InputAction.JumpButton, 0f, false, ActionHeading.HaciaRandall);
            }
            if (!movementStarted)
            {
                botController.sendToInput(InputAction.AxisMovement, 0f, false, accion.DireccionParaAccion);
                movementStarted = true;
            }

            distance = EncounterController.Instance.getPlayerRelativeDistance(this.botController.body.transform);

            if (seconds >= accion.SecondsForAction && !releaseButtons)
            {
                releaseButtons = true;
                botController.sendToInput(InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall);
            }
            if ((seconds >= accion.SecondsForAction && distance < 6.5f) && !ataqueEnviado)
            {
                ataqueEnviado = true;
                botController.sendToInput(InputAction.JabButton, 0f, false, ActionHeading.HaciaRandall);
            }
            if (releaseButtons && botController.bodyController.isGrounded)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }

        this.distributorFree = true;
        yield break;
    }

    private IEnumerator processAttack(AccionMovimiento accion)
    {
        // Directional melee taps an axis for one frame and presses the button on the next fixed
        // step. Backward means the side opposite the captured facing. JabDown holds the button for
        // 2 frames with DOWN, and other types at or above FierceButton press their own button with
        // both axes neutral.
        myDirection = myBodyController.direction;
        this.testForEndOfHit = false;
        switch (accion.ActionType)
        {
            case InputAction.FierceBackwards:
                if (myDirection == -1f)
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                else
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);

                break;

            case InputAction.FierceForward:

                if (myDirection == 1f)
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                else
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);

                break;

            case InputAction.FierceUp:
                myIObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);

                break;
            case InputAction.SpecialButtonUp:
                myIObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.SpecialButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);

                break;
            case InputAction.FierceDown:
                myIObj.SetVerticalAxis1Frame(UpDownState.DOWN);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);

                break;

            case InputAction.JabBackwards:
                if (myDirection == -1f)
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                else
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);

                break;

            case InputAction.JabForward:

                if (myDirection == 1f)
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                else
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);

                break;

            case InputAction.JabUp:
                myIObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.JabButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;

            case InputAction.JabDown:
                myIObj.SetVerticalAxis1Frame(UpDownState.DOWN);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.JabButton, 2, HeadingState.HeadingZero, UpDownState.DOWN);
                break;
            default:

                if (accion.ActionType < InputAction.FierceButton)
                    yield break;

                myIObj.SetVerticalAxis1Frame(UpDownState.ZERO);
                myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingZero);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(accion.ActionType, 1, HeadingState.HeadingZero, UpDownState.ZERO);

                break;
        }
        this.testForEndOfHit = false;
        // The hit ends when FASE goes "active" and then empty. If "active" is never seen, it ends
        // once FASE is empty after more than 100 steps.
        int framesToBreak = 0;
        while (true)
        {
            if (!this.testForEndOfHit && myBodyController.FASE == string.Empty && framesToBreak > 100)
            {
                break;
            }

            if (!this.testForEndOfHit && myBodyController.FASE == "active")
            {
                this.testForEndOfHit = true;
            }
            if (this.testForEndOfHit && myBodyController.FASE == string.Empty)
            {
                this.testForEndOfHit = false;
                break;
            }

            yield return new WaitForFixedUpdate();
            framesToBreak++;
        }
        this.distributorFree = true;
        yield break;
    }

    /// <summary>
    /// Being caught by a shield triggers no reaction in this behaviour.
    /// </summary>
    public override void catchedByShield()
    {
    }

    public override void SetSensor(sensorTypeEnumeration SensorType, bool state, PerfilAccionAtaque perfil)
    {

        // Maps the six range types to slots 0 to 5, storing both the profile and the state. Other
        // sensor types only update sensorActivo. A report with state false still leaves its
        // profile in the slot: (SecondRange, false, p) puts p in slot 1 with slot 1 inactive.
        if (this.sensorActivo != SensorType)
            this.sensorActivo = SensorType;

        if (this.listaPerfiles == null)
            return;

        switch (SensorType)
        {
            case sensorTypeEnumeration.FirstRange:
                this.listaPerfiles[0] = perfil;
                this._activeProximity[0] = state;
                break;
            case sensorTypeEnumeration.SecondRange:
                this.listaPerfiles[1] = perfil;
                this._activeProximity[1] = state;
                break;
            case sensorTypeEnumeration.ThirdRange:
                this.listaPerfiles[2] = perfil;
                this._activeProximity[2] = state;
                break;
            case sensorTypeEnumeration.FourthRange:
                this.listaPerfiles[3] = perfil;
                this._activeProximity[3] = state;
                break;
            case sensorTypeEnumeration.FifthRange:
                this.listaPerfiles[4] = perfil;
                this._activeProximity[4] = state;
                break;
            case sensorTypeEnumeration.SixthRange:
                this.listaPerfiles[5] = perfil;
                this._activeProximity[5] = state;
                break;

        }
    }
}
