/*
 * Drives a boss enemy through two alternating phases. In the normal phase it walks in and then
 * jumps with a random heading and an optional pound. In the alerted phase it teleports to a
 * platform, summons enemy waves at scene spawn points, and throws bombs and heals on a timed loop.
 * FixedUpdate initializes once the enemy controller reports ready, then compares current life with
 * a threshold to switch phases. The alerted phase also ends once every wave has been sent and
 * every enemy reported through OnEnemySpawned is dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



#region ENUMS
#endregion ENUMS

/// <summary>
/// Implements the wave observer interface so each summoned wave reports its spawned enemy back
/// through OnEnemySpawned.
/// </summary>
public class WardenBehavior : MonoBehaviour, EnemyInWaveObjectObserver
{

    #region VARIABLES

    [Header("Variable references")]
    // Behavior
    public EnemyControllerBasico enemyControllerBasico;
    public EnemyStateControllerBase botController;
    /// <summary>
    /// Body whose life gauge, invulnerability, velocity and position drive every phase decision
    /// below.
    /// </summary>
    public randallCharacterController randallCC;
    /// <summary>
    /// Receives a phase index through cambiarPrefabs on each phase switch.
    /// </summary>
    public ManejoDeFasesEnemigos phaseManager;

    [Header("Behavior - Phases")]
    public int normalStatePhase;
    /// <summary>
    /// Phase index applied once the warden has reached its platform.
    /// </summary>
    public int alertedStatePhase = 1;
    public int disabledStatePhase = 2;

    [Header("Behavior - Life")]
    public float initialLifePercentageToStartTogglingState = 0.5f;
    /// <summary>
    /// Fraction of max life subtracted each time the alerted phase begins, so the next switch comes
    /// after that much more damage.
    /// </summary>
    public float lifePercentageToToggleState = 0.15f;

    /// <summary>
    /// Seconds waited after each wave in SpawnAllEnemies, including after the last one.
    /// </summary>
    public float timeBetweenSpawns = 3f;
    [Header("Spawn")]
    public EnemyInWaveObject[] enemyListToSummon;

    [Header("Heal")]
    public float LifeToRecover = 5f;
    [Header("Pound")]
    public float PoundProbability = 0.3f;

    [Header("Jump")]
    public float neutralJumpProbability = 0.4f;
    /// <summary>
    /// Seconds a jump must last before the pound roll is allowed.
    /// </summary>
    private const float WaitTimeForJump = 0.35f;
    /// <summary>
    /// Frame count PlatformJumpUpdate takes to carry the body from start to end location.
    /// </summary>
    public int jumpToPlatformFrames;
    public float jumpToPlatformYOffset = 25f;
    /// <summary>
    /// Fixed steps waited in each of the two halves of the teleport and before the arc leap.
    /// </summary>
    public int framesAnticipacionSalto = 24;
    public int framesRecoverySalto = 15;

    private bool isInNormalState;
    /// <summary>
    /// Life value below which FixedUpdate switches phase; no switch happens once it is zero or
    /// less.
    /// </summary>
    private float lifeToChangeState;
    /// <summary>
    /// Heals in bombAndHealingProcess run only while this is 0.
    /// </summary>
    private int healFrame;

    /// <summary>
    /// Per-jump flags that make the heading and pound rolls happen once per jump; CheckForJump
    /// clears them between jumps.
    /// </summary>
    private bool forwardJumpActionRolled;
    private bool poundActionRolled;
    /// <summary>
    /// Cleared on disable so InitWarden runs again the next time the enemy is active and
    /// initialized.
    /// </summary>
    private bool wasInitialized;

    private ControlWarden _controlPeleaWarden;

    public ControlWarden ControlPeleaWarden
    {
        get => _controlPeleaWarden;
        set => _controlPeleaWarden = value;
    }

    public randallCharacterController myBodyController { get; private set; }
    public InputControlObject myIObj { get; private set; }

    public List<WardenPlatform> platformList;

    /// <summary>
    /// Progress state for the frame-stepped jump in PlatformJumpUpdate and UpdateJumpMovement.
    /// </summary>
    private bool jumpStarted;
    private int currentJumpFrame;

    private Vector3 initialJumpLocation;
    private Vector3 endJumpLocation;

    /// <summary>
    /// Set only after SpawnAllEnemies has sent every wave; together with AreAllSummonsDead it ends
    /// the alerted phase.
    /// </summary>
    private bool allEnemiesHaveBeenSummoned;
    private List<EnemyStateControllerBase> summonedEnemyList;

    /// <summary>
    /// Spawn points flagged for warden use; nextSpawnIndex cycles through them.
    /// </summary>
    private List<SpawnPointObject> spawnList;
    private int nextSpawnIndex;

    /// <summary>
    /// Set while a switch to the alerted phase is pending until the body is grounded and active.
    /// </summary>
    private bool waitingToStopAllActions;

    /// <summary>
    /// True while MoveToGround holds the walk-in input, which keeps CheckForJump from acting.
    /// </summary>
    private bool isWalking;
    private float jumpWaitTime;

    private Transform theWardenPlatform;
    private Vector3 jumpToPosition;
    private WardenPlatform platformToJump;

    // leap towards down
    private GameObject arcMovementObject = null;
    private MoveInArc moveInArcObj;
    /// <summary>
    /// True only while StartArcMovement is between creating the arc mover and landing.
    /// </summary>
    bool _processingNode = false;


    /// <summary>
    /// Leap duration scales linearly with distance: 20 units with 10 units per 1.5 s gives 3 s.
    /// </summary>
    public float LeapTimeInSeconds;
    public float DistanceCoveredOnLeapTime;

    /// <summary>
    /// Bomb origin and target shared with AvientaBomba, which reads them when it throws rather than
    /// when it is started.
    /// </summary>
    Vector3 startingPosition;
    Vector3 landingPosition;

    #endregion VARIABLES


    #region UNITY_METHODS
    // Use this for initialization
    void Start()
    {
        // Cached here because CheckForJump and WaitForNeutralState use them on every fixed step.
        myBodyController = enemyControllerBasico.bodyController;
        myIObj = myBodyController.IObj;
        poundActionRolled = false;
        forwardJumpActionRolled = false;
        jumpWaitTime = WardenBehavior.WaitTimeForJump;
        wasInitialized = false;
    }

    void OnDisable()
    {
        wasInitialized = false;
    }

    private void InitWarden()
    {
        // First threshold, e.g. max 100 × 0.5 = 50.
        lifeToChangeState = randallCC.LifeGauge.CurrentMaxValue * initialLifePercentageToStartTogglingState;

        if (enemyListToSummon != null)
        {
            foreach (EnemyInWaveObject enemyInWave in enemyListToSummon)
            {
                // Registering as observer is what fills summonedEnemyList as waves spawn.
                enemyInWave.AddObserver(this);
            }
        }

        spawnList = new List<SpawnPointObject>();
        // Scans the whole scene and keeps only spawn points with allowWardenSpawn set.
        var spawnPoints = FindObjectsOfType<SpawnPointObject>();
        foreach (var spawnpoint in spawnPoints)
        {
            if (spawnpoint.allowWardenSpawn)
            {
                spawnList.Add(spawnpoint);
            }
        }

        summonedEnemyList = new List<EnemyStateControllerBase>();

        ChangeToNormalState();

        // Sets the same threshold again after ChangeToNormalState has run.
        lifeToChangeState = randallCC.LifeGauge.CurrentMaxValue * initialLifePercentageToStartTogglingState;
    }

    /// <summary>
    /// Collects every BotSensorProximity in the container and its children into a new list.
    /// </summary>
    private void LoadSensors(GameObject container, out List<BotSensorProximity> list)
    {
        list = new List<BotSensorProximity>();
        var botSensorArray = container.GetComponentsInChildren<BotSensorProximity>();
        for (int i = 0; i < botSensorArray.Length; i++)
        {
            list.Add(botSensorArray[i]);
        }
    }

    private void ChangeToNormalState()
    {
        // Stops any teleport, spawn or bomb coroutine on this component; coroutines that
        // SummonEnemy started on the encounter object keep running.
        StopAllCoroutines();

        CommonStateChange(true);
        phaseManager.cambiarPrefabs(normalStatePhase);
        StartCoroutine(MoveToGround());
    }

    /// <summary>
    /// Holds the left axis for 2 s of fixed steps, about 100 steps at a 0.02 s step. It then stops
    /// input and sets EnemyActive, which FixedUpdate needs before a pending alerted switch can
    /// happen.
    /// </summary>
    private IEnumerator MoveToGround()
    {
        isWalking = true;
        enemyControllerBasico.SetGeneralState(AwarenessLevel.Communicating);
        float time = 2f;
        while (time > 0)
        {
            randallCC.IObj.SetAxisValue(HeadingState.HeadingLeft);
            time -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        randallCC.IObj.StopBothAxis();
        enemyControllerBasico.SetGeneralState(AwarenessLevel.EnemyActive);
        isWalking = false;
        jumpWaitTime = WaitTimeForJump;
    }

    /// <summary>
    /// Begins the alerted phase and lowers the threshold. Example: with max 100, life 45 and
    /// threshold 50, targetLife is 45 − 15 = 30, so the threshold becomes 30 and 15 more points of
    /// damage return the warden to normal.
    /// </summary>
    private void ChangeToAlertedState()
    {
        CommonStateChange(false);
        enemyControllerBasico.SetGeneralState(AwarenessLevel.Communicating);
        StartPlatformJump();

        float targetLife = randallCC.LifeGauge.CurrentValue - (randallCC.LifeGauge.CurrentMaxValue * lifePercentageToToggleState);
        if (lifeToChangeState > targetLife)
        {
            lifeToChangeState = targetLife;
        }
        else
        {
            lifeToChangeState -= randallCC.LifeGauge.CurrentMaxValue * lifePercentageToToggleState;
        }

    }

    private void CommonStateChange(bool state)
    {
        isInNormalState = state;
    }

    /// <summary>
    /// Acts only during the normal phase, after walk-in, while the animation is "jump". On the
    /// first such step it rolls a heading: neutral by chance, otherwise the facing side when
    /// velocity does not oppose it, else the axis is left as it was. After WaitTimeForJump seconds,
    /// with vertical velocity at or below 5, it rolls once for a pound input.
    /// </summary>
    private void CheckForJump()
    {
        if (isInNormalState && !isWalking && myBodyController.ANIM_NAME == "jump")
        {
            jumpWaitTime -= Time.fixedDeltaTime;
            if (!forwardJumpActionRolled)
            {
                forwardJumpActionRolled = true;
                float axisRoll = UnityEngine.Random.value;
                if (axisRoll < neutralJumpProbability)
                {
                    myIObj.SetAxisValue(HeadingState.HeadingZero);
                }
                else if (randallCC.direction > 0 && randallCC.velocity.x >= 0)
                {
                    myIObj.SetAxisValue(HeadingState.HeadingRight);
                }
                else if (randallCC.direction < 0 && randallCC.velocity.x <= 0)
                {
                    myIObj.SetAxisValue(HeadingState.HeadingLeft);
                }
            }

            float velY = randallCC.velocity.y;

            if (jumpWaitTime <= 0 && velY <= 5.0f && !poundActionRolled)
            {
                poundActionRolled = true;
                if (UnityEngine.Random.value < PoundProbability)
                {
                    myIObj.AccionCombinada(InputAction.SpecialButton, UpDownState.DOWN, HeadingState.HeadingZero, 0.05f, 0.017f);
                }
            }
        }
        else
        {
            // Any other state resets the timer and both rolls so the next jump rolls afresh.
            jumpWaitTime = WaitTimeForJump;
            if (poundActionRolled)
            {
                poundActionRolled = false;
            }
            if (forwardJumpActionRolled)
            {
                forwardJumpActionRolled = false;
            }
        }
    }

    /// <summary>
    /// Marks the jump as started once the platformJump animation reaches its active phase.
    /// </summary>
    private void CheckForPlatformJump()
    {
        if (myBodyController.ANIM_NAME == "platformJump" && myBodyController.FASE == "active")
        {
            jumpStarted = true;
        }
    }


    void FixedUpdate()
    {

        // A suspended enemy skips everything, including initialization.
        if (enemyControllerBasico.generalState == AwarenessLevel.Suspended)
            return;

        if (!wasInitialized && enemyControllerBasico.EnemigoInicializado)
        {
            InitWarden();
            wasInitialized = true;
        }

        // While a player controls the body, none of the phase logic runs.
        if (!enemyControllerBasico.EnemigoInicializado || randallCC.PLAYERCONTROLLED)
        {
            return;
        }

        if (waitingToStopAllActions)
        {

            // The pending switch waits for landing and for EnemyActive, so it cannot fire during
            // MoveToGround's walk-in.
            if (myBodyController.isGrounded && enemyControllerBasico.generalState == AwarenessLevel.EnemyActive)
            {
                ChangeToAlertedState();
                waitingToStopAllActions = false;
            }
        }

        CheckForJump();

        var newLife = randallCC.LifeGauge.CurrentValue;
        // Normal phase: become invulnerable and request the alerted switch, repeated each step
        // until it happens. Alerted phase: return to normal with the threshold unchanged, so if
        // life is still below it the next alerted switch follows once walk-in ends.
        if (newLife > 0 && lifeToChangeState > 0 && lifeToChangeState > newLife)
        {
            if (isInNormalState)
            {
                randallCC.IsInvencible = true;
                WaitForNeutralState();
            }
            else
            {
                ChangeToNormalState();
            }
        }
        else if (allEnemiesHaveBeenSummoned && AreAllSummonsDead())
        {
            allEnemiesHaveBeenSummoned = false;
            summonedEnemyList.Clear();

            for (int i = 0; i < _controlPeleaWarden.LaserWarden.Count; i++)
            {
                _controlPeleaWarden.LaserWarden[i].ApagaLaser();
            }

            botController.bodyController.myHurtBox.SetActive(true);
            randallCC.IsInvencible = false;

            // Stopping by name works because the loop was started by name.
            StopCoroutine("bombAndHealingProcess");
            ChangeToNormalState();
        }
    }

    /// <summary>
    /// Stops movement and sets CancelHitToRecovery on the body while FixedUpdate waits for the
    /// switch.
    /// </summary>
    private void WaitForNeutralState()
    {
        waitingToStopAllActions = true;
        myIObj.StopBothAxis();
        myBodyController.CancelHitToRecovery = true;
    }

    /// <summary>
    /// Returns null for an empty list, otherwise the first platform, or the second if it is closer.
    /// Example: distances 12 and 7 pick the second. Platforms after the second are never
    /// considered.
    /// </summary>
    private WardenPlatform GetRandomPlatform()
    {
        WardenPlatform finalLocation = null;

        float d1 = 0;
        float d2 = 0;

        if (platformList.Count > 0)
        {
            finalLocation = platformList[0];

            if (platformList.Count > 1)
            {
                d1 = Vector3.Distance(myBodyController.transform.position, platformList[0].transform.position);
                d2 = Vector3.Distance(myBodyController.transform.position, platformList[1].transform.position);

                if (d2 < d1)
                {
                    finalLocation = platformList[1];
                }
            }

        }

        return finalLocation;

    }

    private void StartPlatformJump()
    {
        // Invulnerability is set before the lookup, so with no platform the warden stays
        // invulnerable and nothing else starts.
        randallCC.IsInvencible = true;
        platformToJump = GetRandomPlatform();
        if (platformToJump != null)
        {
            jumpToPosition = platformToJump.transform.position;
            StartCoroutine("StartTeleportWarden");
            jumpStarted = false;
        }
    }

    /// <summary>
    /// Suspends body control, hides the hurtbox and shows the effect at the start, then waits
    /// framesAnticipacionSalto steps. It then hides the model by zero scale, lights the lasers,
    /// shows the effect at the target and waits again: 24 + 24 = 48 steps, about 0.96 s. Finally it
    /// moves the body, taps the axis toward the platform's heading, and starts spawning and the
    /// bomb loop.
    /// </summary>
    IEnumerator StartTeleportWarden()
    {
        botController.RandallCCSuspended = true;

        botController.bodyController.myHurtBox.SetActive(false);

        int frames = 0;

        // Saved because the model is hidden by zeroing its scale and must be restored after the
        // move.
        Vector3 originalScale = botController.bodyController.anim.transform.localScale;

        GameObject efecto = Singleton<PoolFXManager>.Instance.GetPooledObject("EfectoTeleporterEnemigos");
        efecto.transform.position = botController.bodyController.transform.position;
        efecto.SetActive(true);

        botController.bodyController.anim.SetTrigger("MoveToPlatform");

        while (frames < framesAnticipacionSalto)
        {
            yield return new WaitForFixedUpdate();
            frames++;
        }

        frames = 0;
        botController.bodyController.anim.transform.localScale = Vector3.zero;

        for (int i = 0; i < _controlPeleaWarden.LaserWarden.Count; i++)
        {
            _controlPeleaWarden.LaserWarden[i].PrendeRayo();
        }

        efecto.transform.position = jumpToPosition;
        efecto.SetActive(true);

        while (frames < framesAnticipacionSalto)
        {
            yield return new WaitForFixedUpdate();
            frames++;
        }

        botController.bodyController.transform.position = jumpToPosition;
        botController.bodyController.anim.transform.localScale = originalScale;

        botController.RandallCCSuspended = false;

        if (platformToJump.WardenWereToLook == HeadingState.HeadingLeft)
        {
            // A short input toward the platform's heading turns the warden that way; the axis is
            // stopped after 0.06 s.
            botController.sendToInput(InputAction.AxisMovementLeft, 0.2f, false);
        }
        else
        {
            botController.sendToInput(InputAction.AxisMovementRight, 0.2f, false);
        }

        yield return new WaitForSeconds(0.06f);

        botController.sendToInput(InputAction.BothAxisStop, 0, false);

        phaseManager.cambiarPrefabs(alertedStatePhase);

        allEnemiesHaveBeenSummoned = false;
        StartCoroutine("SpawnAllEnemies");
        StartCoroutine("bombAndHealingProcess");

    }

    /// <summary>
    /// Alternative arrival by arc leap. It waits until grounded plus one extra step, pauses
    /// gravity, plays the wind-up, then hands movement to a MoveInArc child created from Resources.
    /// When the arc's move direction reaches zero in x and y, it restores gravity and grounding,
    /// lights the lasers, ends invulnerability and starts spawning without the bomb loop.
    /// </summary>
    IEnumerator StartArcMovement()
    {

        botController.RandallCCSuspended = true;
        botController.bodyController.RESETRANDALL();

        botController.bodyController.myHurtBox.SetActive(false);

        if (!botController.bodyController.isGrounded)
        {
            while (true)
            {
                if (botController.bodyController.isGrounded)
                {
                    yield return new WaitForFixedUpdate();
                    break;
                }
                yield return new WaitForFixedUpdate();
            }
        }

        botController.bodyController.pauseGravity = true;

        int frames = 0;

        botController.bodyController.anim.SetTrigger("MoveToPlatform");

        while (frames < framesAnticipacionSalto)
        {
            yield return new WaitForFixedUpdate();
            frames++;
        }

        frames = 0;

        arcMovementObject = Instantiate(Resources.Load("MoveInArcObject") as GameObject, botController.transform.position, botController.body.transform.rotation);
        arcMovementObject.transform.parent = botController.transform;
        moveInArcObj = arcMovementObject.GetComponent<MoveInArc>();

        _processingNode = true;

        float currDistance = Vector3.Distance(botController.body.transform.position, jumpToPosition);
        // Example: 20 units away with DistanceCoveredOnLeapTime 10 and LeapTimeInSeconds 1.5 gives
        // 3 s.
        float _movementSeconds = (currDistance / DistanceCoveredOnLeapTime) * LeapTimeInSeconds;
        moveInArcObj.MoveToObjectInArc(jumpToPosition, _movementSeconds, botController.bodyController.GetComponent<CharacterController>(), botController.bodyController.gameObject, this);

        while (true)
        {

            if (moveInArcObj.myMoveDirection.x == 0 && moveInArcObj.myMoveDirection.y == 0)
                break;

            yield return new WaitForFixedUpdate();
        }

        botController.bodyController.anim.SetTrigger("MoveToPlatformDown");
        botController.RandallCCSuspended = false;
        botController.bodyController.pauseGravity = false;
        botController.bodyController.inGround(true);
        
        for (int i = 0; i < _controlPeleaWarden.LaserWarden.Count; i++)
        {
            _controlPeleaWarden.LaserWarden[i].PrendeRayo();
        }

        randallCC.IsInvencible = false;
        phaseManager.cambiarPrefabs(alertedStatePhase);
        enemyControllerBasico.SetGeneralState(AwarenessLevel.EnemyActive);

        allEnemiesHaveBeenSummoned = false;
        StartCoroutine("SpawnAllEnemies");

        _processingNode = false;
    }

    /// <summary>
    /// Endless cycle of about 18.6 s. It throws one bomb at the player, then a volley at −8, 0 and
    /// +8 on x, checks for a heal, then throws a volley at −10, 0 and +10 and checks again. Bombs
    /// start from the position captured when the loop began.
    /// </summary>
    IEnumerator bombAndHealingProcess()
    {
        startingPosition = botController.bodyController.transform.position;
        landingPosition = new Vector3();

        while (true)
        {
            yield return new WaitForSeconds(2.0f);

            landingPosition = EncounterController.Instance.ThePlayerController.transform.position;

            StartCoroutine("AvientaBomba", true);

            yield return new WaitForSeconds(4.3f);

            landingPosition = EncounterController.Instance.ThePlayerController.transform.position;
            landingPosition.x -= 8.0f;

            StartCoroutine("AvientaBomba", true);

            // This 0.33 s gap exceeds the 0.28 s wind-up of the preceding throw, so that bomb
            // still reads its −8 target before it is overwritten.
            yield return new WaitForSeconds(0.33f);

            landingPosition = EncounterController.Instance.ThePlayerController.transform.position;

            StartCoroutine("AvientaBomba", false);

            yield return new WaitForSeconds(0.08f);

            landingPosition = EncounterController.Instance.ThePlayerController.transform.position;
            landingPosition.x += 8.0f;

            StartCoroutine("AvientaBomba", false);

            // recupera vida

            yield return new WaitForSeconds(3.5f);

            // First heal check: below half max, e.g. under 50 of 100.
            if ((healFrame == 0) && (randallCC.LifeGauge.CurrentValue < randallCC.LifeGauge.CurrentMaxValue / 2))
            {
                botController.sendToInput(InputAction.Wonkie, 1.65f, false, ActionHeading.HaciaRandall, 2);
                EncounterController.Instance.GenerateHealingEffect(botController.bodyController.transform);
                botController.bodyController.LifeGauge.AddToCurrentValue(LifeToRecover);
            }

            yield return new WaitForSeconds(3.0f);

            landingPosition = EncounterController.Instance.ThePlayerController.transform.position;
            landingPosition.x -= 10.0f;

            StartCoroutine("AvientaBomba", true);

            // This 0.31 s gap also exceeds the 0.28 s wind-up, so the −10 target is read before
            // being replaced.
            yield return new WaitForSeconds(0.31f);

            landingPosition = EncounterController.Instance.ThePlayerController.transform.position;

            StartCoroutine("AvientaBomba", false);

            yield return new WaitForSeconds(0.05f);

            landingPosition = EncounterController.Instance.ThePlayerController.transform.position;
            landingPosition.x += 10.0f;

            StartCoroutine("AvientaBomba", false);

            // recupera vida
            yield return new WaitForSeconds(3.5f);

            // Second heal check is looser: under 65 of a max of 100.
            if ((healFrame == 0) && (randallCC.LifeGauge.CurrentValue < (randallCC.LifeGauge.CurrentMaxValue / 2) + 15))
            {
                botController.sendToInput(InputAction.Wonkie, 1.65f, false, ActionHeading.HaciaRandall, 2);
                EncounterController.Instance.GenerateHealingEffect(botController.bodyController.transform);
                botController.bodyController.LifeGauge.AddToCurrentValue(LifeToRecover);
            }

            yield return new WaitForSeconds(1.5f);

        }

    }

    /// <summary>
    /// With doWonkie, plays a 0.75 s input toward the player and waits 0.28 s before throwing. It
    /// skips the throw if the pool returns no bomb.
    /// </summary>
    IEnumerator AvientaBomba(bool doWonkie)
    {

        if (doWonkie)
        {
            botController.sendToInput(InputAction.Wonkie, 0.75f, false, ActionHeading.HaciaRandall, 1);
            yield return new WaitForSeconds(0.28f);
        }

        GameObject laBomba = Singleton<PoolFXManager>.Instance.GetPooledObject("CarceleroBomb");

        if (laBomba != null)
        {
            laBomba.SetActive(true);
            laBomba.GetComponent<bombaCarcelero>().init(landingPosition, startingPosition);
        }
        yield return null;
    }

    /// <summary>
    /// Advances the frame-stepped jump by one frame per call. At jumpToPlatformFrames it snaps to
    /// the end, ends invulnerability, enters the alerted phase and starts spawning.
    /// </summary>
    void PlatformJumpUpdate()
    {
        UpdateJumpMovement();
        if (currentJumpFrame >= jumpToPlatformFrames)
        {
            randallCC.transform.position = endJumpLocation;
            randallCC.IsInvencible = false;
            phaseManager.cambiarPrefabs(alertedStatePhase);
            enemyControllerBasico.SetGeneralState(AwarenessLevel.EnemyActive);
            jumpStarted = false;
            allEnemiesHaveBeenSummoned = false;
            StartCoroutine("SpawnAllEnemies");
        }
        else
        {
            if (!randallCC.IsInvencible)
            {
                randallCC.IsInvencible = true;
            }
            currentJumpFrame++;
        }
    }

    /// <summary>
    /// x moves linearly. y rises from the start to the peak (end y + jumpToPlatformYOffset) over
    /// the first 70% of frames, then falls to end y over the last 30%. Example: at 85 of 100
    /// frames, (1 − 0.85) / 0.3 = 0.5, halfway between end y and peak. z stays 0.
    /// </summary>
    private void UpdateJumpMovement()
    {
        float lerpFactor = (float)currentJumpFrame / (float)jumpToPlatformFrames;
        if (lerpFactor > 1)
            lerpFactor = 1f;
        Vector3 newposition = Vector3.zero;
        newposition.x = Mathf.Lerp(initialJumpLocation.x, endJumpLocation.x, lerpFactor);
        float yOffset = endJumpLocation.y + jumpToPlatformYOffset;
        if (lerpFactor > 0.7f)
        {
            lerpFactor = 1f - lerpFactor;
            lerpFactor /= 0.3f;
            newposition.y = Mathf.Lerp(endJumpLocation.y, yOffset, lerpFactor);
        }
        else
        {
            lerpFactor /= 0.7f;
            newposition.y = Mathf.Lerp(initialJumpLocation.y, yOffset, lerpFactor);
        }
        randallCC.transform.position = newposition;
    }

    /// <summary>
    /// Arguments are packed into one array because a coroutine started by name takes a single
    /// parameter. It runs on the encounter object, so StopAllCoroutines here does not stop it.
    /// </summary>
    private void SummonEnemy(EnemyInWaveObject enemy, bool waveCalledOnce = false, int id = 0)
    {
        object[] myArr = new object[3];
        myArr[0] = enemy;
        myArr[1] = waveCalledOnce;
        myArr[2] = id;

        EncounterController.Instance.currentEncounterObject.StartCoroutine("summonEnemy", myArr);
    }

    /// <summary>
    /// Starts at a random point and increments before each use, wrapping around. Example: 3 points
    /// and random 2 give points 0, 1, 2, 0, and so on. With no spawn points nothing is summoned and
    /// the flag stays false.
    /// </summary>
    private IEnumerator SpawnAllEnemies()
    {
        if (spawnList.Count > 0)
        {
            nextSpawnIndex = UnityEngine.Random.Range(0, spawnList.Count);
            int index = 0;
            while (index < enemyListToSummon.Length)
            {
                nextSpawnIndex++;
                if (nextSpawnIndex >= spawnList.Count)
                {
                    nextSpawnIndex = 0;
                }
                var wave = enemyListToSummon[index];
                wave.SpawnPoint = spawnList[nextSpawnIndex].transform;
                SummonEnemy(wave);
                yield return new WaitForSeconds(timeBetweenSpawns);
                index++;
            }
            yield return new WaitForEndOfFrame();
            allEnemiesHaveBeenSummoned = true;
        }
    }

    public void OnEnemySpawned(EnemyStateControllerBase enemy)
    {
        summonedEnemyList.Add(enemy);
    }

    /// <summary>
    /// Stops at the first living enemy; returns true for an empty list.
    /// </summary>
    private bool AreAllSummonsDead()
    {
        EnemyStateControllerBase enemy = null;
        bool result = true;
        for (int i = 0; i < summonedEnemyList.Count && result; i++)
        {
            enemy = summonedEnemyList[i];
            result &= enemy.IsEnemeyDead;
        }
        return result;
    }
    #endregion METHODS
}
