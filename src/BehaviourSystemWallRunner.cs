/*
 * Drives an enemy through a fixed order of checks on each physics step. FixedUpdate first returns
 * early for a set of blocking conditions, then chooses among a sensor-driven attack, a random wall
 * climb, a timed gun burst, an emergent hostile profile, search, patrol and idle, with earlier
 * choices returning before later ones are reached. Each mode runs as a coroutine started by name,
 * and the modes share flags such as HaciendoBusqueda, HaciendoPatrullaje, HaciendoIdle,
 * ProcesandoPerfil and _isAttacking, which the coroutines poll to know when to exit. Movement
 * profiles are picked by weighted random choice and replayed as inputs through
 * botController.sendToInput by rutinaProcesamientoPerfil. Attack profiles arrive through SetSensor
 * and are played by distribuyeAccionesAtaque. StopCurrentCoroutines is the common reset before a
 * mode switch, while OnDisable and setEnemigoMareado clear the sensor tables and attack state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Es un comportamiento para enemigos que patrullan manejándose de pared a pared usando wall-run.
/// Puede funcionar en patrullaje y búsqueda haciendo saltos o persiguiendo al player, dispara si es necesario
/// Soporte para combos
/// </summary>
public class BehaviourSystemWallRunner : BehaviourSystemBase
{
    /// <summary>
    /// Describes si debe escapar despues de una reaccion de choque
    /// </summary>
    public bool CanEscapeAfterReaction = false;

    /// <summary>
    /// Porcentaje con el que debe hacer escape despues de la reaccion
    /// </summary>
    public int PercentageToEscape;

    /// <summary>
    /// Perfil de accion que realiza cuando escapa
    /// </summary>
    public PerfilAccionMovimiento EscapeAction;

    /// <summary>
    /// Siempre esta viendo hacia randall
    /// </summary>
    public bool SiempreViendoHaciaRandall = false;
    /// <summary>
    /// Direction and duration pairs that ProcedimientoIdle cycles through in order, wrapping back
    /// to the first entry. Start sets SiempreViendoHaciaRandall when this list is empty, so the
    /// idle routine takes the face-the-target branch and never indexes an empty list.
    /// </summary>
    public List<DireccionXTiempo> PerfilDirecciones;

    /// <summary>
    /// Para detectar orillas mientras golpea
    /// </summary>
    public bool DetectarOrillaAtaque = false;

    /// <summary>
    /// lo que ocurre cuando es detectado el randall
    /// </summary>
    public List<PerfilAccionMovimiento> AccionesOrilla;
    /// <summary>
    /// Left x bound of the patrol window, written by DeterminarAreaValidaParaPatrullaje and
    /// compared with miPosX on every step of ProcesaPatrullajeArea. It is 0 together with
    /// limiteDerecha when the platform is narrower than AreaDePatrullajeMinimo.
    /// </summary>
    private float limiteIzquierda;
    /// <summary>
    /// Right x bound of the patrol window; it pairs with limiteIzquierda and is only meaningful
    /// while areaDeterminada is true.
    /// </summary>
    private float limiteDerecha;
    /// <summary>
    /// Cleared by FixedUpdate just before DeterminarAreaValidaParaPatrullaje runs and set by it
    /// when a usable window was found. FixedUpdate starts a patrol coroutine only when it is true,
    /// and it stays false if no platform is recorded.
    /// </summary>
    bool areaDeterminada;
    /// <summary>
    /// The step that rutinaProcesamientoPerfil is currently playing. ProcesaPatrullajeArea reads
    /// its ActionType to let a dash finish before stopping the body.
    /// </summary>
    AccionMovimiento currentAccionMovimiento;


    /// <summary>
    /// Determina si puede disparar cuando esté buscando
    /// </summary>
    public bool PuedeDispararBusqueda = false;

    /// <summary>
    /// determina si puede disparar cuando esté patrullando
    /// </summary>
    public bool PuedeDispararPatrullaje = false;

    /// <summary>
    /// determina si puede disparar cuando se queda en idle
    /// </summary>
    public bool PuedeDispararIdle = false;

    /// <summary>
    /// Fetched with GetComponent in OnEnable. Update checks it for null, and each place in
    /// FixedUpdate that first starts the shooting timer also requires it to be non-null.
    /// </summary>
    EnemigoMelee_Cannon MyGun;
    /// <summary>
    /// Seconds counted by timerToStartShooting, reset to 0 each time that coroutine starts and
    /// raised by fixedDeltaTime after every wait.
    /// </summary>
    float currentTimeToFire;
    /// <summary>
    /// Random index picked once in Start from the length of SecondsBetweenBurstList.
    /// </summary>
    int StartBurstList;
    public float[] SecondsBetweenBurstList;

    /// <summary>
    /// Determina cuando debe iniciar un fuego de artillería
    /// </summary>
    bool StartShootingGun = false;

    /// <summary>
    /// Tiempos máximos entre cada burst
    /// </summary>
    float SecondsBetweenBurst = 3.5f;

    /// <summary>
    /// En caso de que el disparo este forzado por la mente Maestra
    /// </summary>
    bool shootingGunUnderControl = false;

    /// <summary>
    /// segundos para esperar entre el cada burst de fuego
    /// </summary>
    public float SecondsIdleAfterBurst = 1f;

    /// <summary>
    /// Determinan la coroutina que se está ejecutando y la acción actual
    /// </summary>
    bool ProcesandoPerfil;
    /// <summary>
    /// The movement profile that rutinaProcesamientoPerfil plays. That routine reads it again for
    /// every step rather than once, so callers assign it immediately before starting the routine.
    /// </summary>
    PerfilAccionMovimiento currentActionProfile;
    /// <summary>
    /// Shared output of validaOrillasYPared, which writes it through a ref parameter; the search
    /// routine and both patrol routines all reuse this one field.
    /// </summary>
    bool OrillaDetectada = false;
    /// <summary>
    /// Wall counterpart of OrillaDetectada, written by validaOrillasYPared whenever the body
    /// touches a wall on the side of DireccionActualMovimiento.
    /// </summary>
    bool ParedDetectada = false;

    /// <summary>
    /// Bandera para saber si esta procesando un cambio de Direccion
    /// </summary>
    bool procesandoCambioDireccion;

    /// <summary>
    /// Buffer de ataque en caso de que se encuentre a randall y esté interrumpiendo una accion
    /// </summary>
    PerfilAccionAtaque bufferAccionesDeAtaque;
    /// <summary>
    /// Set by FixedUpdate when a sensor with a lower range index should replace the running attack
    /// profile. distribuyeAccionesAtaque checks it at its start, where it swaps in
    /// bufferAccionesDeAtaque, and inside its timed wait, where it ends the wait early.
    /// </summary>
    private bool InterrumpirAccion;

    /// <summary>
    /// En caso de que el enemigo este volteado despues de reaccionar cae una instancia
    /// </summary>
    public bool DistribuirVersionOriginal = true;

    /// <summary>
    /// Bandera para saber si se encuentra en el buffer de e
    /// </summary>
    bool ProcesandoPerfilEmergente = false;

    /// <summary>
    /// ESto permite que la distribución de ataques considere la posición de randall
    /// en el último ataque enviado
    /// </summary>
    private sensorTypeEnumeration sensorActivo = sensorTypeEnumeration.NoRange;

    /// <summary>
    /// Parametros del wall-run
    /// </summary>
    public float wallScannerRayLenght;
    /// <summary>
    /// Compared with a roll from Random.Range(0, 100), which gives 0 to 99, using
    /// less-than-or-equal. A value of 0 still passes on a roll of 0, one chance in 100, and a value
    /// of 99 or more always passes.
    /// </summary>
    public int percentageToGoOnWall;
    /// <summary>
    /// Seconds between wall-climb rolls. The counter only advances on steps where FixedUpdate gets
    /// past the attack checks, so time spent attacking or in any early return does not count.
    /// </summary>
    public float cooldownSeconds;
    private float _cooldownSecondsContador;
    private int _tmpPercentage;
    /// <summary>
    /// How long wallClimb holds VerticalAxisUp after the body reports canParkour.
    /// </summary>
    public float secondsToWalkOnWall;
    /// <summary>
    /// True from processWallClimb until wallClimb finishes, or until StopCurrentCoroutines or
    /// OnDisable clears it. While it is set, FixedUpdate returns before any other mode logic runs.
    /// </summary>
    private bool _procesandoWallClimb;
    /// <summary>
    /// Filled by the raycasts in lookForWall and read later by wallClimb to measure the distance to
    /// hit.transform. wallClimb is only started after lookForWall returned true, which needs both
    /// rays to hit, so it holds the upper ray's hit.
    /// </summary>
    private RaycastHit hit;

    /// <summary>
    /// Accion que se envía para disparar el arma
    /// </summary>
    public InputAction accionParaDisparar;

    /// <summary>
    /// Control de los sensores de rango y de los ataques
    /// </summary>
    private List<PerfilAccionAtaque> listaPerfiles;
    /// <summary>
    /// One flag per RangeTriggered value, indexed by range number and written by SetSensor.
    /// FixedUpdate ORs all of them into _isInRange.
    /// </summary>
    public List<bool> _activeProximity;
    /// <summary>
    /// Number of RangeTriggered values, used to size _activeProximity and listaPerfiles. SetSensor
    /// writes indices 0 to 5, so it relies on this count being at least six.
    /// </summary>
    private int totalRanges;
    private bool HaciendoAtaque;
    /// <summary>
    /// Recomputed on every FixedUpdate that gets past the early returns, as true when any
    /// _activeProximity entry is true.
    /// </summary>
    public bool _isInRange;
    /// <summary>
    /// Seconds that startAttack has held. The attack begins once it reaches the profile's
    /// SegundosParaComenzar, and it drops back to 0 on any step where startAttack is false.
    /// </summary>
    public float secondsToStartAttack;
    public bool _iniciadoConteoParaAtaque;
    /// <summary>
    /// The attack profile chosen in FixedUpdate and played by distribuyeAccionesAtaque. Null means
    /// no attack is chosen; it is cleared when the attack ends, and also when no sensor is active
    /// while _isAttacking is false.
    /// </summary>
    private PerfilAccionAtaque accionesDeAtaque;
    /// <summary>
    /// Current step of the running attack profile. FixedUpdate reads it to decide whether a closer
    /// sensor may interrupt, and distribuyeAccionesAtaque sets it back to null when it finishes.
    /// </summary>
    private AccionMovimiento accion;
    private int currentRange = -1;
    /// <summary>
    /// Handshake with processAttack and processJumpAttack: distribuyeAccionesAtaque sets it false,
    /// starts the helper, and waits until the helper sets it true again.
    /// </summary>
    private bool distributorFree = true;

    public BehaviourSystemWallRunner() { }

    /// <summary>
    /// Unity calls Awake before OnEnable and Start, so botController is already available to both.
    /// </summary>
    void Awake()
    {
        botController = GetComponent<EnemyStateControllerBase>();
    }

    void Start()
    {
        // Cached here because OnEnable, Update and processAttack work through myBodyController and
        // myIObj.
        myBodyController = botController.bodyController;
        myIObj = myBodyController.IObj;
        StartBurstList = Random.Range(0, SecondsBetweenBurstList.Length - 1);
        // Passes both prefab profiles to the inherited UpdateProperties before the sensor tables
        // are built.
        UpdateProperties(PerfilPrefabBusqueda, PerfilPrefabPatrullaje, true);

        // The tables are sized by the enum rather than by the number of sensors, so SetSensor and
        // distribuyeAccionesAtaque can index them directly by range or SensorID.
        totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
        _activeProximity = new List<bool>();
        listaPerfiles = new List<PerfilAccionAtaque>();

        // Pre-filling the lists with false and null lets SetSensor, OnDisable and
        // setEnemigoMareado assign by index without growing the lists.
        for (int i = 0; i < totalRanges; i++)
        {
            _activeProximity.Add(false);
            listaPerfiles.Add(null);
        }

        // An empty direction list would leave ProcedimientoIdle with nothing to cycle, so the bot
        // turns toward the target instead.
        if (PerfilDirecciones.Count == 0)
            SiempreViendoHaciaRandall = true;

        // Zeroing both areas makes DeterminarAreaValidaParaPatrullaje take the wide-platform
        // branch with miMitad 0, so both distances pass the >= 0 test and limiteIzquierda and
        // limiteDerecha both equal miPosX. Procesa_patrullajeFisico ignores those limits and turns
        // only at walls and edges.
        if (PatrullajeFisico)
        {
            AreaDePatrullaje = 0;
            AreaDePatrullajeMinimo = 0;
        }

        // Widens the corner margin by the distance the body needs to decelerate, so patrol windows
        // computed later leave room to stop before the platform edge.
        AreaLibreEnEsquina += botController.DistanceForDeceleration(InputAction.AxisMovement);
        sensorActivo = sensorTypeEnumeration.NoRange;
    }

    /// <summary>
    /// Stops the gun, clears the per-range tables, stops every coroutine and resets the mode and
    /// attack flags. StopAllCoroutines skips any code after a coroutine's current yield, so flags
    /// such as _procesandoWallClimb and procesandoCambioDireccion must be cleared by hand here.
    /// </summary>
    void OnDisable()
    {
        if (MyGun != null)
            MyGun.StopShooting();

        StartShootingGun = false;
        ShootingGun = false;

        // The loop below indexes the lists built in Start.
        totalRanges = System.Enum.GetValues(typeof(RangeTriggered)).Length;
        for (int i = 0; i < totalRanges; i++)
        {
            _activeProximity[i] = false;
            listaPerfiles[i] = null;
        }

        // Stops every coroutine on this component, including the ones StopCurrentCoroutines does
        // not name, such as CambiarDireccion and procesaEscapePared.
        StopAllCoroutines();
        _procesandoWallClimb = false;
        procesandoCambioDireccion = false;
        ProcesandoPerfilEscapePared = false;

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

        // Turns off every proximity sensor; OnEnable decides which ones come back on.
        for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
        {
            BotSensorProximity s = botController.ProximitySensorCollection[i];
            s.gameObject.SetActive(false);
        }

    }

    void OnEnable()
    {
        // The gun is looked up on each enable, so the shooting paths follow whatever component is
        // present at that moment.
        MyGun = GetComponent<EnemigoMelee_Cannon>();

        if (ActivateInterruptor)
        {
            if (CanEscapeAfterReaction)
            {
                // Facing left with a wall on the right, or facing right with a wall on the left,
                // means the wall is behind the body. The roll gives 0 to 99 and passes below
                // PercentageToEscape: with 30, rolls 0 to 29 pass, which is 30 chances in 100; 0
                // never escapes and 100 always does.
                if ((myBodyController.direction == -1 && myBodyController.collisionWallRight) || (myBodyController.direction == 1 && myBodyController.collisionWallLeft))
                {
                    int r = Random.Range(0, 100);
                    if (r < PercentageToEscape)
                    {
                        // Setting ProcesandoPerfilEscapePared before the coroutine starts makes
                        // FixedUpdate return early right away. The return skips the sensor setup
                        // below, which procesaEscapePared performs itself once the escape profile
                        // ends.
                        ProcesandoPerfilEscapePared = true;
                        StartCoroutine("procesaEscapePared");
                        return;
                    }
                }
            }

            // First pass only checks whether any InterrumpirCombo sensor exists.
            bool dejaActivados = false;
            ///Si hay sensores de InterrumpirCombo, solo deja encendidos esos
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity s = botController.ProximitySensorCollection[i];
                if (s.InterrumpirCombo)
                {
                    dejaActivados = true;
                    break;
                }
            }

            // When such sensors exist they are the only ones switched on. Otherwise
            // InterrumpirCombo sensors are switched off and ActivarAlFinalizarComportamiento
            // sensors switched on, while the rest keep the inactive state OnDisable left them in.
            if (dejaActivados)
            {
                for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
                {
                    BotSensorProximity s = botController.ProximitySensorCollection[i];
                    if (s.InterrumpirCombo)
                        s.gameObject.SetActive(true);
                    else
                        s.gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
                {
                    BotSensorProximity s = botController.ProximitySensorCollection[i];
                    if (s.InterrumpirCombo)
                        s.gameObject.SetActive(false);
                    else if (s.ActivarAlFinalizarComportamiento)
                        s.gameObject.SetActive(true);
                }
            }

        }
        else
        {
            // Without an active interruptor the default set is restored:
            // ActivarAlFinalizarComportamiento sensors on, InterrumpirCombo sensors off.
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity s = botController.ProximitySensorCollection[i];
                if (s.InterrumpirCombo)
                    s.gameObject.SetActive(false);
                else if (s.ActivarAlFinalizarComportamiento)
                    s.gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Mira si detecta paredes
    /// </summary>
    /// <param name="rayHeading"></param>
    /// <returns></returns>
    public bool lookForWall(Vector3 rayHeading)
    {
        // Casts two horizontal rays from a point 2 units ahead along rayHeading.x and returns true
        // only when both hit an object named "Pared" within wallScannerRayLenght. The y offset is
        // added before each cast and adds up, so with the body at (10, 0) heading right the rays
        // start at (12, 6) and (12, 12). A miss on either ray, or a hit on any other object, gives
        // false.
        bool encuentraPared = true;
        Ray ray;
        var enemyPos = botController.body.transform.position;
        enemyPos.x = enemyPos.x + 2.0f * rayHeading.x;

        for (int i = 0; i < 2; i++)
        {
            // The offset accumulates, so the second ray is 12 units above the body origin rather
            // than 6.
            enemyPos.y = enemyPos.y + 6.0f;
            ray = new Ray(enemyPos, rayHeading);
            if (Physics.Raycast(ray, out hit, wallScannerRayLenght))
            {
                // Compares the object name with an exact string, so a wall object with any other
                // name counts as no wall.
                if (hit.transform.name != "Pared")
                    encuentraPared = false;

            }
            else
                encuentraPared = false;
        }
        return encuentraPared;
    }

    /// <summary>
    /// Stops horizontal input before the climb begins. Starting the coroutine by its name is what
    /// allows StopCoroutine("wallClimb") in StopCurrentCoroutines to stop it.
    /// </summary>
    void processWallClimb(HeadingState h)
    {
        botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);
        _procesandoWallClimb = true;
        StartCoroutine("wallClimb", h);
    }

    /// <summary>
    /// Corre hasta la pared y salta hasta la cornisa
    /// </summary>
    /// <returns></returns>
    IEnumerator wallClimb(HeadingState h)
    {
        // Runs in four phases, each waiting one fixed step per pass: walk toward the wall until
        // within 8 units of hit.transform's x; keep pressing direction and jump while more than 2
        // units away until the body reports canParkour; hold up for secondsToWalkOnWall; then,
        // until grounded, jump during the first 0.3 seconds and jab once at 0.73 seconds. The
        // distances use the wall object's position, not the ray's hit point.
        float seconds = 0;
        float distance = 0;
        bool ataqueEnviado = false;


        while (true)
        {
            if (Mathf.Abs(botController.body.transform.position.x - hit.transform.position.x) <= 8f)
                break;

            if (h == HeadingState.HeadingLeft)
                botController.sendToInput(InputAction.AxisMovementLeft, 0, false, ActionHeading.HaciaRandall);
            else
                botController.sendToInput(InputAction.AxisMovementRight, 0, false, ActionHeading.HaciaRandall);

            yield return new WaitForFixedUpdate();
        }

        while (true)
        {
            // When the body is within 2 units of the wall x but canParkour is still false, this
            // loop sends no input and only waits.
            if (botController.bodyController.canParkour)
            {
                botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);
                break;
            }

            if (Mathf.Abs(botController.body.transform.position.x - hit.transform.position.x) > 2.0f)
            {
                if (h == HeadingState.HeadingLeft)
                {
                    botController.sendToInput(InputAction.AxisMovementLeft, 0, false, ActionHeading.HaciaRandall);
                    botController.sendToInput(InputAction.JumpButton, 0, false, ActionHeading.HaciaRandall);
                }
                else
                {
                    botController.sendToInput(InputAction.AxisMovementRight, 0, false, ActionHeading.HaciaRandall);
                    botController.sendToInput(InputAction.JumpButton, 0, false, ActionHeading.HaciaRandall);
                }
            }
            yield return new WaitForFixedUpdate();
        }

        // seconds adds fixedDeltaTime once per pass; with secondsToWalkOnWall 1 and a step of 0.02
        // the up axis is held for about 50 steps. It is reset to 0 so the final phase times from
        // the end of the wall walk.
        while (true)
        {
            if (seconds >= secondsToWalkOnWall)
            {
                botController.sendToInput(InputAction.VerticalAxisStop, 0, false, ActionHeading.HaciaRandall);
                seconds = 0;
                break;
            }

            botController.sendToInput(InputAction.VerticalAxisUp, 0, false, ActionHeading.HaciaRandall);
            seconds += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();

        }

        // With a 0.02 step, jump is resent on roughly the first 16 passes, while seconds is at
        // most 0.3, and the single jab goes out around the 37th pass, once seconds reaches 0.73.
        // Landing ends the phase whatever the timer shows.
        while (true)
        {
            if (botController.bodyController.isGrounded)
                break;

            if (seconds <= 0.3f)
                botController.sendToInput(InputAction.JumpButton, 0, false, ActionHeading.HaciaRandall);

            if (seconds >= 0.73F && !ataqueEnviado)
            {
                ataqueEnviado = true;
                botController.sendToInput(InputAction.JabButton, 0, false, ActionHeading.HaciaRandall);
            }

            seconds += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        // Releases both axes and clears the flag so FixedUpdate resumes on its next step.
        botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall);
        _procesandoWallClimb = false;
    }

    /// <summary>
    /// Aim angle computed in Update when a player triggers a shot and applied in ShootUnderControl.
    /// </summary>
    float _angulo;
    /// <summary>
    /// True from the moment a player shot is triggered until ShootUnderControl fires it.
    /// </summary>
    bool _startShottingUnderControl = false;
    /// <summary>
    /// Handles firing only while a player controls the body and a gun exists.
    /// shootingGunUnderControl latches on the first step jab is held and is cleared once it is
    /// released, so holding the button starts at most one shot per press.
    /// </summary>
    void Update()
    {
        if (myBodyController.PLAYERCONTROLLED && MyGun != null)
        {
            if (myIObj.ButtonValueDown_jab)
            {
                if (!MyGun.GunActive || !_startShottingUnderControl)
                {
                    if (!shootingGunUnderControl)
                    {

                        shootingGunUnderControl = true;
                        _startShottingUnderControl = true;
                        // Atan2 receives the horizontal value first, so 0 degrees points up and
                        // angles grow clockwise: full right (1, 0) gives 90, full up (0, 1) gives
                        // 0, full left (-1, 0) gives -90. Either axis must pass 0.7 in magnitude
                        // for the stick to count as aimed.
                        if (Mathf.Abs(myIObj.HorizontalAxisValue) > 0.7f
                            || Mathf.Abs(myIObj.VerticalAxisValue) > 0.7f)
                        {
                            _angulo = Mathf.Atan2(myIObj.HorizontalAxisValue, myIObj.VerticalAxisValue) * Mathf.Rad2Deg;
                            MyGun.EsAnguloReal = true;
                        }
                        else
                        {
                            // Below the threshold the gun gets angle 0 with EsAnguloReal false.
                            _angulo = 0;
                            MyGun.EsAnguloReal = false;
                        }

                        StartCoroutine("ShootUnderControl");
                    }
                }
            }

            if (shootingGunUnderControl && !myIObj.ButtonValueDown_jab)
                shootingGunUnderControl = false;
        }


    }

    /// <summary>
    /// Waits until the body's FASE string becomes "active", then passes the angle to the gun and
    /// fires.
    /// </summary>
    IEnumerator ShootUnderControl()
    {
        bool salte = false;

        while (!salte)
        {
            if (myBodyController.FASE == "active")
                salte = true;
            yield return new WaitForFixedUpdate();
        }

        MyGun.AnguloBajoControl = _angulo;
        MyGun.Shoot();
        _startShottingUnderControl = false;
    }

    /// <summary>
    /// Procesa cuando se cae despues de una reaccion
    /// </summary>
    /// <returns></returns>
    IEnumerator procesaEscapePared()
    {
        // Plays EscapeAction in the current movement direction and polls ProcesandoPerfil, which
        // rutinaProcesamientoPerfil clears when done. The sensor restore and the clearing of
        // ProcesandoPerfilEscapePared wait for that, so FixedUpdate stays blocked for the whole
        // escape.
        currentActionProfile = EscapeAction;
        ProcesandoPerfil = true;
        StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);
        while (true)
        {
            if (!ProcesandoPerfil)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
        {
            BotSensorProximity s = botController.ProximitySensorCollection[i];
            if (s.InterrumpirCombo)
                s.gameObject.SetActive(false);
            else if (s.ActivarAlFinalizarComportamiento)
                s.gameObject.SetActive(true);
        }

        ProcesandoPerfilEscapePared = false;
    }

    public override void DirectControl()
    {
        // FixedUpdate also returns early while PLAYERCONTROLLED, so nothing restarts the cleared
        // modes until control ends. At that point all mode flags are false and FixedUpdate picks a
        // mode again.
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
        // Entering the dizzy state runs the same reset as OnDisable, but with
        // StopCurrentCoroutines so the component stays enabled. Leaving it only restores the
        // default sensor set. FixedUpdate returns early while EnemigoMareado is true.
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
            _isAttacking = false;
            _iniciadoConteoParaAtaque = false;
            accionesDeAtaque = null;
            sensorActivo = sensorTypeEnumeration.NoRange;
            ProcesandoPerfilEmergente = false;
            currentRange = -1;
        }
        else
        {
            for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
            {
                BotSensorProximity s = botController.ProximitySensorCollection[i];
                if (s.InterrumpirCombo)
                    s.gameObject.SetActive(false);
                else if (s.ActivarAlFinalizarComportamiento)
                    s.gameObject.SetActive(true);
            }
        }
        EnemigoMareado = state;
    }

    /// <summary>
    /// Apaga los sistemas de Movimiento y Ataque
    /// </summary>
    public override void ShutDownSystems()
    {
        // Stops every coroutine on this component; no flags are reset here.
        StopAllCoroutines();
    }

    /// <summary>
    /// The order of the early returns matters: each later block runs only when none of the earlier
    /// conditions returned on this step.
    /// </summary>
    void FixedUpdate()
    {
        if (!botController.EnemigoInicializado)
            return;

        // Disabling the component here triggers OnDisable, which performs the full reset.
        if (botController.generalState != AwarenessLevel.EnemyActive)
        {
            enabled = false;
            return;
        }

        // During a wall climb that coroutine owns all inputs.
        if (_procesandoWallClimb)
            return;

        if (botController.MovingFromIdleToControlled)
            return;

        if (EnemigoMareado)
            return;

        /// Si el personaje esta bajo control de algun player no hace la rutina
        if (myBodyController.PLAYERCONTROLLED)
            return;

        // Forgetting the platform while airborne makes the patrol block recompute its window after
        // landing.
        if (!myBodyController.isGrounded)
        {
            InstanciaPlataforma = null;
            return;
        }

        if (ProcesandoPerfilEscapePared)
            return;

        // Set while StopAndShootWeapon runs and cleared at its end.
        if (ShootingGun)
            return;

        DeterminarDistanciaYDireccion();
        _isInRange = false;
        // Any active range flag puts the target in range.
        for (int i = 0; i < totalRanges; i++)
        {
            if (_activeProximity[i])
                _isInRange = true;
        }

        /// Si randall esta en rango y no estoy atacando
        bool startAttack = false;
        if (_isInRange)
        {
            if (EncounterController.Instance.currentEncounterObject != null)
                EncounterController.Instance.currentEncounterObject.RandallAtacado = true;

            // Scans the ranges from index 0 upward. With no current profile, the first non-null
            // slot starts the attack. A slot with a lower index than the running profile's Rango
            // either becomes a buffered interruption or replaces it at once. A slot equal to the
            // running Rango keeps startAttack true. Slots are chosen by non-null profile, so
            // _activeProximity only decides whether this scan happens.
            for (int i = 0; i < listaPerfiles.Count; i++)
            {
                if (listaPerfiles[i] != null)
                {
                    /// Si aun no he procesado un perfil de ataque automaticamente distribuyo la coroutina
                    if (accionesDeAtaque == null)
                    {
                        StopCurrentCoroutines();
                        HaciendoBusqueda = false;
                        HaciendoPatrullaje = false;
                        HaciendoIdle = false;
                        secondsToStartAttack = 0;
                        accionesDeAtaque = listaPerfiles[i];
                        startAttack = true;
                        break; ;
                    }

                    /// Si el sensor es menor al rango que estoy procesando, efectuo el cambio de perfil
                    if (i < accionesDeAtaque.Rango)
                    {
                        if (listaPerfiles[i] != null && accion != null)
                        {
                            // Passes when the current step is not a jump, back dash or dash, or
                            // when the action's enum value is below 100.
                            if ((accion.ActionType != InputAction.JumpButton && accion.ActionType != InputAction.BackDash && accion.ActionType != InputAction.DashButton) || (int)accion.ActionType < 100)
                            {
                                // The closer profile is buffered rather than started, and
                                // InterrumpirAccion tells distribuyeAccionesAtaque to cut its
                                // timed wait and use the buffer when it next starts.
                                bufferAccionesDeAtaque = listaPerfiles[i];
                                InterrumpirAccion = true;
                                startAttack = false;

                                /// Desactiva los sensores de rango que no son validos
                                for (int j = 0; j < botController.ProximitySensorCollection.Count; j++)
                                {
                                    BotSensorProximity s = botController.ProximitySensorCollection[j];
                                    // Sensors are matched to the range by SensorID. Switching the
                                    // sensor off and clearing its slot keeps the same range from
                                    // being picked again on the next scan.
                                    if (s.SensorID == i)
                                    {
                                        s.gameObject.SetActive(false);
                                        _activeProximity[i] = false;
                                        listaPerfiles[i] = null;
                                    }
                                }
                                // Leaves the scan with startAttack false, so the timer resets this
                                // step.
                                break;
                            }
                        }

                        // Reached when there is no current attack step or when that step fails the
                        // test above. The running attack is dropped, any pending buffer is
                        // discarded, and this range takes over. With no break, the loop continues
                        // and the Rango check below stops it on the same index.
                        StopCurrentCoroutines();
                        distributorFree = true;
                        InterrumpirAccion = false;
                        bufferAccionesDeAtaque = null;
                        accionesDeAtaque = listaPerfiles[i];
                        startAttack = true;
                    }

                    /// en caso de un Perfil que no tenga en cuenta a los mas phissicos.
                    if (accionesDeAtaque.Rango == i)
                    {
                        startAttack = true;
                        break;
                    }
                }
            }
        }
        else
        {
            /// Sale del rango, hay que zerificar si randall esta detras de mi, en caso de ser asi debo elegir
            /// si sigo patrullando o me doy la vuelta
            if (!_isAttacking)
            {
                // Clearing the profile only when not attacking lets an attack that has started
                // finish after the target leaves every range.
                sensorActivo = sensorTypeEnumeration.NoRange;
                accionesDeAtaque = null;
                secondsToStartAttack = 0;
            }
        }

        if (startAttack)
        {
            // The counter is tested before it grows: with SegundosParaComenzar 0.5 and a 0.02 step
            // it reads 0, 0.02 and so on, reaching 0.5 on about the 26th step.
            // distribuyeAccionesAtaque then switches off the sensor that triggered it, which
            // normally clears startAttack on the next step.
            if (secondsToStartAttack >= accionesDeAtaque.SegundosParaComenzar)
            {
                StopCurrentCoroutines();

                HaciendoBusqueda = false;
                HaciendoPatrullaje = false;
                HaciendoIdle = false;
                _isAttacking = true;
                StartCoroutine("distribuyeAccionesAtaque");
            }

            secondsToStartAttack += Time.fixedDeltaTime;

        }
        else
            secondsToStartAttack = 0f;


        // While attacking or waiting to attack, only the ledge-limit setting is applied and every
        // later mode is skipped.
        if (_isAttacking || startAttack)
        {
            if (DetectarOrillaAtaque)
                myBodyController.useLimitFloor = true;
            else
                myBodyController.useLimitFloor = false;

            return;
        }


        /// Avance a paredes, saltos dentro de los tiempos de balanceo

        if (_cooldownSecondsContador >= cooldownSeconds)
        {
            // Rolled once per cooldown interval. Example: percentageToGoOnWall 40 passes on rolls
            // 0 to 40, which is 41 of the 100 possible values.
            _tmpPercentage = Random.Range(0, 100);
            _cooldownSecondsContador = 0f;

            // Direction -1 faces left, so the check looks right, toward the wall behind the body,
            // and the climb heads that way.
            if (botController.bodyController.direction == -1)
            {
                if (_tmpPercentage <= percentageToGoOnWall && lookForWall(Vector3.right))
                    processWallClimb(HeadingState.HeadingRight);
            }
            else
            {
                if (_tmpPercentage <= percentageToGoOnWall && lookForWall(Vector3.left))
                    processWallClimb(HeadingState.HeadingLeft);
            }
        }

        // Counts every step that reaches here, whether or not a roll happened.
        _cooldownSecondsContador += Time.fixedDeltaTime;

        /// Determina si puede disparar
        if (StartShootingGun)
        {
            // Each mode has its own permission flag; idle permission also covers being in the
            // inner search limit.
            if ((PuedeDispararBusqueda && HaciendoBusqueda) ||
                (PuedeDispararPatrullaje && HaciendoPatrullaje) ||
                (PuedeDispararIdle && (EnLimiteInternoBusqueda() || HaciendoIdle)))
            {
                StopCurrentCoroutines();

                HaciendoBusqueda = false;
                HaciendoPatrullaje = false;
                HaciendoIdle = false;
                // ShootingGun makes FixedUpdate return near the top until StopAndShootWeapon
                // clears it, and the return below skips hostile, search and patrol handling on
                // this step.
                ShootingGun = true;
                StartShootingGun = false;
                StartCoroutine("StopAndShootWeapon");
                return;
            }
        }

        /// Si randall esta en rango de hostilidad la cohercion emergente, luego de terminado desactiva y sigue con los otros controles
        if (HostileInRange)
        {
            // The emergent profile starts only on the first step of hostility; later steps leave
            // the running coroutine alone.
            if (!ProcesandoPerfilEmergente)
            {
                HaciendoBusqueda = false;
                HaciendoPatrullaje = false;
                HaciendoIdle = false;
                ProcesandoPerfil = false;
                ProcesandoPerfilEmergente = true;
                StopCurrentCoroutines();
                // Both axes are stopped so the emergent profile starts from rest.
                botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall);
                StartCoroutine("ProcesaPerfilEmergente");
            }
        }
        else
        {
            // Leaving hostility stops everything so the search, patrol and idle checks below start
            // their coroutines fresh.
            if (ProcesandoPerfilEmergente)
            {
                ProcesandoPerfil = false;
                ProcesandoPerfilEmergente = false;
                StopCurrentCoroutines();
            }
        }

        if (ProcesandoPerfilEmergente)
            return;

        /// SISTEMA DE BÚSQUEDA
        /// Una vez el pibe vio a randall seguira asi aun que lo pierda de vista debido a su velocidad
        /// RandallDetected es una boleana que lo dato
        ///
        if (UsarSistemaDeBusqueda)
        {
            // With search enabled, the reaction flag is consumed here; otherwise the patrol block
            // or the idle fallback consumes it.
            if (ReturningFromReaction)
                ReturningFromReaction = false;

            bool detectado = false;
            // The target counts as seen when its y lies strictly between the lower and upper
            // limits and its x lies between the external and rear limits. Which limit is the lower
            // x bound depends on facing: for direction -1, posXLimiteExterno is the lower bound.
            if (myBodyController.direction == -1)
            {
                if (posYRandall < posYLimiteSuperior && posYRandall > posYLimiteInferior &&
                    posXRandall >= posXLimiteExterno && posXRandall <= posXLimiteTrasero)
                {
                    detectado = true;
                }
            }
            else if (posYRandall < posYLimiteSuperior && posYRandall > posYLimiteInferior &&
                    posXRandall >= posXLimiteTrasero && posXRandall <= posXLimiteExterno)
            {
                detectado = true;
            }

            if (detectado)
            {
                /// Cambia el perfil e inicia la persecución
                if (!RandallDetected)
                {
                    // The profile switch happens only on first contact; RandallDetected is not
                    // cleared anywhere in this class, so later sightings keep the switched
                    // profile.
                    RandallDetected = true;
                    UpdateProperties(SearchProfileAfterFirstContact);
                    if (SearchProfileAfterFirstContact != null)
                        PerfilPrefabBusqueda = SearchProfileAfterFirstContact;
                }

                /// En caso de que este situado detras de randall da la vuelta
                if ((myBodyController.direction == -1 && posXRandall > miPosX)
                    || (myBodyController.direction == 1 && posXRandall < miPosX))
                {
                    // Flips facing when the target is behind and keeps DireccionActualMovimiento
                    // in step with the new direction.
                    myBodyController.direction = -myBodyController.direction;

                    if (myBodyController.direction == -1)
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                    else
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                }

                if (DetectarOrillaBusqueda)
                    myBodyController.useLimitFloor = true;
                else
                    myBodyController.useLimitFloor = false;

                // Coroutines start only on the transition into search, so they are not restarted
                // on every step.
                if (!HaciendoBusqueda)
                {
                    StopCurrentCoroutines();
                    HaciendoBusqueda = true;
                    HaciendoPatrullaje = false;
                    HaciendoIdle = false;

                    if (EncounterController.Instance.currentEncounterObject != null)
                        EncounterController.Instance.currentEncounterObject.RandallVisto = true;

                    if (MyGun != null && PuedeDispararBusqueda)
                        StartCoroutine("timerToStartShooting");

                    StartCoroutine("ProcesaAcercamientoBusqueda");
                }
                // Returning keeps patrol and idle from overriding an active search.
                return;
            }

            // Clearing the flag makes ProcesaAcercamientoBusqueda exit on its next pass and lets
            // patrol or idle take over.
            HaciendoBusqueda = false;
        }
        else
            HaciendoBusqueda = false;


        /// Sistema de patrullaje Jump:
        /// Se desplaza hacia la direccion indicada en la primera iteración en G_RAND física.
        /// En caso de chocarse con un muro o llegar al limite en orilla realiza la acción correspondiente.
        /// G_RAND puede realizar acciones en cada llegada a orilla.
        if (UsarSistemaDePatrullaje)
        {
            // Patrol runs when search is off, or when the target's x lies outside the window for
            // the current facing; y is not checked here.
            if (!UsarSistemaDeBusqueda ||
                (myBodyController.direction == 1 && (posXRandall > posXLimiteTrasero || posXRandall < posXLimiteExterno)) ||
                (myBodyController.direction == -1 && (posXRandall < posXLimiteTrasero || posXRandall > posXLimiteExterno)))
            {
                if (ReturningFromReaction)
                {
                    // Turns toward the target after a reaction, using LookTowardsRandall's heading
                    // cast to int as the direction.
                    myBodyController.direction = (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform);

                    InstanciaPlataforma = null;
                }

                // On entering patrol the platform is forgotten, so the window is recomputed for
                // the current platform.
                if (!HaciendoPatrullaje)
                {
                    StopCurrentCoroutines();

                    HaciendoBusqueda = false;
                    HaciendoPatrullaje = true;
                    HaciendoIdle = false;
                    InstanciaPlataforma = null;
                    if (MyGun != null && PuedeDispararPatrullaje)
                        StartCoroutine("timerToStartShooting");
                }

                if (DetectarOrillaPatrullaje)
                    myBodyController.useLimitFloor = true;
                else
                    myBodyController.useLimitFloor = false;

                /// Se valida que la instancia de manera que solo entre una vez para esa plataforma.
                if (InstanciaPlataforma != myBodyController.PlatformTransform)
                {
                    // A platform change triggers recomputation only when no platform was recorded.
                    // Otherwise the new platform is merely recorded, so walking onto an adjacent
                    // platform keeps the old window until the body lands again.
                    if (InstanciaPlataforma == null)
                    {
                        InstanciaPlataforma = myBodyController.PlatformTransform;
                        // Stops any previous patrol coroutine first so two patrol loops never run
                        // at once.
                        StopCoroutine("ProcesaPatrullajeArea");
                        StopCoroutine("Procesa_patrullajeFisico");
                        areaDeterminada = false;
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
                            HaciendoPatrullaje = true;
                    }
                    else
                    {
                        InstanciaPlataforma = myBodyController.PlatformTransform;
                    }
                }
            }
            else
                HaciendoPatrullaje = false;
        }
        else
            HaciendoPatrullaje = false;

        // Idle is the fallback when no other mode claimed the step, and it restarts only on the
        // transition into idle.
        if (!HaciendoBusqueda && !HaciendoPatrullaje && !HaciendoIdle)
        {
            StopCurrentCoroutines();
            HaciendoIdle = true;
            ReturningFromReaction = false;
            if (MyGun != null && PuedeDispararIdle)
                StartCoroutine("timerToStartShooting");
            StartCoroutine("ProcedimientoIdle");
        }
    }

    /// <summary>
    /// Plays weighted profiles from AccionesPerfilEmergenteHostil back to back, starting a new one
    /// whenever ProcesandoPerfil drops, until FixedUpdate clears ProcesandoPerfilEmergente.
    /// </summary>
    IEnumerator ProcesaPerfilEmergente()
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
    /// Calcula el area de patrullaje a escoger y determina el limite izquierdo y derecho
    /// </summary>
    void DeterminarAreaValidaParaPatrullaje()
    {
        // Treats the platform's localScale.x as its width and position.x as its centre. Example:
        // platform at x 0 with scale 20 has edges -10 and 10; with miPosX 3 and AreaDePatrullaje
        // 8, miMitad is 4, the distances are 13 and 7, and the window becomes -1 to 7.
        float miMitad = AreaDePatrullaje / 2;
        if (InstanciaPlataforma != null)
        {
            float anchoPlataforma = InstanciaPlataforma.localScale.x;
            float limiteXIzquierdo = InstanciaPlataforma.position.x - (InstanciaPlataforma.localScale.x / 2);
            float limiteXDerecho = limiteXIzquierdo + InstanciaPlataforma.localScale.x;
            float distanciaHaciaIzquierda = Mathf.Abs(miPosX - limiteXIzquierdo);
            float distanciaHaciaDerecha = Mathf.Abs(miPosX - limiteXDerecho);

            // Picks the starting heading from the configured option; MantenerDireccionActual
            // leaves it unchanged.
            switch (ComoCalculaDireccionEnPatrullaje)
            {
                case OpcionDireccionPatrullaje.LadoMasCorto:
                    if (distanciaHaciaIzquierda < distanciaHaciaDerecha)
                        DireccionActualMovimiento = HeadingState.HeadingLeft;
                    else
                        DireccionActualMovimiento = HeadingState.HeadingRight;
                    break;
                case OpcionDireccionPatrullaje.LadoMasLargo:
                    if (distanciaHaciaIzquierda > distanciaHaciaDerecha)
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

            // A pending reaction overrides the option and faces the target, then consumes the
            // flag.
            if (ReturningFromReaction)
            {
                DireccionActualMovimiento = EncounterController.Instance.LookTowardsRandall(botController.body.transform);
                ReturningFromReaction = false;
            }

            /// Si el area de la plataforma es menor al mínimo permitido no procesa el area de patrullaje.
            if (anchoPlataforma < AreaDePatrullajeMinimo)
            {
                // A window of 0 to 0 with areaDeterminada false makes FixedUpdate start no patrol
                // coroutine, so idle takes over.
                limiteIzquierda = 0;
                limiteDerecha = 0;
                areaDeterminada = false;
            }

            /// Si el area de la plataforma es mayor o igual al area que tengo en movimiento determino si busco un area general
            else if (anchoPlataforma >= AreaDePatrullaje)
            {
                /// Si la plataforma es exageradamente grande para mi area de patrullaje hago que el limite vaya desde mi mitad
                if (distanciaHaciaIzquierda >= miMitad && distanciaHaciaDerecha >= miMitad)
                {
                    // Far from both edges, the window is centred on the body.
                    limiteIzquierda = miPosX - miMitad;
                    limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                    areaDeterminada = true;
                }
                else if (distanciaHaciaIzquierda < miMitad)
                {
                    /// En caso de que este cercano a la orilla izquierda direcciono hacia la orilla derecha
                    limiteIzquierda = limiteXIzquierdo + AreaLibreEnEsquina;
                    // Near the left edge, the window starts AreaLibreEnEsquina in from that edge
                    // and is clipped at the same margin from the right edge. Example with the
                    // 20-wide platform, margin 1 and miPosX -8: limits -9 and -1.
                    limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                    if (limiteDerecha > limiteXDerecho - AreaLibreEnEsquina)
                        limiteDerecha = limiteXDerecho - AreaLibreEnEsquina;

                    areaDeterminada = true;
                }
                else
                {
                    /// En caso de que este cercano a la orilla derecha direcciono hacia la izquierda
                    limiteDerecha = limiteXDerecho - AreaLibreEnEsquina;
                    // Near the right edge, mirrored: with miPosX 8 and margin 1, limiteDerecha is
                    // 9 and limiteIzquierda is 1, raised to -9 if it would pass the left margin.
                    limiteIzquierda = limiteDerecha - AreaDePatrullaje;
                    if (limiteIzquierda < limiteXIzquierdo + AreaLibreEnEsquina)
                        limiteIzquierda = limiteXIzquierdo + AreaLibreEnEsquina;
                    areaDeterminada = true;
                }
            }

            /// En caso de que el area de la plataforma sea mucho menor determinara como limites los lados de la plataforma
            else
            {
                // On a platform narrower than the area but not below the minimum, the window is
                // centred on the body and can extend past the platform edges, except when
                // DistribuirVersionOriginal is off and edge detection is on, where it uses the
                // platform edges.
                if (DistribuirVersionOriginal)
                {
                    limiteIzquierda = miPosX - miMitad;
                    limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                }
                else if (DetectarOrillaPatrullaje)
                {
                    limiteIzquierda = limiteXIzquierdo;
                    limiteDerecha = limiteXDerecho;
                }
                else
                {
                    limiteIzquierda = miPosX - miMitad;
                    limiteDerecha = limiteIzquierda + AreaDePatrullaje;
                }
                areaDeterminada = true;
            }
        }
    }

    /// <summary>
    /// Waits a random 3 to 5 seconds and then raises StartShootingGun for FixedUpdate to act on. It
    /// quits without raising the flag when the bot can be controlled and is not under mind control.
    /// The counter grows after each wait, so the delay is measured in whole fixed steps.
    /// </summary>
    IEnumerator timerToStartShooting()
    {
        currentTimeToFire = 0;
        SecondsBetweenBurst = Random.Range(3f, 5f);
        while (true)
        {
            if (botController.CanBeControlled && !botController.EnemyUnderMindControl)
                yield break;

            if (currentTimeToFire >= SecondsBetweenBurst)
                break;

            yield return new WaitForFixedUpdate();
            currentTimeToFire += Time.fixedDeltaTime;
        }

        StartShootingGun = true;
    }

    IEnumerator StopAndShootWeapon()
    {

        // Two paths. Under mind control without a player, the gun picks an enemy, the body faces
        // it until FASE is "active", fires, and waits for the gun to go inactive. Otherwise the
        // body stops, waits for zero horizontal velocity, sends accionParaDisparar, faces the
        // target, fires with Shoot(-1), and nudges its facing until the gun goes inactive. Both
        // paths end with an idle pause, clear the flags and restart the timer.
        bool cambioDeDireccion = false;

        int ticks = 0;

        if (botController.EnemyUnderMindControl && !myBodyController.PLAYERCONTROLLED)
        {
            GameObject selectedEnemy = MyGun.GetEnemy();

            // With no enemy to aim at, the burst is abandoned and the timer restarts, so
            // FixedUpdate stops returning on ShootingGun.
            if (selectedEnemy == null)
            {
                StartShootingGun = false;
                ShootingGun = false;
                StartCoroutine("timerToStartShooting");
                yield break;
            }

            float dir = -1;
            if (botController.body.transform.position.x < selectedEnemy.transform.position.x)
                dir = 1;

            myBodyController.direction = dir;
            // Direction and the x scale of the _randall transform are set together, so the facing
            // shown matches the facing used.
            myBodyController._randall.transform.localScale = new Vector3(dir, 1, 1);

            botController.sendToInput(InputAction.JabButton, 0, false, ActionHeading.HaciaRandall);

            while (true)
            {
                if (myBodyController.FASE == "active")
                    break;

                dir = -1;
                if (botController.body.transform.position.x < selectedEnemy.transform.position.x)
                    dir = 1;

                myBodyController.direction = dir;
                myBodyController._randall.transform.localScale = new Vector3(dir, 1, 1);
                yield return new WaitForFixedUpdate();
            }
            MyGun.Shoot();
            while (true)
            {
                if (botController.CanBeControlled && !botController.EnemyUnderMindControl)
                    yield break;

                if (!MyGun.GunActive)
                    break;

                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall);

            //Hasta que el body este parado, no envio el ataque
            while (true)
            {
                // Compares horizontal velocity with exactly 0, so the wait lasts until the body
                // has fully stopped.
                if (myBodyController.velocity.x == 0)
                    break;
                yield return new WaitForFixedUpdate();
            }

            //Ahora si dispara la pistolita
            botController.sendToInput(accionParaDisparar, 0, false, ActionHeading.HaciaRandall);


            while (true)
            {
                if (myBodyController.FASE == "active")
                    break;

                float dir = (int)EncounterController.Instance.LookTowardsRandall(botController.body.transform);
                myBodyController.direction = dir;
                myBodyController._randall.transform.localScale = new Vector3(dir, 1, 1);
                yield return new WaitForFixedUpdate();
            }

            MyGun.Shoot(-1);
            while (true)
            {
                botController.sendToInput(InputAction.VerticalAxisStop, 0, false, ActionHeading.HaciaRandall);

                // When the target is on the other side, a direction is tapped once: ticks grows
                // after each wait, so the axis is held for three steps before the stop is sent at
                // ticks 3.
                if (myBodyController.direction != DireccionRelativaDeRandall)
                {
                    if (!cambioDeDireccion)
                    {
                        cambioDeDireccion = true;
                        if (DireccionRelativaDeRandall == -1)
                            botController.sendToInput(InputAction.AxisMovementLeft, 0, false, ActionHeading.HaciaRandall);
                        else
                            botController.sendToInput(InputAction.AxisMovementRight, 0, false, ActionHeading.HaciaRandall);
                    }
                }

                if (cambioDeDireccion && ticks > 2)
                {
                    botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);
                    cambioDeDireccion = false;
                    ticks = 0;
                }


                // The burst ends when the gun reports inactive, and horizontal input is released
                // first.
                if (!MyGun.GunActive)
                {
                    botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);
                    break;
                }

                yield return new WaitForFixedUpdate();

                if (cambioDeDireccion)
                    ticks++;
            }

        }


        botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall);
        float sec = 0;
        // Keeps the body still for SecondsIdleAfterBurst, measured in fixed steps.
        while (true)
        {
            if (sec >= SecondsIdleAfterBurst)
                break;

            yield return new WaitForFixedUpdate();
            sec += Time.fixedDeltaTime;
        }
        StartShootingGun = false;
        ShootingGun = false;
        // Restarting the timer makes bursts repeat for as long as a mode that allows shooting
        // stays active.
        StartCoroutine("timerToStartShooting");
    }

    /// <summary>
    /// Detiene todas las coroutines sin desactivar el script
    /// </summary>
    void StopCurrentCoroutines()
    {
        // Stops the listed coroutines by name, which works only for coroutines that were started
        // by name. Coroutines not listed here, such as CambiarDireccion, processJumpAttack,
        // procesaEscapePared and ShootUnderControl, keep running. It also clears the wall-climb
        // flag and releases horizontal input.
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
        StopCoroutine("wallClimb");
        _procesandoWallClimb = false;
        botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);
    }

    /// <summary>
    /// True once the target's x has reached posXLimiteInterno on the side the body faces; both
    /// comparisons include the limit itself.
    /// </summary>
    bool EnLimiteInternoBusqueda()
    {
        //El enemigo está en el area limite interno para realizar una accion en la busqueda
        if ((myBodyController.direction == -1 && posXRandall >= posXLimiteInterno) || (myBodyController.direction == 1 && posXRandall <= posXLimiteInterno))
            return true;

        return false;
    }

    /// <summary>
    /// Detecta si hay un pared en la direccion indicada o si hay una orilla
    /// </summary>
    /// <param name="OrillaDetectada"></param>
    /// <param name="ParedDetectada"></param>
    void validaOrillasYPared(ref bool OrillaDetectada, ref bool ParedDetectada)
    {
        // Both outputs are reset first, so a false result always reflects the current step. Walls
        // are checked on the side of DireccionActualMovimiento, and edges only while useLimitFloor
        // is on.
        OrillaDetectada = false;
        ParedDetectada = false;

        /// detecta pared
        if (DireccionActualMovimiento == HeadingState.HeadingLeft && myBodyController.collisionWallLeft)
            ParedDetectada = true;
        else if (DireccionActualMovimiento == HeadingState.HeadingRight && myBodyController.collisionWallRight)
            ParedDetectada = true;

        if (myBodyController.useLimitFloor)
        {
            if (DireccionActualMovimiento == HeadingState.HeadingLeft && myBodyController.endLimitLeft)
                OrillaDetectada = true;
            else if (DireccionActualMovimiento == HeadingState.HeadingRight && myBodyController.endLimitRight)
                OrillaDetectada = true;
        }
    }

    IEnumerator ProcesaAcercamientoBusqueda()
    {
        // Each pass chooses one of three cases: inside the inner limit, it plays
        // AccionesLimiteBusquedaInterna in place until the target leaves the zone or the profile
        // ends; at an edge, it plays AccionesOrillaBusqueda and then reverses heading; otherwise,
        // it keeps AccionesParaBusqueda profiles running in place. Nothing moves while a shot is
        // pending or running.
        ProcesandoPerfil = false;
        bool procesandoAccionesLimite = false;
        bool EnAreaInterna = false;

        int myPlatformID = 0;
        int randallPlatformID = 0;

        while (true)
        {

            // On exit the profile routine is stopped unless the emergent profile owns it, and with
            // a gun the axes and the shooting timer are stopped too.
            if (!HaciendoBusqueda)
            {
                if (!ProcesandoPerfilEmergente)
                {
                    StopCoroutine("rutinaProcesamientoPerfil");
                    if (MyGun != null)
                    {
                        botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall);
                        StopCoroutine("timerToStartShooting");
                    }
                }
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
                    botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);
                    currentActionProfile = getPerfilAccionMovimiento(AccionesLimiteBusquedaInterna);


                    ProcesandoPerfil = true;
                    // When only idle shooting is allowed, the inner zone counts as idle: the timer
                    // runs there and is stopped on leaving.
                    if (MyGun != null && PuedeDispararIdle && !PuedeDispararBusqueda)
                    {
                        StartCoroutine("timerToStartShooting");
                    }
                    StartCoroutine("rutinaProcesamientoPerfil", HeadingState.HeadingZero);


                    while (true)
                    {
                        if (!EnLimiteInternoBusqueda())
                            break;

                        if (!ProcesandoPerfil)
                            break;

                        yield return new WaitForFixedUpdate();
                    }

                    if (MyGun != null && !PuedeDispararBusqueda)
                    {
                        StopCoroutine("timerToStartShooting");
                    }
                }
                else
                {
                    // Leaving the inner zone abandons the in-place profile so the normal search
                    // profile can start.
                    if (EnAreaInterna == true)
                    {
                        EnAreaInterna = false;
                        StopCoroutine("rutinaProcesamientoPerfil");
                        ProcesandoPerfil = false;
                    }


                    if (OrillaDetectada)
                    {
                        if (ProcesandoPerfil)
                        {
                            StopCoroutine("rutinaProcesamientoPerfil");
                            ProcesandoPerfil = false;
                        }

                        botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);
                        currentActionProfile = getPerfilAccionMovimiento(AccionesOrillaBusqueda);


                        ProcesandoPerfil = true;
                        StartCoroutine("rutinaProcesamientoPerfil", DireccionActualMovimiento);

                        while (true)
                        {
                            if (!ProcesandoPerfil)
                            {

                                // The heading flips only after the edge profile has finished
                                // playing.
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
    /// Procesa el perfil de G_RAND.
    /// </summary>
    IEnumerator Procesa_patrullajeFisico()
    {
        // Walks with patrol profiles until a wall or an edge appears, with no x limits. An edge
        // plays AccionesOrillaPatrullaje and then flips the stored heading without turning the
        // body; a wall turns the body through CambiarDireccion and waits for it.
        ProcesandoPerfil = false;
        bool procesandoAccionesOrilla = false;

        while (true)
        {

            if (!HaciendoPatrullaje)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }
            /// Valida si llega a alguna pared o a la orilla
            validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);


            /// En caso de encontrar una pared o Parar debe detenerse y cambiar de direccion
            /// Verifica constantemente si tiene que cambiar de direccion y pasar al siguiente perfil en caso de orilla
            if (OrillaDetectada || ParedDetectada)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                ProcesandoPerfil = false;
                botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);

                ///En caso de no ser pared es porque se acabo la orilla.
                if (!ParedDetectada )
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
                            break;

                        yield return new WaitForFixedUpdate();
                    }
                }
            }


            if (!ProcesandoPerfil)
            {
                // Flags are cleared before each new movement profile starts.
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
    /// Procesa el perfil de G_RAND en el patrullaje, que se mueve de un lado al otro dentro de una plataforma determinada.
    /// </summary>
    IEnumerator ProcesaPatrullajeArea()
    {
        // Like Procesa_patrullajeFisico but also turns at limiteIzquierda and limiteDerecha.
        // LimiteAlcanzado stays set until a new movement profile starts. An edge or limit plays
        // AccionesOrillaPatrullaje and then turns through CambiarDireccion; a wall turns at once.
        ProcesandoPerfil = false;
        bool procesandoAccionesOrilla = false;
        bool LimiteAlcanzado = false;

        while (true)
        {

            if (!HaciendoPatrullaje)
            {
                StopCoroutine("rutinaProcesamientoPerfil");
                break;
            }
            // miPosX is refreshed here because the limit check below depends on it.
            miPosX = botController.body.transform.position.x;
            /// Valida si llega a alguna pared o a la orilla
            validaOrillasYPared(ref OrillaDetectada, ref ParedDetectada);

            /// Valida los limites que se definen por la mitad de la plataforma.
            ///
            if ((DireccionActualMovimiento == HeadingState.HeadingLeft && miPosX <= limiteIzquierda) || (DireccionActualMovimiento == HeadingState.HeadingRight && miPosX >= limiteDerecha))
            {
                LimiteAlcanzado = true;
            }

            /// En caso de encontrar una pared o Parar debe detenerse y cambiar de direccion
            /// Verifica constantemente si tiene que cambiar de direccion y pasar al siguiente perfil en caso de orilla o limite alcanzado.
            if (LimiteAlcanzado || OrillaDetectada || ParedDetectada)
            {
                // A running dash finishes before the body stops. currentAccionMovimiento stays
                // unset until a profile has run.
                if (currentAccionMovimiento != null && currentAccionMovimiento.ActionType == InputAction.DashButton)
                    while (true)
                    {
                        // Waits for the dash state to end before stopping input, so a dash is not
                        // cut short.
                        if (myBodyController.stateRandall != randallCharacterController.State.Dash)
                            break;
                        yield return new WaitForFixedUpdate();
                    }

                StopCoroutine("rutinaProcesamientoPerfil");
                ProcesandoPerfil = false;
                botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);

                ///En caso de llegar a un limite o regresar desde una pared.
                ///// Valida si debe realizar acciones al final del area de patrullaje.
                ///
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
                                    break;

                                yield return new WaitForFixedUpdate();
                            }
                            break;
                        }
                        yield return new WaitForFixedUpdate();
                    }
                }
                else ///Cambio de direccion automático.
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
                            break;

                        yield return new WaitForFixedUpdate();
                    }
                }
            }

            
            if (!ProcesandoPerfil)
            {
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
    /// Procesa el cambio de direccion, dependiendo de la aceleracion del personaje es el tiempo que se toma en cambiar de direccion
    /// </summary>
    /// <param name="direccion"></param>
    IEnumerator CambiarDireccion(HeadingState direccion)
    {
        // Holds the new direction for AccelerationToFrames(AxisMovement) + 1 steps and then
        // releases it. The stop and the break fire on the same pass, because Mathf.Ceil of an int
        // is the int itself. Example: 4 acceleration frames gives totalCiclos 5, so five waits
        // pass before the stop. DireccionActualMovimiento changes only when the turn is done.
        procesandoCambioDireccion = true;
        if (direccion == HeadingState.HeadingLeft)
            botController.sendToInput(InputAction.AxisMovementLeft, 0, false, ActionHeading.HaciaRandall);
        else
            botController.sendToInput(InputAction.AxisMovementRight, 0, false, ActionHeading.HaciaRandall);

        int ciclos = 0;
        int totalCiclos = botController.AccelerationToFrames(InputAction.AxisMovement) + 1;
        while (true)
        {
            if (ciclos == Mathf.Ceil(totalCiclos))
                botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);

            if (ciclos == totalCiclos)
                break;

            ciclos++;
            yield return new WaitForFixedUpdate();
        }

        DireccionActualMovimiento = direccion;
        procesandoCambioDireccion = false;
    }

    IEnumerator ProcedimientoIdle()
    {
        // Either keeps facing the target or cycles PerfilDirecciones by time, while replaying
        // AccionesIdle profiles in place. Example: entries (Left, 2 s) and (Right, 1 s) turn left,
        // about 2 seconds later turn right, about 1 second after that wrap to the first entry.
        float tiempoParaCambiarDireccion = 0;
        int currentHeadingItem = -1;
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
                // A turn is not started while another is still in progress.
                if (myBodyController.direction != DireccionRelativaDeRandall)
                {
                    if (!procesandoCambioDireccion)
                    {
                        if (DireccionRelativaDeRandall == -1)
                            StartCoroutine("CambiarDireccion", HeadingState.HeadingLeft);
                        else
                            StartCoroutine("CambiarDireccion", HeadingState.HeadingRight);
                    }
                }
            }
            else
            {
                if (tiempoParaCambiarDireccion <= 0)
                {
                    currentHeadingItem++;
                    if (currentHeadingItem == PerfilDirecciones.Count)
                        currentHeadingItem = 0;

                    tiempoParaCambiarDireccion = PerfilDirecciones[currentHeadingItem].Segundos;
                    // Turns only when the entry's direction differs from the current facing; a
                    // skipped turn still uses that entry's time.
                    if (myBodyController.direction != (int)PerfilDirecciones[currentHeadingItem].Direccion)
                    {
                        if (!procesandoCambioDireccion)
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
    ///  Este metodo busca en el perfil de acciones que instruccion en el movimiento envía
    /// </summary>
    /// <returns></returns>
    IEnumerator rutinaProcesamientoPerfil(HeadingState DireccionObligada = HeadingState.HeadingZero)
    {
        // Plays each step of currentActionProfile in order and clears ProcesandoPerfil at the end,
        // which is the signal every caller polls. A null profile or a profile without steps clears
        // it at once.
        float secondsTotal = 0;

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



            // With a forced heading, generic movement becomes directional. Example: HeadingLeft
            // turns AxisMovement into AxisMovementLeft and Walk into WalkLeft, while BackWalk and
            // BackDash keep their action and take a left or right ActionHeading instead.
            if (DireccionObligada != HeadingState.HeadingZero)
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
                    default:
                        break;
                }
            }

            if (accion == InputAction.Wonkie)
            {
                int framesTotal = 0;
                // A Wonkie step first stops both axes and waits one step more than the
                // acceleration frames of the previous action.
                int framesToWait = botController.AccelerationToFrames(PreviousAction) + 1;
                botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall);

                while (true)
                {
                    if (framesTotal >= framesToWait)
                        break;

                    yield return new WaitForFixedUpdate();
                    framesTotal++;
                }
            }

            botController.sendToInput(accion, currentAccionMovimiento.SecondsForAction, false, direcc, _wonkieID);

            secondsTotal = 0;
            // The wait is checked before yielding, so a step with SecondsForAction 0 lets the next
            // step be sent on the same fixed step.
            while (true)
            {
                if (secondsTotal >= currentAccionMovimiento.SecondsForAction)
                    break;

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
            // Recorded so the next Wonkie step can size its wait from this action.
            PreviousAction = accion;
        }

        ProcesandoPerfil = false;
    }

    PerfilAccionMovimiento getPerfilAccionMovimiento(List<PerfilAccionMovimiento> lista)
    {
        // Weighted random pick. Weights are summed, r comes from Random.Range(0, total), giving 0
        // to total - 1, and the first entry whose running sum is at least r wins. Example: weights
        // 30 and 70 give r from 0 to 99; r 0 to 30 picks the first entry and 31 to 99 the second.
        // An empty list returns null; all-zero weights give r 0 and pick the first entry.
        PerfilAccionMovimiento resultado = null;

        int TotalPorcentajes = 0;
        for (int i = 0; i < lista.Count; i++)
        {
            TotalPorcentajes += lista[i].PorcentajeSeleccion;
        }

        int r = Random.Range(0, TotalPorcentajes);
        TotalPorcentajes = 0;

        for (int i = 0; i < lista.Count; i++)
        {
            TotalPorcentajes += lista[i].PorcentajeSeleccion;
            if (r <= TotalPorcentajes)
            {
                resultado = lista[i];
                break;
            }
        }

        return resultado;
    }

    IEnumerator distribuyeAccionesAtaque()
    {
        // First switches off every active sensor flagged DesactivarAlIniciarComportamiento or
        // matching the profile's SensorID and clears its slot. SensorID is used as an index into
        // both tables, so it must lie within the range count.
        int totalAcciones;

        /// Desactiva el sensor de ataque
        /// En caso de que venga de un buffer ahora se envía:
        /// Aun que se pisen los campos el anterior se pierde


        for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
        {
            BotSensorProximity s = botController.ProximitySensorCollection[i];
            if (s.gameObject.activeSelf)
            {
                if (s.DesactivarAlIniciarComportamiento || s.SensorID == accionesDeAtaque.SensorID)
                {
                    s.gameObject.SetActive(false);
                    _activeProximity[s.SensorID] = false;
                    listaPerfiles[s.SensorID] = null;
                }
            }
        }
        // A pending interruption swaps in the buffered profile and restarts this coroutine by
        // name, so the new run repeats the sensor pass for the new profile.
        if (InterrumpirAccion)
        {
            accionesDeAtaque = bufferAccionesDeAtaque;
            bufferAccionesDeAtaque = null;
            InterrumpirAccion = false;
            StartCoroutine("distribuyeAccionesAtaque");
            yield break;
        }
        distributorFree = true;
        totalAcciones = accionesDeAtaque.AccionesEnPerfil.Count;

        /// Procesa las acciones que contenga
        for (int i = 0; i < totalAcciones; i++)
        {
            accion = accionesDeAtaque.AccionesEnPerfil[i];

            HeadingState direccionMovimiento = HeadingState.HeadingLeft;
            // Each step faces the attacked object by default; DireccionParaAccion can override
            // that with a fixed side, the current facing, its opposite, or away from the object.
            if (botController.body.transform.position.x < accionesDeAtaque.ObjetoAtacado.transform.position.x)
                direccionMovimiento = HeadingState.HeadingRight;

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
                        direccionMovimiento = HeadingState.HeadingRight;
                    else
                        direccionMovimiento = HeadingState.HeadingLeft;
                    break;
            }

            // The chosen heading is cast to int as the facing, and one fixed step passes before
            // the action is sent.
            myBodyController.direction = (int)direccionMovimiento;
            yield return new WaitForFixedUpdate();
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
                    // Attack buttons go to processAttack, and this loop waits on the
                    // distributorFree handshake.
                    distributorFree = false;
                    StartCoroutine("processAttack", accion);

                    while (true)
                    {
                        if (distributorFree)
                            break;

                        yield return new WaitForFixedUpdate();
                    }
                    break;
                case InputAction.JumpAttackJab:
                    distributorFree = false;
                    StartCoroutine("processJumpAttack", accion);

                    while (true)
                    {
                        if (distributorFree)
                            break;

                        yield return new WaitForFixedUpdate();
                    }
                    break;
                default:
                    if (accion.ActionType == InputAction.Wonkie)
                    {
                        int framesTotal = 0;
                        // Waits AccelerationToFrames(PreviousAction) steps, one fewer than the
                        // Wonkie wait in rutinaProcesamientoPerfil.
                        int framesToWait = botController.AccelerationToFrames(PreviousAction);
                        botController.sendToInput(InputAction.BothAxisStop, 0, false, ActionHeading.HaciaRandall);

                        while (true)
                        {
                            if (framesTotal >= framesToWait)
                                break;

                            yield return new WaitForFixedUpdate();
                            framesTotal++;
                        }
                    }

                    botController.sendToInput(accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, accion.WonkieID);
                    PreviousAction = accion.ActionType;
                    float secondsTotal = 0;

                    while (true)
                    {
                        // An interruption ends the wait early, except for steps that wait for
                        // landing and for dashes.
                        if (InterrumpirAccion && !accion.StopsOnGrounded && accion.ActionType != InputAction.DashButton)
                            break;

                        if (secondsTotal >= accion.SecondsForAction)
                            break;

                        if (!accion.StopsOnGrounded && accion.ActionType != InputAction.DashButton)
                        {
                            if (accion.DireccionParaAccion == ActionHeading.HaciaRandall)
                            {
                                // For steps aimed toward or away from the target, the action is
                                // sent again, with WonkieID 0, whenever the target's relative side
                                // no longer matches the intended facing.
                                if ((int)botController.RandallRelativePosition != myBodyController.direction)
                                    botController.sendToInput(accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, 0);
                            }
                            else if (accion.DireccionParaAccion == ActionHeading.OpuestoARandall)
                            {
                                if ((int)botController.RandallRelativePosition == myBodyController.direction)
                                    botController.sendToInput(accion.ActionType, accion.SecondsForAction, false, accion.DireccionParaAccion, 0);
                            }
                        }

                        secondsTotal += Time.fixedDeltaTime;
                        yield return new WaitForFixedUpdate();
                    }

                    if (accion.StopsOnGrounded && !myBodyController.isGrounded)
                    {
                        while (true)
                        {
                            if (myBodyController.isGrounded)
                                break;

                            yield return new WaitForFixedUpdate();
                        }
                    }
                    break;
            }
        }

        // Ends the attack and clears the profile and timer, so FixedUpdate can pick a new range.
        _isAttacking = false;
        accionesDeAtaque = null;
        secondsToStartAttack = 0;

        // *** DESACTIVAR CONDICIONALES
        if (ActivateInterruptor)
            ActivateInterruptor = false;

        // Switches the ActivarAlFinalizarComportamiento sensors back on so new ranges can be
        // reported.
        for (int i = 0; i < botController.ProximitySensorCollection.Count; i++)
        {
            BotSensorProximity s = botController.ProximitySensorCollection[i];
            if (s.ActivarAlFinalizarComportamiento)
                s.gameObject.SetActive(true);
        }
        accion = null;
        yield return null;
    }

    IEnumerator processJumpAttack(AccionMovimiento accion)
    {
        // The first pass only starts horizontal movement; each later pass sends movement and jump
        // together until SecondsForAction has passed. Then the axis is released, one jab is sent
        // as soon as the target is closer than 6.5 units, and landing ends the routine. The jab is
        // never sent if the target stays at 6.5 units or more.
        float seconds = 0;
        bool ataqueEnviado = false;
        bool movementStarted = false;
        bool releaseButtons = false;
        float distance = 0;

        while (true)
        {
            /// Envía cada frame
            if (movementStarted && !releaseButtons)
            {
                botController.sendToInput(InputAction.AxisMovement, 0, false, accion.DireccionParaAccion);
                botController.sendToInput(InputAction.JumpButton, 0, false, ActionHeading.HaciaRandall);
            }
            
            if (!movementStarted)
            {
                botController.sendToInput(InputAction.AxisMovement, 0, false, accion.DireccionParaAccion);
                movementStarted = true;
            }

            distance = EncounterController.Instance.getPlayerRelativeDistance(botController.body.transform);

            if (seconds >= accion.SecondsForAction && !releaseButtons)
            {
                releaseButtons = true;
                botController.sendToInput(InputAction.AxisMovementStop, 0, false, ActionHeading.HaciaRandall);
            }

            if (seconds >= accion.SecondsForAction && distance < 6.5f && !ataqueEnviado)
            {
                Debug.Log("ENVIANDO ATAQUE !!");
                ataqueEnviado = true;
                botController.sendToInput(InputAction.JabButton, 0, false, ActionHeading.HaciaRandall);
            }

            if (releaseButtons && botController.bodyController.isGrounded)
                break;

            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }

        distributorFree = true;
    }

    IEnumerator processAttack(AccionMovimiento accion)
    {
        // Directional variants set the axis for one frame, forward meaning the current facing and
        // backwards its opposite, then press the button on the next step. Other actions with a
        // value of at least 100 zero both axes and press that action's button.
        InputControlObject inputObj = myIObj;
        float myDirection = myBodyController.direction;

        bool testForEndOfHit = false;
        switch (accion.ActionType)
        {
            case InputAction.FierceBackwards:
                if (myDirection == -1)
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                else
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.FierceButton);
                break;
            case InputAction.FierceForward:
                if (myDirection == 1)
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                else
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.FierceButton);
                break;

            case InputAction.FierceUp:
                inputObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.FierceButton);
                break;

            case InputAction.SpecialButtonUp:
                inputObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.SpecialButton);
                break;

            case InputAction.FierceDown:
                inputObj.SetVerticalAxis1Frame(UpDownState.DOWN);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.FierceButton);
                break;
            case InputAction.JabBackwards:
                if (myDirection == -1)
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                else
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.JabButton);
                break;
            case InputAction.JabForward:
                if (myDirection == 1)
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingRight);
                else
                    inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingLeft);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.JabButton);
                break;
            case InputAction.JabUp:
                inputObj.SetVerticalAxis1Frame(UpDownState.UP);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.JabButton);
                break;
            case InputAction.JabDown:
                inputObj.SetVerticalAxis1Frame(UpDownState.DOWN);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(InputAction.JabButton);
                break;
            default:
                // Action values below 100 end the coroutine at once.
                if ((int)accion.ActionType < 100)
                    yield break;

                inputObj.SetVerticalAxis1Frame(UpDownState.ZERO);
                inputObj.SetHorizontalAxis1Frame(HeadingState.HeadingZero);
                yield return new WaitForFixedUpdate();
                inputObj.SetButtonDown(accion.ActionType);
                break;
        }

        // Waits for the hit to play out: FASE must become "active" and then return to "". If it
        // never turns active, the wait ends once FASE is "" after more than 100 steps, about 2
        // seconds at a 0.02 step.
        testForEndOfHit = false;
        int framesToBreak = 0;
        while (true)
        {


            if (!testForEndOfHit)
                if (myBodyController.FASE == "" && framesToBreak > 100)
                    break;

            if (!testForEndOfHit)
                if (myBodyController.FASE == "active")
                    testForEndOfHit = true;

            if (testForEndOfHit)
                if (myBodyController.FASE == "")
                {
                    testForEndOfHit = false;
                    break;
                }


            yield return new WaitForFixedUpdate();
            framesToBreak++;
        }

        // Frees distribuyeAccionesAtaque to move on to its next step.
        distributorFree = true;
    }

    public override void catchedByShield()
    {
    }

    public override void SetSensor(sensorTypeEnumeration SensorType, bool state, PerfilAccionAtaque perfil)
    {

        // The sensor type is recorded even when the tables do not exist yet.
        if (sensorActivo != SensorType)
        {
            sensorActivo = SensorType;
        }

        // Before Start builds the tables, only sensorActivo is updated.
        if (listaPerfiles == null)
            return;

        // Each range type writes fixed slot 0 to 5; other types leave the tables untouched. The
        // profile is stored even when state is false, and FixedUpdate picks profiles by non-null
        // slot.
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
