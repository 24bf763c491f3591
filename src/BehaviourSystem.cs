/*
 * Drives an enemy bot once per physics step by choosing a single mode, in this order of priority:
 * a melee attack profile fed by proximity sensors, a timed gun burst, an emergency profile while a
 * hostile is in range, searching toward Randall, patrolling the current platform, and idling.
 * FixedUpdate picks the mode and starts a named coroutine for it. The mode coroutines send inputs
 * through the bot controller or the input object, and they coordinate through shared flags such as
 * ProcesandoPerfil, distributorFree, procesandoCambioDireccion and the Haciendo mode flags.
 * Movement profiles are played by rutinaProcesamientoPerfil, which clears ProcesandoPerfil after
 * its last action, and callers poll that flag to pick the next profile. Every coroutine is started
 * by name so StopCoroutine and StopCurrentCoroutines can stop it by name, and sensors report
 * through SetSensor into per-range slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BehaviourSystem : BehaviourSystemBase{

    /// <summary>
    /// Seconds the bot stays still after a gun burst before the shooting timer restarts.
    /// StopAndShootWeapon counts it in fixed steps.
    /// </summary>
    public float SecondsIdleAfterBurst=1f;
    public bool CanEscapeAfterReaction;
    /// <summary>
    /// Compared against Random.Range(0, 100), which yields 0 to 99. A value of 30 gives a 30 in 100
    /// chance of the wall escape in OnEnable, 0 never escapes, and 100 or more always does.
    /// </summary>
    public int PercentageToEscape;
    /// <summary>
    /// Movement profile that procesaEscapePared plays when the escape roll succeeds.
    /// </summary>
    public PerfilAccionMovimiento EscapeAction;

    /// <summary>
    /// When true, attacks and the countdown before an attack run with the body's floor-edge limit
    /// switched on.
    /// </summary>
    public bool DetectarOrillaAtaque;
    /// <summary>
    /// When true, ProcedimientoIdle keeps turning the bot toward Randall instead of cycling
    /// PerfilDirecciones. Start forces it on when PerfilDirecciones is empty, so the idle cycle
    /// never indexes an empty list.
    /// </summary>
    public bool SiempreViendoHaciaRandall=false;
    /// <summary>
    /// Idle heading schedule. Each entry's direction is held for its Segundos, then the next entry
    /// is used, wrapping to the first after the last.
    /// </summary>
    public List<DireccionXTiempo> PerfilDirecciones;
    public List<PerfilAccionMovimiento> AccionesOrilla;
    /// <summary>
    /// Left and right x bounds of the area patrol. DeterminarAreaValidaParaPatrullaje sets them and
    /// ProcesaPatrullajeArea reads them.
    /// </summary>
    private float limiteIzquierda;
    private float limiteDerecha;
    /// <summary>
    /// Result flag of DeterminarAreaValidaParaPatrullaje. The caller resets it to false before each
    /// call, so it only becomes true when bounds were actually computed.
    /// </summary>
    private bool areaDeterminada=false;
    /// <summary>
    /// Action currently played by rutinaProcesamientoPerfil. ProcesaPatrullajeArea reads it so a
    /// dash can finish before the bot turns.
    /// </summary>
    private AccionMovimiento currentAccionMovimiento;
    /// <summary>
    /// These three flags let the gun timer run and a burst start while the bot is searching,
    /// patrolling or idling. PuedeDispararIdle also allows a burst while Randall is past the inner
    /// search limit.
    /// </summary>
    public bool PuedeDispararBusqueda;
    public bool PuedeDispararPatrullaje;
    public bool PuedeDispararIdle;
    /// <summary>
    /// Gun component, fetched in OnEnable. When it is null, the gun timers are not started and
    /// Update skips controlled shooting.
    /// </summary>
    private EnemigoMelee_Cannon MyGun;
    /// <summary>
    /// Wait before the next burst. It is re-rolled between 3 and 5 seconds each time
    /// timerToStartShooting starts.
    /// </summary>
    private float SecondsBetweenBurst=3.5f;
    private float currentTimeToFire=0;
    private int StartBurstList;
    public float[] SecondsBetweenBurstList;
    /// <summary>
    /// Raised by timerToStartShooting when its wait is over. FixedUpdate turns it into a burst only
    /// while a mode whose Puede flag allows shooting is active.
    /// </summary>
    private bool StartShootingGun=false;
    /// <summary>
    /// Cooldown after a player-controlled shot. When it ends, the club objects come back and
    /// another controlled shot may start.
    /// </summary>
    public float SecondsCoolDownGunControlled = 2.0f;
    /// <summary>
    /// Set when the jab press starts a controlled shot and cleared only on release, so holding the
    /// button fires once.
    /// </summary>
    private bool shootingGunUnderControl=false;


    /// <summary>
    /// Handshake with rutinaProcesamientoPerfil. The caller sets it before starting a profile, and
    /// the routine clears it when the last action is done. StopCoroutine does not clear it, so
    /// every caller that stops the routine resets it itself.
    /// </summary>
    private bool ProcesandoPerfil=false;
    /// <summary>
    /// Profile that rutinaProcesamientoPerfil reads when it starts. Callers fill it, usually
    /// through getPerfilAccionMovimiento.
    /// </summary>
    private PerfilAccionMovimiento currentActionProfile;

    /// <summary>
    /// Edge and wall flags for the current heading, refreshed by validaOrillasYPared before each
    /// check.
    /// </summary>
    private bool OrillaDetectada;
    private bool ParedDetectada;

    /// <summary>
    /// True while CambiarDireccion is tapping the axis. Patrol and idle wait on it before sending
    /// new moves.
    /// </summary>
    private bool procesandoCambioDireccion = false;

    /// <summary>
    /// Chooses how the patrol area is placed on a platform narrower than AreaDePatrullaje. When
    /// true, the area is centred on the bot. When false, the whole platform is used if edge
    /// detection is on, and otherwise the area is centred as well.
    /// </summary>
    public bool DistribuirVersionOriginal=true;
    /// <summary>
    /// An attack profile from a closer range that arrived while an attack action was playing.
    /// InterrumpirAccion tells distribuyeAccionesAtaque to break off the current action and restart
    /// with this buffered profile.
    /// </summary>
    private PerfilAccionAtaque bufferAccionesDeAtaque;
    private bool InterrumpirAccion=false;

    /// <summary>
    /// True while ProcesaPerfilEmergente owns movement. FixedUpdate returns early while it is set,
    /// so search, patrol and idle stay off.
    /// </summary>
    private bool ProcesandoPerfilEmergente = false;

    /// <summary>
    /// Aim angle in degrees for a controlled shot, from Atan2(horizontal, vertical). Straight along
    /// the vertical axis gives 0, and along the positive horizontal axis gives 90.
    /// </summary>
    private float _angulo = 0;
    /// <summary>
    /// Objects hidden after a controlled shot and shown again when its cooldown ends. Update also
    /// shows them on every frame the bot is not player controlled.
    /// </summary>
    public GameObject macana;
    public GameObject macana2;
    /// <summary>
    /// True from the start of a controlled shot until ShootUnderControl finishes its cooldown,
    /// which blocks a second shot.
    /// </summary>
    private bool _startShottingUnderControl;
    private int currentRange=-1;

    /// <summary>
    /// Recomputed every physics step. It is true only when an attack profile is selected and its
    /// start countdown should keep running.
    /// </summary>
    private bool ContinuaTimerAtaque;
    /// <summary>
    /// Patrol geometry: half the patrol width, the platform's width and edges, and the bot's
    /// distance to each edge. DeterminarAreaValidaParaPatrullaje fills these values.
    /// </summary>
    private float mitadArea;
    private float AnchoTotalPlataforma;
    private float limiteIzquierdoPlataforma;
    private float limiteDerechoPlataforma;
    private float AreaToTheLeft;
    private float AreaToTheRight;
    private MeshCollider _meshCollider;
    public InputAction accionParaDisparar;
    /// <summary>
    /// True while ProcesaAcercamientoBusqueda plays the inner-limit profile, so that leaving the
    /// zone can cancel that profile.
    /// </summary>
    private bool EnAreaInterna;
    /// <summary>
    /// Set when the area patrol reaches the bound in its heading, and cleared when the next patrol
    /// profile starts.
    /// </summary>
    private bool LimiteAlcanzado;
    private int ciclos;
    private int totalCiclos;
    private float tiempoParaCambiarDireccion;
    private int currentHeadingItem;
    private int framesTotal;
    private int framesToWait;
    private float secondsTotal;
    /// <summary>
    /// Per-range slots filled by SetSensor: the attack profile a sensor offers and whether that
    /// sensor sees a target. FixedUpdate scans them from index 0 upward when choosing an attack.
    /// </summary>
    private List<PerfilAccionAtaque> listaPerfiles;
    public List<bool> _activeProximity;
    /// <summary>
    /// Number of RangeTriggered values, which is also the size of the two per-range lists.
    /// </summary>
    private int totalRanges;
    private bool HaciendoAtaque;
    /// <summary>
    /// True when at least one range slot reports a target on this step.
    /// </summary>
    public bool _isInRange;
    /// <summary>
    /// Seconds counted toward the selected profile's SegundosParaComenzar. The attack starts once
    /// the count reaches that value.
    /// </summary>
    public float secondsToStartAttack;
    public bool _iniciadoConteoParaAtaque;
    /// <summary>
    /// Attack profile that is pending or playing, or null when no attack is selected.
    /// </summary>
    private PerfilAccionAtaque accionesDeAtaque;
    /// <summary>
    /// Attack action distribuyeAccionesAtaque is playing. FixedUpdate checks it before interrupting
    /// for a closer range, and DistribuidorCleanup clears it.
    /// </summary>
    private AccionMovimiento accion;
    /// <summary>
    /// Seconds spent on the current non-strike action in distribuyeAccionesAtaque.
    /// </summary>
    private float secondsTotalD;

    void Awake()
    {
        // Fetched in Awake because Unity calls OnEnable before Start, and OnEnable already walks
        // the controller's sensor collection.
        botController = GetComponent<EnemyStateControllerBase>();
    }
	// Use this for initialization
	void Start () {
        // Body and input objects are reached through the controller, and the initial search and
        // patrol profiles are loaded before the per-range lists are built.
        myBodyController = botController.bodyController;
        myIObj = myBodyController.IObj;
        StartBurstList=Random.Range(0, SecondsBetweenBurstList.Length - 1);
        UpdateProperties(PerfilPrefabBusqueda, PerfilPrefabPatrullaje,true);

        // Builds one empty slot per RangeTriggered value. SetSensor writes slots 0 to 5, so the
        // enum must have at least six values.
        totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
        _activeProximity = new List<bool>();
        listaPerfiles = new List<PerfilAccionAtaque>();
        for (int i = 0; i < totalRanges; i++)
        {
            _activeProximity.Add(false);
            listaPerfiles.Add(null);
        }
        if (PerfilDirecciones.Count == 0)
        {
            SiempreViendoHaciaRandall = true;
        }
        // Physical patrol turns on edges and walls instead of measured bounds, so both widths are
        // zeroed. The minimum-width check then passes for any non-negative platform width, and the
        // computed bounds collapse onto the bot's position.
        if (PatrullajeFisico)
        {
            AreaDePatrullaje = 0;
            AreaDePatrullajeMinimo = 0;
        }
        // Widens the corner margin by the deceleration distance the controller reports for axis
        // movement, so area bounds leave room to stop before the platform edge.
        AreaLibreEnEsquina += botController.DistanceForDeceleration(InputAction.AxisMovement);


        sensorActivo = sensorTypeEnumeration.NoRange;



    }

    /// <summary>
    /// Handshake between distribuyeAccionesAtaque and processAttack or processJumpAttack. It is
    /// cleared before a strike coroutine starts and set back when that coroutine finishes, and the
    /// distributor waits on it.
    /// </summary>
    private bool distributorFree=true;

    /// <summary>
    /// Last sensor type reported to SetSensor, reset to NoRange whenever attack state is cleared.
    /// </summary>
    private sensorTypeEnumeration sensorActivo = sensorTypeEnumeration.NoRange;

    void OnDisable()
    {
        // Returns the bot to a neutral state. It stops the gun and all coroutines, clears mode,
        // attack and range flags, and switches every proximity sensor off, so nothing is pending
        // when the component is enabled again.
        if(MyGun!=null)
            MyGun.StopShooting();
        StartShootingGun=false;
        ShootingGun=false;
        totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
        for (int i = 0; i < totalRanges; i++)
        {
            _activeProximity[i] = false;
            if (listaPerfiles != null)
            {
                listaPerfiles[i] = null;
            }
        }
        StopAllCoroutines();
        procesandoCambioDireccion = false;
        ProcesandoPerfilEscapePared = false;
        HaciendoBusqueda = false;
        HaciendoPatrullaje = false;
        HaciendoIdle = false;
        _isInRange= false;
        IsAttacking = false;
        _iniciadoConteoParaAtaque = false;
        accionesDeAtaque = null;
        sensorActivo = sensorTypeEnumeration.NoRange;
        ProcesandoPerfilEmergente = false;
        currentRange = -1;
        for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
        {
            BotSensorProximity s = botController.ProximitySensorCollection[i];
            s.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // The gun is looked up again on each enable, so a gun added or removed while the component
        // was off is picked up.
        MyGun = GetComponent<EnemigoMelee_Cannon>();

        // With ActivateInterruptor set, the bot may first roll for a wall escape, then chooses
        // which group of sensors to arm. DistribuidorCleanup clears the flag once an attack
        // profile ends.
        if (ActivateInterruptor)
        {
            if (CanEscapeAfterReaction)
            {
                // myBodyController is assigned in Start, which runs after the first OnEnable, so
                // no escape is rolled on the first enable.
                if (myBodyController != null)
                {
                    // && binds tighter than ||, so this means facing left with a wall on the
                    // right, or facing right with a wall on the left. In both cases the wall is
                    // behind the bot.
                    if (myBodyController.direction == -1 && myBodyController.collisionWallRight || myBodyController.direction == 1 && myBodyController.collisionWallLeft)
                    {
                        int porcentage = Random.Range(0, 100);
                        if (porcentage < PercentageToEscape)
                        {
                            // The flag makes FixedUpdate return early until procesaEscapePared
                            // finishes. The return skips arming sensors here because the escape
                            // routine arms them itself.
                            ProcesandoPerfilEscapePared = true;
                            StartCoroutine("procesaEscapePared");
                            return;
                        }
                    }
                }
            }

            // If any sensor is flagged InterrumpirCombo, only those sensors are armed. Otherwise
            // they are switched off and the sensors flagged ActivarAlFinalizarComportamiento are
            // armed.
            bool continuar = false;
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity s = botController.ProximitySensorCollection[i];
                if (s.InterrumpirCombo)
                {
                    continuar = true;
                    break;
                }
            }
            if (continuar)
            {
                for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
                {
                    BotSensorProximity s = botController.ProximitySensorCollection[i];
                    if (s.InterrumpirCombo)
                    {
                        s.gameObject.SetActive(true);
                    }
                    else
                    {
                        s.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
                {
                    BotSensorProximity s = botController.ProximitySensorCollection[i];
                    if (s.InterrumpirCombo)
                    {
                        s.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (s.ActivarAlFinalizarComportamiento)
                        {
                            s.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        else
        {
            // Without ActivateInterruptor the normal set is armed: combo-interrupt sensors off and
            // end-of-behaviour sensors on. Sensors with neither flag keep their current state.
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity s = botController.ProximitySensorCollection[i];
                if (s.InterrumpirCombo)
                {
                    s.gameObject.SetActive(false);
                }
                else
                {
                    if (s.ActivarAlFinalizarComportamiento)
                    {
                        s.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    void Update()
    {
        // Player-controlled gun. A jab press starts one shot only if the gun is idle, the previous
        // shot's cooldown has ended and the button was released since the last shot.
        if (myBodyController.PLAYERCONTROLLED&&MyGun!=null)
        {
            if (myIObj.ButtonValueDown_jab && MyGun.GunActive == false && _startShottingUnderControl == false && shootingGunUnderControl == false)
            {
                //----poner en estado que comienza a disparar con el mouse
                shootingGunUnderControl = true;
                _startShottingUnderControl = true;
                // The stick sets an aim only when pushed past 0.7 on either axis, and otherwise
                // the angle is 0 with EsAnguloReal false. Example: stick (1, 0) gives Atan2(1, 0)
                // = 90 degrees, and stick (0, 1) gives 0.
                if (Mathf.Abs(myIObj.HorizontalAxisValue) > 0.7f || Mathf.Abs(myIObj.VerticalAxisValue) > 0.7f)
                {
                    _angulo = Mathf.Atan2(myIObj.HorizontalAxisValue, myIObj.VerticalAxisValue) * Mathf.Rad2Deg;
                    MyGun.EsAnguloReal = true;
                }
                else
                {
                    _angulo = 0;
                    MyGun.EsAnguloReal = false;
                }
                
                StartCoroutine("ShootUnderControl");
            }
            // Releasing the button allows the next press, once the cooldown flag is also clear.
            if (shootingGunUnderControl && myIObj.ButtonValueDown_jab == false)
            {
                shootingGunUnderControl = false;
            }
        }
        else
        {
            // Outside player control, any pending controlled shot is dropped and the club objects
            // are shown again, so objects hidden by a controlled shot reappear.
            if (_startShottingUnderControl)
            {
                _startShottingUnderControl = false;
            }
            if (macana != null)
            {
                if (macana.activeSelf == false)
                {
                    macana.SetActive(true);
                }
            }
            if (macana2 != null)
            {
                if (macana2.activeSelf == false)
                {
                    macana2.SetActive(true);
                }
            }

        }
    }

    IEnumerator ShootUnderControl()
    {
        //----espera a que randall esté en estado para poder disparar
        bool salte = false;
        // Polls once per physics step until the body reaches its active phase, so the shot leaves
        // during the move's active frames.
        while (salte == false)
        {
            if (myBodyController.FASE == "active")
            {
                salte = true;

            }
            yield return new WaitForFixedUpdate();
        }
        //---dispara proyectil
        MyGun.AnguloBajoControl = _angulo;
        MyGun.Shoot(1);
        //----luego de un tiempo desaparece la boca
        yield return new WaitForSeconds(0.5f);
        if (macana != null)
            macana.SetActive(false);
        if (macana2 != null)
            macana2.SetActive(false);
        //-----luego de un tiempo puede recargar
        yield return new WaitForSeconds(SecondsCoolDownGunControlled);
        if (macana != null)
            macana.SetActive(true);
        if (macana2 != null)
            macana2.SetActive(true);
        _startShottingUnderControl = false;
    }

    IEnumerator procesaEscapePared()
    {
        // Plays EscapeAction in the current heading and polls ProcesandoPerfil once per physics
        // step until the profile is done.
        currentActionProfile = EscapeAction;
        ProcesandoPerfil = true;
        StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
        while (true)
        {
            if (ProcesandoPerfil == false)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }
        // Arms the usual end-of-behaviour sensors, then clears ProcesandoPerfilEscapePared so
        // FixedUpdate resumes making decisions.
        for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
        {
            BotSensorProximity s = botController.ProximitySensorCollection[i];
            if (s.InterrumpirCombo)
            {
                s.gameObject.SetActive(false);
            }
            else
            {
                if (s.ActivarAlFinalizarComportamiento)
                {
                    s.gameObject.SetActive(true);
                }
            }
        }
        ProcesandoPerfilEscapePared = false;
    }

    public override void DirectControl()
    {
        // When the player takes control, all mode flags are cleared and every coroutine is
        // stopped, so no behaviour keeps sending inputs.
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
        // Dazed: stops the gun and the listed mode coroutines and clears all attack and range
        // state as OnDisable does, but leaves sensor objects as they are. Recovering arms the
        // end-of-behaviour sensors. EnemigoMareado, which FixedUpdate checks, is stored in both
        // cases.
        if (state)
        {
            if (MyGun != null)
                MyGun.StopShooting();
            StartShootingGun = false;
            ShootingGun = false;
            totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
            for (int i = 0; i < totalRanges; i++)
            {
                _activeProximity[i] = false;
                listaPerfiles[i] = null;
            }
            StopCurrentCoroutines();
            HaciendoBusqueda = false;
            HaciendoPatrullaje = false;
            HaciendoIdle = false;
            _isInRange = false;
            IsAttacking = false;
            _iniciadoConteoParaAtaque = false;
            accionesDeAtaque = null;
            sensorActivo = sensorTypeEnumeration.NoRange;
            ProcesandoPerfilEmergente = false;
            currentRange = -1;
        }
        else
        {
            if (botController == null)
            {
                return;
            }
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity s = botController.ProximitySensorCollection[i];
                if (s.InterrumpirCombo)
                {
                    s.gameObject.SetActive(false);
                }
                else
                {
                    if (s.ActivarAlFinalizarComportamiento)
                    {
                        s.gameObject.SetActive(true);
                    }
                }
            }
        }
        EnemigoMareado = state;
    }

    public override void ShutDownSystems()
    {
        // Stops this component's coroutines and the gun's coroutines. Flags are left as they are.
        StopAllCoroutines();
        if (MyGun != null)
            MyGun.StopAllCoroutines();
    }

    void FixedUpdate() {
        
        // The early returns keep the bot from making new decisions while there is no encounter,
        // the bot is not initialised, it is moving into control, dazed, player controlled,
        // airborne, escaping a wall or in a gun burst. A bot that leaves EnemyActive disables
        // itself, which runs OnDisable.
        if (EncounterController.Instance.currentEncounterObject == null)
        {
            return;
        }
        if (!botController.EnemigoInicializado) {
            return;
        }
        
        if (botController.generalState != AwarenessLevel.EnemyActive)
        {
            enabled = false;
            return;
        }
        if (botController.MovingFromIdleToControlled)
        {
            return;
        }
        if (EnemigoMareado)
        {
            return;
        }
        if (myBodyController.PLAYERCONTROLLED)
        {
            return;
        }
        if (myBodyController.isGrounded == false)
        {
            // Forgetting the platform while airborne makes the patrol branch measure its area
            // again after landing.
            InstanciaPlataforma = null;
            return;
        }
        if (ProcesandoPerfilEscapePared)
        {
            return;
        }
        if (ShootingGun)
        {
            return;
        }
        
        DeterminarDistanciaYDireccion();

        _isInRange = false;
        for (int i = 0; i < totalRanges; i++)
        {
            if (_activeProximity[i])
            {
                _isInRange = true;
            }
        }
        ContinuaTimerAtaque = false;

        


        if (_isInRange)
        {
            if (EncounterController.Instance.currentEncounterObject != null)
            {
                EncounterController.Instance.currentEncounterObject.RandallAtacado = true;
            }
            // Scans range slots from index 0 upward. With no profile pending, the first filled
            // slot is taken and its countdown starts at zero. With a profile pending, a filled
            // slot whose index is below the pending Rango takes priority, either as a buffered
            // interruption or as an immediate replacement. The countdown continues only while the
            // slot matching the pending Rango is filled.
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
                        ContinuaTimerAtaque = true;
                        break;
                    }
                    else
                    {
                        if (i < accionesDeAtaque.Rango)
                        {
                            if (listaPerfiles[i] != null && accion != null)
                            {
                                // && binds tighter than ||, so an action is buffered unless it is
                                // a jump, back dash or dash whose enum value is 100 or more. When
                                // the test fails, or no action is playing, the code after this
                                // block stops the attack coroutines and swaps in the closer
                                // profile at once.
                                if (accion.ActionType != InputAction.JumpButton && accion.ActionType != InputAction.BackDash && accion.ActionType != InputAction.DashButton || (int)accion.ActionType < 100)
                                {
                                    bufferAccionesDeAtaque = listaPerfiles[i];
                                    InterrumpirAccion = true;
                                    ContinuaTimerAtaque = false;
                                    // Switching off this slot's sensor and clearing its flags
                                    // keeps the same slot from triggering the interruption again
                                    // on the next step.
                                    for (int j = 0; j < botController.ProximitySensorCollection.Count; j++)
                                    {
                                        BotSensorProximity s = botController.ProximitySensorCollection[j];
                                        if (s.SensorID == i)
                                        {
                                            s.gameObject.SetActive(false);
                                            _activeProximity[i] = false;
                                            listaPerfiles[i] = null;
                                        }
                                    }
                                    break;
                                }
                            }
                            // Immediate replacement: the attack coroutines are stopped, the
                            // distributor is marked free, and any buffered interruption is dropped
                            // before the closer profile becomes pending.
                            StopCurrentCoroutines();
                            distributorFree = true;
                            InterrumpirAccion = false;
                            bufferAccionesDeAtaque = null;
                            accionesDeAtaque = listaPerfiles[i];

                            ContinuaTimerAtaque = true;
                        }

                        // Reached even after a replacement. Because the new profile's Rango is
                        // this index, the loop stops here with the countdown running.
                        if (accionesDeAtaque.Rango == i)
                        {
                            ContinuaTimerAtaque = true;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // Out of range with no attack playing, the pending profile and its countdown are
            // dropped. An attack that is already playing is left to finish.
            if (IsAttacking == false)
            {
                sensorActivo = sensorTypeEnumeration.NoRange;
                accionesDeAtaque = null;
                secondsToStartAttack = 0;
            }
        }
        

        

        

        // The count is checked before it is incremented. Example: with SegundosParaComenzar 0.5
        // and a 0.02 s step, the count after n steps is n × 0.02, so the attack starts on the 26th
        // step, when 0.5 is reached.
        if (ContinuaTimerAtaque) {
            if (secondsToStartAttack >= accionesDeAtaque.SegundosParaComenzar) {
                StopCurrentCoroutines();
                HaciendoBusqueda = false;
                HaciendoPatrullaje = false;
                HaciendoIdle = false;
                // IsAttacking keeps the attack branch in charge while distribuyeAccionesAtaque
                // plays the profile.
                IsAttacking = true;
                StartCoroutine("distribuyeAccionesAtaque");
                
            }
            secondsToStartAttack += Time.fixedDeltaTime;
        }else{
            secondsToStartAttack=0;
        }
        
        

        // While attacking or counting down, only the floor-edge setting is updated, and the gun,
        // emergency, search, patrol and idle branches are skipped.
        if (IsAttacking || ContinuaTimerAtaque)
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
        // A burst starts only while a mode that allows shooting is active. Otherwise
        // StartShootingGun stays raised until such a mode begins.
        if (StartShootingGun)
        {
            if (
                    ((PuedeDispararBusqueda && HaciendoBusqueda) ||
                    (PuedeDispararPatrullaje && HaciendoPatrullaje) ||
                    (PuedeDispararIdle && EnLimiteInternoBusqueda()) ||
                    (PuedeDispararIdle && HaciendoIdle)))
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
        }

        // A hostile in range takes priority over search, patrol and idle. The bot stops both axes
        // and ProcesaPerfilEmergente takes over until HostileInRange clears.
        if (HostileInRange)
        {
            if (ProcesandoPerfilEmergente == false)
            {
                HaciendoBusqueda = false;
                HaciendoPatrullaje = false;
                HaciendoIdle = false;
                ProcesandoPerfil = false;
                ProcesandoPerfilEmergente = true;
                StopCurrentCoroutines();
                botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall, 0);
                StartCoroutine("ProcesaPerfilEmergente");
                return;
            }
        }
        else
        {
            // When the hostile leaves, the emergency routine is stopped and its flags are cleared,
            // so the branches below can restart on this same step.
            if (ProcesandoPerfilEmergente)
            {
                ProcesandoPerfil = false;
                ProcesandoPerfilEmergente = false;
                StopCurrentCoroutines();
            }
        }

        if(ProcesandoPerfilEmergente){
            return;
        }

        if (UsarSistemaDeBusqueda)
        {
            if (ReturningFromReaction)
            {
                ReturningFromReaction = false;
            }
            // Randall is visible when his y lies strictly between the lower and upper limits and
            // his x lies between the back and outer limits. The order of those limits depends on
            // facing: posXLimiteExterno is the lower bound when facing left and the upper bound
            // when facing right.
            bool EstaEnAreaVisible = false;
            if (myBodyController.direction == -1)
            {
                if (posYRandall < posYLimiteSuperior && posYRandall > posYLimiteInferior && posXRandall >= posXLimiteExterno && posXRandall <= posXLimiteTrasero)
                {
                    EstaEnAreaVisible = true;
                }
            }
            else
            {
                if (posYRandall < posYLimiteSuperior && posYRandall > posYLimiteInferior && posXRandall >= posXLimiteTrasero && posXRandall <= posXLimiteExterno)
                {
                    EstaEnAreaVisible = true;
                }
            }
            
            if (EstaEnAreaVisible)
            {

                // In a non-hostile encounter, being seen sends the bot to Idle and reports the
                // sighting instead of searching.
                if (EncounterController.Instance.currentEncounterObject.EncounterIsHostile == false)
                {
                    botController.SetGeneralState(AwarenessLevel.Idle);
                    EncounterController.Instance.RandallWasSpottedReturn(botController);
                    return;
                }
                else
                {
                    // The first sighting loads the after-first-contact search profile and, when
                    // one is set, keeps it as the search profile for later.
                    if (RandallDetected == false)
                    {
                        RandallDetected = true;
                        UpdateProperties(SearchProfileAfterFirstContact, null,false);
                        if (SearchProfileAfterFirstContact != null)
                        {
                            PerfilPrefabBusqueda = SearchProfileAfterFirstContact;
                        }

                    }
                    if (DetectarOrillaBusqueda)
                    {
                        myBodyController.useLimitFloor = true;
                    }
                    else
                    {
                        myBodyController.useLimitFloor = false;
                    }
                    // Turns the bot around when Randall is behind it and keeps
                    // DireccionActualMovimiento matching the new facing.
                    if (((myBodyController.direction == -1 && posXRandall > miPosX) || (myBodyController.direction == 1 && posXRandall < miPosX)))
                    {
                        myBodyController.direction = -myBodyController.direction;
                        if (myBodyController.direction == -1)
                            DireccionActualMovimiento = HeadingState.HeadingLeft;
                        else
                            DireccionActualMovimiento = HeadingState.HeadingRight;

                    }
                    // Search coroutines start only on entry to search mode. Later steps keep the
                    // running ones and return here, so patrol and idle are skipped while Randall
                    // is visible.
                    if (HaciendoBusqueda == false)
                    {
                        StopCurrentCoroutines();
                        HaciendoBusqueda = true;
                        HaciendoPatrullaje = false;
                        HaciendoIdle = false;
                        if (EncounterController.Instance.currentEncounterObject != null)
                        {
                            EncounterController.Instance.currentEncounterObject.RandallVisto = true;
                        }
                        if (MyGun != null && PuedeDispararBusqueda)
                        {
                            StartCoroutine("timerToStartShooting");
                        }
                        StartCoroutine("ProcesaAcercamientoBusqueda");
                    }
                    return;
                }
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


        if (UsarSistemaDePatrullaje)
        {
            // Patrol runs when search is off or Randall's x is outside the band between the back
            // and outer search limits. Y is not checked here.
            if (!UsarSistemaDeBusqueda || (myBodyController.direction==1 && (posXRandall < posXLimiteTrasero || posXRandall>posXLimiteExterno)) || (myBodyController.direction == -1 && (posXRandall > posXLimiteTrasero || posXRandall<posXLimiteExterno)))
            {
                if (ReturningFromReaction)
                {
                    // After a reaction, the bot turns toward Randall and forgets the platform, so
                    // the area and its starting heading are computed again.
                    myBodyController.direction = (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform);
                    InstanciaPlataforma = null;
                }
                if (HaciendoPatrullaje == false)
                {
                    StopCurrentCoroutines();
                    HaciendoBusqueda = false;
                    HaciendoPatrullaje = true;
                    HaciendoIdle = false;
                    InstanciaPlataforma = null;
                    if (MyGun != null && PuedeDispararPatrullaje)
                    {
                        StartCoroutine("timerToStartShooting");
                    }
                }
                if (DetectarOrillaPatrullaje)
                {
                    myBodyController.useLimitFloor = true;
                }
                else
                {
                    myBodyController.useLimitFloor = false;
                }
                // The area is measured only when a platform becomes known from none, that is after
                // landing, after a reaction or on entering patrol. Moving from one platform
                // straight onto another only records the new platform.
                if (InstanciaPlataforma != myBodyController.PlatformTransform)
                {
                    if (InstanciaPlataforma == null)
                    {
                        InstanciaPlataforma = myBodyController.PlatformTransform;
                        StopCoroutine("ProcesaPatrullajeArea");
                        StopCoroutine("Procesa_patrullajeFisico");
                        areaDeterminada = false;
                        // If no area fits, either because there is no platform or because it is
                        // narrower than AreaDePatrullajeMinimo, patrol goes off and the idle
                        // branch below takes over on this step.
                        DeterminarAreaValidaParaPatrullaje();
                        if (areaDeterminada)
                        {
                            HaciendoPatrullaje = true;
                            if (PatrullajePorArea)
                            {
                                StartCoroutine("ProcesaPatrullajeArea");
                            }
                            else if (PatrullajeFisico)
                            {
                                StartCoroutine("Procesa_patrullajeFisico");
                            }
                        }
                        else
                        {
                            HaciendoPatrullaje = false;
                        }
                        if (PatrullajePorArea && areaDeterminada)
                        {
                            HaciendoPatrullaje = true;
                        }
                        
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
        // When no mode is active, idle starts and runs until another branch clears HaciendoIdle.
        // ProcedimientoIdle then ends on its next step.
        if (!HaciendoBusqueda && !HaciendoPatrullaje && !HaciendoIdle)
        {
            StopCurrentCoroutines();
            HaciendoIdle = true;
            ReturningFromReaction = false;
            if (MyGun != null && PuedeDispararIdle)
            {
                StartCoroutine("timerToStartShooting");
            }
            StartCoroutine("ProcedimientoIdle");
            return;
        }
    }
    private IEnumerator ProcesaPerfilEmergente()
    {
        // Keeps drawing a weighted random profile from AccionesPerfilEmergenteHostil and plays
        // each one in the current heading until ProcesandoPerfilEmergente is cleared.
        while (true)
        {
            if (ProcesandoPerfilEmergente == false)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                ProcesandoPerfil = false;
                break;
            }
            if (ProcesandoPerfil == false)
            {
                ProcesandoPerfil = true;
                currentActionProfile=getPerfilAccionMovimiento(AccionesPerfilEmergenteHostil);
                StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
            }
            yield return new WaitForFixedUpdate();
        }
    }



    private void DeterminarAreaValidaParaPatrullaje()
    {
        // A BoxCollider platform takes localScale.x as its width, centred on position.x. A
        // MeshCollider platform takes bounds.size.x, centred on its transform's x. Example:
        // AreaDePatrullaje 10 on a platform from 0 to 20 with AreaLibreEnEsquina 1 gives bounds 5
        // to 15 for a bot at x 10. For a bot at x 3, the left room (3) is below half the area, so
        // the bounds become 1 to 11.
        mitadArea = AreaDePatrullaje / 2;
        // With no platform, the bounds are left unchanged and areaDeterminada stays false. A
        // platform with neither collider type keeps the measurements from the previous call.
        if (InstanciaPlataforma != null)
        {

            if (InstanciaPlataforma.GetComponent<BoxCollider>())
            {
                AnchoTotalPlataforma = InstanciaPlataforma.localScale.x;
                limiteIzquierdoPlataforma = InstanciaPlataforma.position.x - (InstanciaPlataforma.localScale.x / 2);
                limiteDerechoPlataforma = limiteIzquierdoPlataforma + InstanciaPlataforma.localScale.x;
                AreaToTheLeft = Mathf.Abs(miPosX - limiteIzquierdoPlataforma);
                AreaToTheRight = Mathf.Abs(miPosX - limiteDerechoPlataforma);
            }
            else
            {
                if (InstanciaPlataforma.GetComponent<MeshCollider>())
                {
                    _meshCollider = InstanciaPlataforma.GetComponent<MeshCollider>();
                    AnchoTotalPlataforma = _meshCollider.bounds.size.x;
                    limiteIzquierdoPlataforma = _meshCollider.transform.position.x - (_meshCollider.bounds.size.x / 2);
                    limiteDerechoPlataforma = limiteIzquierdoPlataforma + _meshCollider.bounds.size.x;
                    AreaToTheLeft = Mathf.Abs(miPosX - limiteIzquierdoPlataforma);
                    AreaToTheRight = Mathf.Abs(miPosX - limiteDerechoPlataforma);
                }
            }
            // Chooses the starting heading from the side with less or more room, a fixed side, a
            // flip of the current heading, or no change. When both sides have equal room,
            // LadoMasCorto and LadoMasLargo both choose right.
            switch (ComoCalculaDireccionEnPatrullaje)
            {
                case OpcionDireccionPatrullaje.LadoMasCorto:
                    if (AreaToTheLeft < AreaToTheRight)
                    {
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                    }
                    else
                    {
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                    }
                    break;
                case OpcionDireccionPatrullaje.LadoMasLargo:
                    if (AreaToTheLeft > AreaToTheRight)
                    {
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                    }
                    else
                    {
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
                    if (DireccionActualMovimiento == HeadingState.HeadingLeft)
                    {
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                    }
                    else
                    {
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                    }
                    break;
                case OpcionDireccionPatrullaje.MantenerDireccionActual:
                    break;
            }
            // A return from a reaction overrides that choice by facing Randall, and the return
            // flag is consumed here.
            if(ReturningFromReaction){
                DireccionActualMovimiento = EncounterController.Instance.LookTowardsRandall(botController.body.transform);
                ReturningFromReaction = false;
            }
           
            // The platform is too narrow for the minimum area, so there is no patrol.
            if (AnchoTotalPlataforma < AreaDePatrullajeMinimo)
            {
                limiteIzquierda = 0;
                limiteDerecha = 0;
                areaDeterminada = false;
            }
            else
            {
                if (AnchoTotalPlataforma >= AreaDePatrullaje)
                {
                    // With room for half the area on both sides, the area is centred on the bot.
                    // Otherwise it starts from the nearer edge inset by the corner margin and is
                    // clipped at the other edge's margin.
                    if (AreaToTheLeft >= mitadArea && AreaToTheRight >= mitadArea)
                    {
                        limiteIzquierda = miPosX - mitadArea;
                        limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                        areaDeterminada = true;
                    }
                    else
                    {
                        if (AreaToTheLeft < mitadArea)
                        {
                            limiteIzquierda = limiteIzquierdoPlataforma + AreaLibreEnEsquina;
                            limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                            if (limiteDerecha > limiteDerechoPlataforma - AreaLibreEnEsquina)
                            {
                                limiteDerecha = limiteDerechoPlataforma - AreaLibreEnEsquina;
                            }
                            areaDeterminada = true;
                        }
                        else
                        {
                            limiteDerecha = limiteDerechoPlataforma - AreaLibreEnEsquina;
                            limiteIzquierda = limiteDerecha - AreaDePatrullaje;
                            if (limiteIzquierda < limiteIzquierdoPlataforma + AreaLibreEnEsquina)
                            {
                                limiteIzquierda = limiteIzquierdoPlataforma + AreaLibreEnEsquina;
                            }
                            areaDeterminada = true;
                        }
                    }
                }
                else
                {
                    // The platform is narrower than the full area but wide enough for the minimum,
                    // so the bounds always count as found here.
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
    private IEnumerator timerToStartShooting()
    {
        // Counts up to a random 3 to 5 second wait, then raises StartShootingGun for FixedUpdate.
        currentTimeToFire = 0;
        SecondsBetweenBurst = Random.Range(3, 5f);
        while (true)
        {
            // A bot that can be controlled and is not under mind control ends the timer without
            // raising the shot.
            if (botController.CanBeControlled && botController.EnemyUnderMindControl==false)
            {
                yield break;

            }
            if (currentTimeToFire >= SecondsBetweenBurst)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
            // Time is counted only on steps when the body is standing, so walking or attacking
            // pauses the countdown.
            if (botController.bodyController.stateRandall == randallCharacterController.State.Stand)
            {
                currentTimeToFire += Time.fixedDeltaTime;
            }
        }
        StartShootingGun = true;
    }

    private IEnumerator StopAndShootWeapon()
    {
        bool cambioDeDireccion = false;
        int ticks = 0;
        // Under mind control and not player driven, the gun picks its own target. With no target,
        // the burst is cancelled and the timer starts over.
        if (botController.EnemyUnderMindControl && myBodyController.PLAYERCONTROLLED==false)
        {
            GameObject selectedEnemy = MyGun.GetEnemy();
            if (selectedEnemy == null)
            {
                StartShootingGun = false;
                ShootingGun = false;
                StartCoroutine("timerToStartShooting");
                yield break;

            }
            // Faces the chosen enemy by x: right if the enemy is further right, otherwise left.
            // Both the facing value and the sprite's x scale are set.
            float dirX = -1;
            if (botController.body.transform.position.x < selectedEnemy.transform.position.x)
            {
                dirX = 1;
            }
            myBodyController.direction = dirX;
            myBodyController._randall.transform.localScale = new Vector3(dirX, 1f, 1f);

            // Jab starts the shooting move. The bot keeps turning toward the enemy each step until
            // the move reaches its active phase, then fires.
            botController.sendToInput(InputAction.JabButton, 0, false, ActionHeading.HaciaRandall, 0);
            while (true)
            {
                if (myBodyController.FASE == "active")
                {
                    break;
                }
                dirX = -1;
                if (botController.body.transform.position.x < selectedEnemy.transform.position.x)
                {
                    dirX = 1;
                }
                myBodyController.direction = dirX;
                myBodyController._randall.transform.localScale = new Vector3(dirX, 1f, 1f);
                yield return new WaitForFixedUpdate();

            }

            MyGun.Shoot(1);
            // Waits until the gun is idle, and leaves early without the after-burst pause if the
            // bot returns to normal control.
            while (true)
            {
                if (botController.CanBeControlled && botController.EnemyUnderMindControl==false)
                {
                    StartShootingGun = false;
                    ShootingGun = false;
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
            //-----detiene el movimiento
            botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall, 0);
            // Normal path: stop, wait until horizontal velocity is exactly zero, then send the
            // configured shooting action.
            while (true)
            {
                if (myBodyController.velocity.x == 0)
                {
                    break;
                }
                yield return new WaitForFixedUpdate();
            }
            //-----le da la dirección para ver a randall

            botController.sendToInput(accionParaDisparar, 0, false, ActionHeading.HaciaRandall, 0);
            // Faces Randall each step until the move reaches its active phase, so the shot leaves
            // toward him.
            while (true)
            {
                if (myBodyController.FASE == "active")
                {
                    break;
                }
                int dirRanX = (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform);
                myBodyController.direction = dirRanX;
                myBodyController._randall.transform.localScale = new Vector3(dirRanX, 1f, 1f);
                yield return new WaitForFixedUpdate();

            }
            MyGun.Shoot(-1);
            //--_sigue el movimiento hasta que se acabe el disparo
            while (true)
            {
                // While the gun fires, the bot re-faces Randall with a short tap. Once a tap
                // starts, ticks counts steps and the axis is released when ticks exceeds 2, that
                // is after three steps. The loop ends when the gun goes idle.
                botController.sendToInput(InputAction.VerticalAxisStop, 0, false, ActionHeading.HaciaRandall, 0);
                if (myBodyController.direction != DireccionRelativaDeRandall && cambioDeDireccion == false)
                {
                    cambioDeDireccion = true;
                    if (DireccionRelativaDeRandall == -1)
                    {
                        botController.sendToInput(InputAction.AxisMovementLeft, 0, false, ActionHeading.HaciaRandall, 0);
                    }
                    else
                    {
                        botController.sendToInput(InputAction.AxisMovementRight, 0, false, ActionHeading.HaciaRandall, 0);
                    }
                }
                if (cambioDeDireccion && ticks > 2)
                {
                    botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall, 0);
                    cambioDeDireccion = false;
                    ticks = 0;
                }

                if (MyGun.GunActive == false)
                {
                    botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall, 0);
                    break;
                }
                yield return new WaitForFixedUpdate();
                if (cambioDeDireccion)
                {
                    ticks++;
                }
            }
            
        }
        // After either path the bot stops, waits SecondsIdleAfterBurst, clears both gun flags so
        // FixedUpdate resumes, and starts the next countdown.
        botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall, 0);
        float sec = 0;
        while (true)
        {
            if (sec >= SecondsIdleAfterBurst)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
            sec += Time.fixedDeltaTime;
        }
        StartShootingGun = false;
        ShootingGun = false;
        StartCoroutine("timerToStartShooting");
    }
    private void StopCurrentCoroutines()
    {
        // Stops each mode coroutine by the name it was started with, then releases the horizontal
        // axis. ShootUnderControl, procesaEscapePared, CambiarDireccion and processJumpAttack are
        // not in this list and keep running.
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
        botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall, 0);
        
    }
    private bool EnLimiteInternoBusqueda()
    {
        // True when Randall's x has reached posXLimiteInterno on the side the bot faces: at or
        // above it when facing left, at or below it when facing right.
        if ((myBodyController.direction == -1 && posXRandall >= posXLimiteInterno) || (myBodyController.direction == 1 && posXRandall <= posXLimiteInterno))
        {
            return true;
        }
        return false;
    }

    private void validaOrillasYPared(ref bool OrillaDetectada, ref bool ParedDetectada)
    {
        // The wall flag depends only on the collision on the heading's side. The edge flag is set
        // only while useLimitFloor is on. With HeadingZero, both flags stay false.
        OrillaDetectada = false;
        ParedDetectada = false;
        if (DireccionActualMovimiento == HeadingState.HeadingLeft)
        {
            if (myBodyController.collisionWallLeft)
            {
                ParedDetectada = true;
            }
        }
        else if (DireccionActualMovimiento == HeadingState.HeadingRight)
        {
            if (myBodyController.collisionWallRight)
            {
                ParedDetectada = true;
            }
        }
        if (myBodyController.useLimitFloor)
        {
            if (DireccionActualMovimiento == HeadingState.HeadingLeft)
            {
                if (myBodyController.endLimitLeft)
                {
                    OrillaDetectada = true;
                }
            }
            else if (DireccionActualMovimiento == HeadingState.HeadingRight)
            {
                if (myBodyController.endLimitRight)
                {
                    OrillaDetectada = true;
                }
            }
        }
    }


    private IEnumerator ProcesaAcercamientoBusqueda()
    {
        // Search loop that runs one step per physics frame until HaciendoBusqueda is cleared. Each
        // step either holds at the inner limit, turns at an edge, or keeps the general search
        // profile running.
        ProcesandoPerfil = false;
        EnAreaInterna = false;

        while (true)
        {
            if (HaciendoBusqueda == false)
            {
                // When the emergency routine took over, the profile it is playing is left running.
                // Otherwise the search profile is stopped, and a bot with a gun also halts and
                // drops its countdown.
                if (ProcesandoPerfilEmergente == false)
                {
                    StopCoroutine("rutinaProcesamientoPerfil");
                    if (MyGun != null)
                    {
                        botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall, 0);

                        StopCoroutine("timerToStartShooting");
                    }
                }

                break;
            }
            // Movement decisions pause while a burst is pending or running.
            if (!ShootingGun && !StartShootingGun)
            {
                validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);
                // At the inner limit, the bot plays AccionesLimiteBusquedaInterna in place until
                // Randall leaves that zone or the profile ends.
                if (EnLimiteInternoBusqueda())
                {
                    EnAreaInterna = true;
                    StopCoroutine("rutinaProcesamientoPerfil");
                    ProcesandoPerfil = false;
                    botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall, 0);
                    currentActionProfile = getPerfilAccionMovimiento(AccionesLimiteBusquedaInterna);
                    ProcesandoPerfil = true;
                    // When only idle shooting is allowed, the gun countdown runs while the bot
                    // holds at the inner limit and is stopped again when it leaves.
                    if (MyGun != null && PuedeDispararIdle && PuedeDispararBusqueda == false)
                    {
                        StartCoroutine("timerToStartShooting");
                    }
                    StartCoroutine("rutinaProcesamientoPerfil", HeadingState.HeadingZero);
                    while (true)
                    {
                        if (EnLimiteInternoBusqueda() == false)
                        {
                            break;
                        }
                        if (ProcesandoPerfil == false)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();

                    }
                    if(MyGun!=null && PuedeDispararBusqueda == false)
                    {
                        StopCoroutine("timerToStartShooting");
                    }

                }
                else
                {
                    // Leaving the inner zone cancels the in-place profile, so a general search
                    // profile starts fresh.
                    if (EnAreaInterna)
                    {
                        EnAreaInterna = false;
                        StopCoroutine("rutinaProcesamientoPerfil");
                        ProcesandoPerfil = false;
                    }
                    // At an edge, AccionesOrillaBusqueda plays in the current heading, and only
                    // after it ends is the heading flipped.
                    if (OrillaDetectada)
                    {

                        if (ProcesandoPerfil)
                        {
                            StopCoroutine("rutinaProcesamientoPerfil");
                            ProcesandoPerfil = false;
                        }
                        botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall, 0);
                        currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaBusqueda);
                        ProcesandoPerfil = true;
                        StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
                        while (true)
                        {
                            if (ProcesandoPerfil == false)
                            {
                                if (DireccionActualMovimiento == HeadingState.HeadingLeft)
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
                        // Otherwise a new search profile is drawn whenever the previous one has
                        // finished, with no forced heading.
                        if (ProcesandoPerfil == false)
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
    private IEnumerator Procesa_patrullajeFisico()
    {
        // Physical patrol walks until validaOrillasYPared reports an edge or a wall in the
        // heading, turns, and walks on. It does not use the computed bounds.
        ProcesandoPerfil = false;
        while (true)
        {
            if (HaciendoPatrullaje == false)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }
            validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);
            if (OrillaDetectada || ParedDetectada)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                ProcesandoPerfil = false;
                botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall, 0);
                // At an edge, AccionesOrillaPatrullaje plays before the heading variable flips. At
                // a wall, the flip is done by CambiarDireccion, and the loop waits until it
                // finishes.
                if (!ParedDetectada)
                {
                    currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaPatrullaje);
                    ProcesandoPerfil = true;
                    StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
                    while (true)
                    {
                        if (ProcesandoPerfil == false)
                        {
                            if (DireccionActualMovimiento == HeadingState.HeadingLeft)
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
                        if (procesandoCambioDireccion == false)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                }
            }
            // Whenever no profile is playing, a new patrol movement profile starts in the current
            // heading, which is the new one after a turn.
            if (ProcesandoPerfil == false)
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

    private IEnumerator ProcesaPatrullajeArea()
    {
        // Area patrol walks between limiteIzquierda and limiteDerecha and turns at a bound, an
        // edge or a wall.
        ProcesandoPerfil = false;
        LimiteAlcanzado = false;
        while (true)
        {
            if (HaciendoPatrullaje == false)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }
            // The position is refreshed here on every step, so the bound test uses where the body
            // is now.
            miPosX = botController.body.transform.position.x;
            validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);
            if ((DireccionActualMovimiento == HeadingState.HeadingLeft && miPosX <= limiteIzquierda) ||
                (DireccionActualMovimiento == HeadingState.HeadingRight && miPosX >= limiteDerecha))
            {
                LimiteAlcanzado = true;
            }
            if (LimiteAlcanzado || OrillaDetectada || ParedDetectada)
            {
                // A dash in progress is allowed to finish before the bot stops and turns.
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
                botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall, 0);
                // At a bound or an edge, AccionesOrillaPatrullaje plays before the turn. At a
                // wall, the bot turns at once. In both cases CambiarDireccion does the turn, and
                // the loop waits for it.
                if (!ParedDetectada)
                {
                    currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaPatrullaje);
                    ProcesandoPerfil = true;
                    StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
                    while (true)
                    {
                        if (ProcesandoPerfil == false)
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
                                if (procesandoCambioDireccion == false)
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
                        if (procesandoCambioDireccion == false)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                }
            }
            // After a turn, or whenever the last profile has finished, the flags are cleared and a
            // new movement profile starts in the current heading.
            if (ProcesandoPerfil == false)
            {
                OrillaDetectada = false;
                LimiteAlcanzado = false;
                currentActionProfile = getPerfilAccionMovimiento(AccionesMovimientoPatrullaje);
                ProcesandoPerfil = true;
                StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
            }
            yield return new WaitForFixedUpdate();

        }
    }

    private IEnumerator CambiarDireccion(HeadingState direccion)
    {
        // Taps the axis toward the new heading for one more step than the controller's
        // acceleration frame count, then releases it. Example: AccelerationToFrames returning 4
        // gives totalCiclos 5, so the loop yields five times and sends the stop when ciclos
        // reaches 5.
        procesandoCambioDireccion = true;
        if (direccion == HeadingState.HeadingLeft)
        {
            botController.sendToInput(InputAction.AxisMovementLeft, 0, false, ActionHeading.HaciaRandall, 0);
        }
        else
        {
            botController.sendToInput(InputAction.AxisMovementRight, 0, false, ActionHeading.HaciaRandall, 0);
        }
        ciclos = 0;
        totalCiclos = botController.AccelerationToFrames(InputAction.AxisMovement) + 1;
        while (true)
        {
            // totalCiclos is an int, so Mathf.Ceil leaves it unchanged and the stop is sent on the
            // step the loop ends.
            if (ciclos == Mathf.Ceil(totalCiclos))
            {
                botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall, 0);

            }
            if (ciclos == totalCiclos)
            {
                break;
            }
            ciclos++;
            yield return new WaitForFixedUpdate();
        }
        // The heading variable is updated only after the tap, and callers waiting on
        // procesandoCambioDireccion resume after this step.
        DireccionActualMovimiento = direccion;
        procesandoCambioDireccion = false;
    }

    private IEnumerator ProcedimientoIdle()
    {
        // Idle loop: keeps the facing on Randall or on the heading schedule, and keeps an idle
        // profile running in place.
        tiempoParaCambiarDireccion = 0;
        currentHeadingItem = -1;
        currentActionProfile = null;
        ProcesandoPerfil = false;
        while (true)
        {

            if (HaciendoIdle == false)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }
            if (SiempreViendoHaciaRandall)
            {
                // Starts a turn only when no turn is already running, so taps are not stacked.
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
                // Example: entries of Left for 2 s and Right for 3 s with a 0.02 s step hold left
                // for 100 steps, then right for 150 steps, then wrap to the first entry. A turn
                // starts only when the facing differs from the entry's direction.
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
    private IEnumerator rutinaProcesamientoPerfil(HeadingState DireccionObligada = HeadingState.HeadingZero)
    {
        // An empty or missing profile ends at once with ProcesandoPerfil cleared, so callers draw
        // again on their next step.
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
            // With a forced heading, generic moves become their left or right variant, and back
            // moves get that heading as their direction. HeadingZero leaves each action as
            // configured.
            if (DireccionObligada != HeadingState.HeadingZero)
            {
                switch (accion)
                {
                    case InputAction.AxisMovement:
                        {
                            accion = InputAction.AxisMovementRight;
                            if (DireccionObligada == HeadingState.HeadingLeft)
                            {
                                accion = InputAction.AxisMovementLeft;
                            }
                            break;
                        }
                    case InputAction.Walk:
                        {
                            accion = InputAction.WalkRight;
                            if (DireccionObligada == HeadingState.HeadingLeft)
                            {
                                accion = InputAction.WalkLeft;
                            }
                            break;
                        }
                    case InputAction.BackWalk:
                    case InputAction.BackDash:
                        {
                            direcc = ActionHeading.Derecha;
                            if (DireccionObligada == HeadingState.HeadingLeft)
                            {
                                direcc = ActionHeading.Izquierda;
                            }
                            break;
                        }
                }

            }
            // Before a Wonkie action, both axes are released and the bot waits one more step than
            // the acceleration frames of the previous action.
            if (accion == InputAction.Wonkie)
            {
                framesTotal = 0;
                framesToWait = botController.AccelerationToFrames(PreviousAction)+1;
                botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall, 0);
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
            
            // Each action's input is sent and then held for its SecondsForAction, counted in fixed
            // steps. A zero duration moves to the next action without waiting.
            botController.sendToInput(accion, currentAccionMovimiento.SecondsForAction, false, direcc,_wonkieID);
            secondsTotal = 0;
            while (true)
            {
                if (secondsTotal >= currentAccionMovimiento.SecondsForAction)
                {
                    break;
                }
                yield return new WaitForFixedUpdate();
                secondsTotal += Time.fixedDeltaTime;
            }
            // Actions flagged StopsOnGrounded also wait until the body is on the ground before the
            // next action.
            if (currentAccionMovimiento.StopsOnGrounded)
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
            PreviousAction = accion;
        }
        ProcesandoPerfil = false;
    }

    private PerfilAccionMovimiento getPerfilAccionMovimiento(List<PerfilAccionMovimiento> lista)
    {
        // Weighted draw by PorcentajeSeleccion. The first entry whose running total is at least
        // the random value is returned. Example: weights 30 and 70 give a total of 100 and a draw
        // from 0 to 99, so values 0 to 30 pick the first entry and 31 to 99 pick the second. An
        // empty list returns null.
        PerfilAccionMovimiento perfil = null;
        int maxRandom = 0;
        for (int i = 0; i < lista.Count; i++)
        {
            maxRandom += lista[i].PorcentajeSeleccion;
        }
        int RandomPicked = Random.Range(0, maxRandom);
        maxRandom = 0;
        for (int i = 0; i < lista.Count; i++)
        {
            maxRandom += lista[i].PorcentajeSeleccion;
            if (RandomPicked <= maxRandom)
            {
                perfil = lista[i];
                break;
            }
        }
        return perfil;
    }
    /// <summary>
    /// Plays the pending attack profile action by action. Strikes are delegated to processAttack or
    /// processJumpAttack and awaited through distributorFree, while other actions are sent as
    /// movement and held for their duration. When the profile ends or its target is lost,
    /// DistribuidorCleanup clears the attack state and re-arms sensors.
    /// </summary>
    private IEnumerator distribuyeAccionesAtaque(){


        
        // Sensors flagged to switch off when the behaviour starts, plus the one that fired this
        // profile, are turned off. Their flags are cleared in the slot given by their SensorID.
        for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
        {
            BotSensorProximity s = botController.ProximitySensorCollection[i];
            if (s.gameObject.activeSelf == true)
            {

                if (s.DesactivarAlIniciarComportamiento || s.SensorID==accionesDeAtaque.SensorID)
                {
                    s.gameObject.SetActive(false);
                    _activeProximity[s.SensorID] = false;
                    listaPerfiles[s.SensorID] = null;
                }
            }
        }


        // A buffered interruption replaces the pending profile, and the routine restarts itself to
        // clear sensors for the new profile.
        if (InterrumpirAccion)
        {
            accionesDeAtaque = bufferAccionesDeAtaque;
            bufferAccionesDeAtaque = null;
            InterrumpirAccion = false;
            StartCoroutine("distribuyeAccionesAtaque");
            yield break;
        }

        distributorFree = true;
        int totalAcciones=0;
        if (accionesDeAtaque != null && accionesDeAtaque.AccionesEnPerfil != null)
        {
            totalAcciones = accionesDeAtaque.AccionesEnPerfil.Count;
        }
        
        for (int i = 0; i < totalAcciones;i++ )
        {
            accion = accionesDeAtaque.AccionesEnPerfil[i];

            // The default heading is toward the attacked object by x. DireccionParaAccion can
            // override it with a fixed side, the current facing, its opposite, or away from the
            // target. HaciaRandall keeps the default.
            HeadingState direccionMovimiento = HeadingState.HeadingLeft;
            if(accionesDeAtaque==null){
                DistribuidorCleanup();
                yield break;
            }
            if (accionesDeAtaque.ObjetoAtacado == null)
            {
                DistribuidorCleanup();
                yield break;
            }
            if (botController.body.transform.position.x < accionesDeAtaque.ObjetoAtacado.transform.position.x)
            {
                direccionMovimiento = HeadingState.HeadingRight;
            }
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
                    {
                        direccionMovimiento = HeadingState.HeadingRight;
                    }
                    break;
                case ActionHeading.DireccionOpuesta:
                    direccionMovimiento = HeadingState.HeadingRight;
                    if (myBodyController.direction == 1)
                    {
                        direccionMovimiento = HeadingState.HeadingLeft;
                    }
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
            myBodyController.direction = (int)direccionMovimiento;
            // The new facing is applied and the routine waits one physics step before the action
            // is sent.
            yield return new WaitForFixedUpdate();
            if (myBodyController == null||accion==null)
            {
                yield break;

            }

            // Every button strike listed here waits for processAttack, and JumpAttackJab waits for
            // processJumpAttack. Each coroutine sets distributorFree when it is done.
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
                        if (distributorFree)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                    break;
                case InputAction.JumpAttackJab:
                    distributorFree = false;
                    StartCoroutine("processJumpAttack", accion);
                    while (true)
                    {
                        if (distributorFree)
                        {
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                    break;
                default:
                    
                    // The action is copied so the spawn-point rewrite below changes only this run
                    // and not the profile's own entry.
                    AccionMovimiento tmpAccion = new AccionMovimiento();
                    tmpAccion.ActionType = accion.ActionType;
                    tmpAccion.DireccionParaAccion = accion.DireccionParaAccion;
                    tmpAccion.SecondsForAction = accion.SecondsForAction;
                    tmpAccion.StartCountingOnMaxSpeed = accion.StartCountingOnMaxSpeed;
                    tmpAccion.StopsOnGrounded = accion.StopsOnGrounded;
                    tmpAccion.WonkieID = accion.WonkieID;
                    
                    // Unlike the movement profile routine, this wait uses exactly the previous
                    // action's acceleration frames, without the extra step.
                    if (tmpAccion.ActionType == InputAction.Wonkie)
                    {
                        framesTotal = 0;
                        framesToWait = botController.AccelerationToFrames(PreviousAction);
                        botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall, 0);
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
                    if (myBodyController == null || tmpAccion==null)
                    {
                        yield break;

                    }

                    // With MoveToSpawnPoint, a grounded action other than stopping becomes a walk
                    // toward the spawn x. That is AxisMovement when the spawn lies ahead of the
                    // facing and BackWalk when it lies behind. It is held for up to 99 seconds and
                    // ends on arrival. Example: facing left at x 12 with spawn x 8 gives
                    // AxisMovement, which ends once x is 8 or less.
                    if (MoveToSpawnPoint)
                    {
                        if (myBodyController.isGrounded && tmpAccion.ActionType != InputAction.AxisMovementStop)
                        {
                            if (myBodyController.direction == -1)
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
                    botController.sendToInput(tmpAccion.ActionType, tmpAccion.SecondsForAction, false, tmpAccion.DireccionParaAccion, tmpAccion.WonkieID);
                    
                    PreviousAction = tmpAccion.ActionType;
                    secondsTotalD = 0;
                    

                    while (true)
                    {
                        // A buffered interruption ends the action early, except for an action that
                        // waits for landing and for a dash.
                        if (InterrumpirAccion &&  tmpAccion.StopsOnGrounded==false &&  tmpAccion.ActionType!=InputAction.DashButton)
                        {
                            break;
                        }
                        // The walk toward the spawn point also ends when the bot is blocked by a
                        // wall or a movement limit on the side it is walking toward.
                        if (MoveToSpawnPoint)
                        {
                            if ((tmpAccion.ActionType == InputAction.BackWalk && myBodyController.direction == -1) || (tmpAccion.ActionType == InputAction.AxisMovement && myBodyController.direction == 1))
                            {
                                if (myBodyController.transform.position.x >= botController.OriginalSpawnPosition.x)
                                {
                                    break;
                                }
                                if (myBodyController.canMoveLimitRight == false || myBodyController.collisionWallRight == true)
                                {
                                    break;
                                }
                            }
                            if ((tmpAccion.ActionType == InputAction.BackWalk && myBodyController.direction == 1) || (tmpAccion.ActionType == InputAction.AxisMovement && myBodyController.direction == -1))
                            {
                                if (myBodyController.transform.position.x <= botController.OriginalSpawnPosition.x)
                                {
                                    break;
                                }
                                if (myBodyController.canMoveLimitLeft == false || myBodyController.collisionWallLeft==true)
                                {
                                    break;
                                }
                            }

                        }
                        

                        if (secondsTotalD >= tmpAccion.SecondsForAction)
                        {
                            break;
                        }
                        // For actions aimed toward or away from Randall, the input is sent again
                        // whenever the facing no longer matches, so the action follows him as he
                        // moves.
                        if (tmpAccion.StopsOnGrounded == false && tmpAccion.ActionType!=InputAction.DashButton)
                        {
                            if (tmpAccion.DireccionParaAccion == ActionHeading.HaciaRandall)
                            {
                                if ((int)botController.RandallRelativePosition != myBodyController.direction)
                                {
                                    botController.sendToInput(tmpAccion.ActionType, tmpAccion.SecondsForAction, false, tmpAccion.DireccionParaAccion, 0);
                                }
                            }
                            else if (tmpAccion.DireccionParaAccion == ActionHeading.OpuestoARandall)
                            {
                                if ((int)botController.RandallRelativePosition == myBodyController.direction)
                                {
                                    botController.sendToInput(tmpAccion.ActionType, tmpAccion.SecondsForAction, false, tmpAccion.DireccionParaAccion, 0);
                                }
                            }

                        }
                        secondsTotalD += Time.fixedDeltaTime;
                        yield return new WaitForFixedUpdate();
                    }
                    // After the hold, a landing action waits until the body is grounded, and a
                    // dash waits until its animation ends.
                    if (tmpAccion.StopsOnGrounded)
                    {
                        if (myBodyController.isGrounded == false)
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
                    else
                    {
                        if (tmpAccion.ActionType == InputAction.DashButton && botController.bodyController.ANIM == "dash")
                        {
                            while (true)
                            {
                                if(botController.bodyController.ANIM!="dash")
                                {
                                    break;
                                }
                                yield return new WaitForFixedUpdate();
                            }
                        }
                    }
                    
                    break;
            }
        }
        DistribuidorCleanup();
        yield return null;
    }

    private void DistribuidorCleanup()
    {
        // Clears the attack state so FixedUpdate can choose again, drops the one-shot
        // ActivateInterruptor, and re-arms the end-of-behaviour sensors.
        IsAttacking = false;
        accionesDeAtaque = null;
        secondsToStartAttack = 0;
        if (ActivateInterruptor)
        {
            ActivateInterruptor = false;
        }
        for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
        {
            BotSensorProximity s = botController.ProximitySensorCollection[i];
            if (s.ActivarAlFinalizarComportamiento)
            {
                s.gameObject.SetActive(true);
            }
        }
        accion = null;
    }

    private IEnumerator processJumpAttack(AccionMovimiento accion)
    {
        // Jump attack: the first step presses the axis toward the action's direction, and each
        // later step presses the axis and jump until SecondsForAction has passed, then releases
        // the axis. After that time, a single jab is sent once the player is within 6.5 units, and
        // the routine ends on landing.
        float seconds = 0;
        bool ataqueEnviado = false;
        bool movementStarted=false;
        bool releaseButtons=false;
        float distance;
        while (true)
        {
            if (movementStarted && releaseButtons == false)
            {
                botController.sendToInput(InputAction.AxisMovement, 0, false, accion.DireccionParaAccion, 0);
                botController.sendToInput(InputAction.JumpButton, 0, false, ActionHeading.HaciaRandall, 0);

            }
            if (movementStarted == false)
            {
                botController.sendToInput(InputAction.AxisMovement, 0, false, accion.DireccionParaAccion, 0);
                movementStarted = true;
            }
            distance = EncounterController.Instance.getPlayerRelativeDistance(botController.body.transform);
            if (seconds >= accion.SecondsForAction && releaseButtons == false)
            {
                releaseButtons = true;
                botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall, 0);
            }
            if (seconds >= accion.SecondsForAction && distance<6.5f && ataqueEnviado == false)
            {
                ataqueEnviado = true;
                botController.sendToInput(InputAction.JabButton, 0, false, ActionHeading.HaciaRandall, 0);
            }

            if (releaseButtons && botController.bodyController.isGrounded)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
            
        }
        distributorFree = true;
    }

    private float myDirection;
    private bool testForEndOfHit = false;

    private IEnumerator processAttack(AccionMovimiento accion)
    {
        // Directional strikes hold the horizontal axis for one step first: forward is the facing
        // side and backward is the opposite side. Up and down strikes hold the vertical axis
        // instead, then the button is pressed.
        myDirection = myBodyController.direction;
        testForEndOfHit = false;
        switch (accion.ActionType)
        {
            case InputAction.FierceBackwards:
                if (myDirection == -1)
                {
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                }
                else
                {
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                }
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.FierceButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            case InputAction.FierceForward:
                if (myDirection == 1)
                {
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                }
                else
                {
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                }
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.FierceButton,1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            case InputAction.FierceUp:
                myIObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.FierceButton,1, HeadingState.HeadingZero, UpDownState.ZERO);
                break;
            case InputAction.SpecialButtonUp:
                myIObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.SpecialButton, 1,HeadingState.HeadingZero,UpDownState.ZERO);
                break;
            case InputAction.FierceDown:
                myIObj.SetVerticalAxis1Frame(UpDownState.DOWN);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.FierceButton,1,HeadingState.HeadingZero,UpDownState.ZERO);
                break;
            case InputAction.JabBackwards:
                if (myDirection == -1)
                {
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                }
                else
                {
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                }
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.JabButton,1,HeadingState.HeadingZero,UpDownState.ZERO);
                break;
            case InputAction.JabForward:
                if (myDirection == 1)
                {
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                }
                else
                {
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                }
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.JabButton,1,HeadingState.HeadingZero,UpDownState.ZERO);
                break;
            case InputAction.JabUp:
                myIObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.JabButton,1,HeadingState.HeadingZero,UpDownState.ZERO);
                break;
            case InputAction.JabDown:
                myIObj.SetVerticalAxis1Frame(UpDownState.DOWN);
                yield return new WaitForFixedUpdate();
                myIObj.SetButtonDown(InputAction.JabButton,2,HeadingState.HeadingZero,UpDownState.DOWN);
                break;
            default:
                // Other actions with a value of 100 or more are pressed with both axes neutral.
                // Below 100, nothing is pressed and the coroutine ends here.
                if ((int)accion.ActionType >= 100)
                { 
                    myIObj.SetVerticalAxis1Frame(UpDownState.ZERO);
                    myIObj.SetHorizontalAxis1Frame(HeadingState.HeadingZero);
                    yield return new WaitForFixedUpdate();
                    myIObj.SetButtonDown(accion.ActionType,1,HeadingState.HeadingZero,UpDownState.ZERO);
                    
                }
                else
                {
                    yield break;
                }
                break;
        }
        testForEndOfHit = false;
        // Waits for the move to enter its active phase and then return to an empty phase. If the
        // active phase is never seen, the wait ends once the phase is empty after more than 100
        // steps, which is 2 s at a 0.02 s step.
        int framesToBreak=0;
        while (true)
        {
            if (testForEndOfHit == false)
            {
                if (myBodyController.FASE == string.Empty && framesToBreak > 100)
                {
                    break;
                }
            }
            if (testForEndOfHit == false)
            {
                if (myBodyController.FASE == "active")
                {
                    testForEndOfHit = true;
                }
            }
            if (testForEndOfHit)
            {
                if (myBodyController.FASE == string.Empty)
                {
                    testForEndOfHit = false;
                    break;
                }
            }
            yield return new WaitForFixedUpdate();
            framesToBreak++;
        }
        distributorFree = true;
    }

    public override void catchedByShield()
    {
    }

    
    public override void SetSensor(sensorTypeEnumeration SensorType,bool state,PerfilAccionAtaque perfil)
    {
        // Each sensor range maps to a fixed slot from 0 to 5, which receives the offered profile
        // and the in-range state. Calls made before Start has built the lists only record the
        // sensor type.
        if (sensorActivo != SensorType)
        {
            sensorActivo = SensorType;
        }
        if (listaPerfiles == null)
        {
            return;
        }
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
        }
    }


}
