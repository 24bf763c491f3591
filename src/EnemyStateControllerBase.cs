/*
 * Base MonoBehaviour for enemies that drive a child randallCharacterController body through
 * simulated input instead of moving it directly. LinkRandallEngine has to run first, because
 * nearly every method here reads bodyController. sendToInput writes axis and button states into
 * the body's InputControlObject, and the frame and distance helpers predict how far that body
 * travels, falls or climbs per fixed step. Mind control is a chain of coroutines:
 * StartTimerForControl starts timerForMindControl, which drains a HUD bar once per unpaused
 * physics step, and wonkieRegresaMareo then plays a stun before the behaviour component takes over
 * again. Death goes through Die and the DieProcess coroutine, which picks a death presentation by
 * body type and reports the enemy to EncounterController and ControlledEnemyController, while
 * subclasses supply state changes, sensors and direct control through the abstract members.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class EnemyStateControllerBase : MonoBehaviour {
  private bool _randallCCSuspended;
  public Vector3 escalaOriginal;
  private bool _lavamanAction;

  public bool CantBeControlled;
  public bool InvincibleEnemy;
  public bool CanPerformParkour;
  public bool CanJumpAttack;
  public float tiempoRegenerarEscudoMental;
  private Barra _barraEscudoMental;
  private bool _enemigoConEscudoMental;
  private bool _disparadoHaciaArriba;
  public ProjectileClass ClaseProyectilEscudo;
  public GameObject ProyectilEscudo;
  public GameObject RepresentacionEscudo;
  private Barra _barraEscudo;
  private bool _enemigoConEscudo;
  private Barra _barraControlMental;

  public EnemyType MyType;
  public EnemyClass MyClass;
  private Transform _myParent;
  private Vector3 _originalSpawnPosition;
  public List<DeathType> ResistenciaMuerte;
  private GunCannon _gun;

  public int _waveTreeID;


  private bool _enemigoInicializado;
  private List<ObjetoPerfilAtaque> _coleccionPerfiles;
  public GameObject ObjetoMuerteAnimada;
  public ExplosionContenedor ObjetoMuerteExplosion;

  private int _contadorSensoresInterrupcion;
  [HideInInspector]
  public GameObject body;
  [HideInInspector]
  public randallCharacterController bodyController;
  private BehaviourSystemBase _behaviourComponent;
  
  private float _savedBotCurrentLife = -1000;


  private HeadingState _randallRelativePosition;
  private HeadingState _targetRelativePosition;
  
  private EnemyInEncounterWaveType _enemySpawnedType = EnemyInEncounterWaveType.SpawnedAtDesign;

  private Vector3 _onDesignStartingPosition = new Vector3(0, 0, 0);
  private bool _lastAttackWasSuccessful;

  private float _invertedHitBoxZ;
  private float _invertedHurtBoxZ;
  public bool StartAware;

  private bool _isAware;
  private bool _canBeControlled;
  private bool _enemyUnderMindControl;
  private bool _enemyIsMindControlled;

  private Animator _animationComponent;
  public int LifePercentForControl = 35;
  public float StartingLife;
  private Barra _lifeGauge;

  private bool _activeForPlaceInLine = true;
  public float MinDistanceBetweenEnemies = 5f;

  private Vector3 _StartingPosition;
  private HeadingState _StartingHeading;

  private Transform _sensorAnchor;
  public int TotalFramesToDie = 10;

  /// <summary>
  /// Both sensor lists start empty rather than null, so the Count reads in timerForMindControl and
  /// wonkieRegresaMareo work even before a subclass fills them.
  /// </summary>
  private List<BotSensorProximity> _proximitySensorCollection = new List<BotSensorProximity>();
  private List<BotSensorBase> _sensorCollection = new List<BotSensorBase>();

  public float _currentLife;
  private int _encounterID = -1;
  public int _EnemyID;
  public AwarenessLevel _generalState;
  private int _RandallLastKnownPlatformID;
  private int _currentPlatformId = -1;
  private bool _isDead;

  private bool checkFloorInFront;

  private bool _doingStealthAwareness;
  public int StealthAwarenessWonkieID;
  public float StealthAwarenessWonkieTime;

  public bool DieDirectlyNoMindControl;

  public GameObject SenialeticaMareo;
  public GameObject Senialeticainteraccion;
  public float SecondsToWaitForMindControl = 5;
  public int WonkieDespuesDeMareoID = 14;
  public float SegundosWonkie = 2.016f;
  /// <summary>
  /// This flag, _currentTotalFrames and the two marker positions are written through set-only
  /// properties further down and read by timerForMindControl. Setting the flag ends possession on
  /// the next unpaused physics step, because the loop only checks it when the bar is not paused.
  /// </summary>
  private bool _interrumpePosesionMental;
  private int _currentTotalFrames;
  private int _totalFrames;
  private Vector3 _posInicialMareo0;

  private Vector3 _posFinalMareo0;
  /// <summary>
  /// While this is true, the BarraMentalPausada setter ignores its value and keeps the bar paused.
  /// </summary>
  private bool _mareoMentalPermanente;

  private bool _barraMentalPausada;

  private bool _movingFromIdleToControlled;

  private int _currentFase = -1;

  public List<FaseEnemigo> ColeccionFases = new List<FaseEnemigo>();

  private Vector3 _muerteAnimadaPosOriginal;
  private bool _dyingProcessStarted;
  public bool CanDie;
  public bool CanBeGrabbed = true;
  /// <summary>
  /// Passed to bodyController.EnemyDies by DieProcess when no special death presentation applies.
  /// </summary>
  private bool _onDeathWaitForGrounded = true;

  /// <summary>
  /// Subclasses implement state changes, sensor handling and direct control. The coroutines below
  /// call SetGeneralState and SetDirectControl at fixed points in the mind-control and death
  /// sequences.
  /// </summary>
  public abstract bool SetDirectControl(bool state, bool setEnemyActive = false);
  public abstract void SetGeneralState(AwarenessLevel state);
  public abstract void SensorResponse(sensorTypeEnumeration sense, TriggerState state, HeadingState targetHeading = 0);
  public abstract void setAnimationVisibility(bool visible);
  public abstract void SetInvertedHeading();
  public abstract bool MindControlEnemy(bool Activate);
  public abstract void resetEnemy(HeadingState h, AwarenessLevel a);
  public abstract void enableMeleeSensor();
  public abstract void SetSensorAviability(bool isEnabled);
  public abstract void CancelAllAttack();
  public abstract void InitSensors();
  
  public bool RandallCCSuspended {
    get { return _randallCCSuspended; }
    set { _randallCCSuspended = value; }
  }

  public bool LavamanAction {
    get { return _lavamanAction; }
    set { _lavamanAction = value; }
  }

  public Barra BarraEscudoMental {
    get { return _barraEscudoMental; }
    set { _barraEscudoMental = value; }
  }

  public bool EnemigoConEscudoMental {
    get { return _enemigoConEscudoMental; }
    set { _enemigoConEscudoMental = value; }
  }

  public bool DisparadoHaciaArriba {
    get { return _disparadoHaciaArriba; }
    set { _disparadoHaciaArriba = value; }
  }

  public Barra BarraEscudo {
    get { return _barraEscudo; }
    set { _barraEscudo = value; }
  }

  public bool EnemigoConEscudo {
    get { return _enemigoConEscudo; }
    set { _enemigoConEscudo = value; }
  }

  public Barra BarraControlMental {
    get { return _barraControlMental; }
    set { _barraControlMental = value; }
  }

  public Transform MyParent {
    get { return _myParent; }
    set { _myParent = value; }
  }

  public Vector3 OriginalSpawnPosition {
    get { return _originalSpawnPosition; }
    set { _originalSpawnPosition = value; }
  }
  
  public GunCannon Gun {
    get { return _gun; }
    set { _gun = value; }
  }

  public int WaveTreeID {
    get { return _waveTreeID; }
    set { _waveTreeID = value; }
  }

  public bool EnemigoInicializado {
    get { return _enemigoInicializado; }
    set { _enemigoInicializado = value; }
  }

  public List<ObjetoPerfilAtaque> ColeccionPerfiles {
    get { return _coleccionPerfiles; }
    set { _coleccionPerfiles = value; }
  }

  public float SavedBotCurrentLife {
    get { return _savedBotCurrentLife; }
    set { _savedBotCurrentLife = value; }
  }

  public int ContadorSensoresInterrupcion {
    get { return _contadorSensoresInterrupcion; }
    set { _contadorSensoresInterrupcion = value; }
  }

  public BehaviourSystemBase BehaviourComponent {
    get { return _behaviourComponent; }
    set { _behaviourComponent = value; }
  }

  public HeadingState RandallRelativePosition {
    get {
      // Computed fresh on every read from the body's current x and does not use
      // _randallRelativePosition. Only a result of -1 counts as left, and every other value counts
      // as right.
      if(EncounterController.Instance.getPlayerRelativePosition(bodyController.transform.position.x) == -1) {
        return HeadingState.HeadingLeft;
      }

      return HeadingState.HeadingRight;
    }
  }

  public HeadingState TargetRelativePosition {
    get { return _targetRelativePosition; }
    set { _targetRelativePosition = value; }
  }

  public EnemyInEncounterWaveType EnemySpawnedType {
    get { return _enemySpawnedType; }
    set { _enemySpawnedType = value; }
  }

  public Vector3 OnDesignStartingPosition {
    get { return _onDesignStartingPosition; }
    set { _onDesignStartingPosition = value; }
  }

  public bool LastAttackWasSuccessful {
    get { return _lastAttackWasSuccessful; }
    set { _lastAttackWasSuccessful = value; }
  }

  public float InvertedHitBoxZ {
    get { return _invertedHitBoxZ; }
    set { _invertedHitBoxZ = value; }
  }

  public float InvertedHurtBoxZ {
    get { return _invertedHurtBoxZ; }
    set { _invertedHurtBoxZ = value; }
  }

  public bool IsAware {
    get { return _isAware; }
    set { _isAware = value; }
  }

  public bool CanBeControlled {
    get { return _canBeControlled; }
    set { _canBeControlled = value; }
  }

  public bool EnemyUnderMindControl {
    get { return _enemyUnderMindControl; }
    set { _enemyUnderMindControl = value; }
  }

  public bool EnemyIsMindControlled {
    get { return _enemyIsMindControlled; }
    set { _enemyIsMindControlled = value; }
  }

  public Animator AnimationComponent {
    get { return _animationComponent; }
    set { _animationComponent = value; }
  }

  public bool ActiveForPlaceInLine {
    get { return _activeForPlaceInLine; }
    set { _activeForPlaceInLine = value; }
  }

  public Barra LifeGauge {
    get { return _lifeGauge; }
    set { _lifeGauge = value; }
  }

  public Vector3 StartingPosition {
    get { return _StartingPosition; }
    set { _StartingPosition = value; }
  }

  public HeadingState StartingHeading {
    get { return _StartingHeading; }
    set { _StartingHeading = value; }
  }

  public Transform SensorAnchor {
    get { return _sensorAnchor; }
    set { _sensorAnchor = value; }
  }

  public List<BotSensorProximity> ProximitySensorCollection {
    get { return _proximitySensorCollection; }
    set { _proximitySensorCollection = value; }
  }

  public List<BotSensorBase> SensorCollection {
    get { return _sensorCollection; }
    set { _sensorCollection = value; }
  }

  public float currentLife {
    get { return _currentLife; }
    set { _currentLife = value; }
  }

  public int EncounterID {
    get { return _encounterID; }
    set { _encounterID = value; }
  }

  public int EnemyID {
    get { return _EnemyID; }
    set { _EnemyID = value; }
  }

  public AwarenessLevel generalState {
    get { return _generalState; }
    set { _generalState = value; }
  }

  public int RandallLastKnownPlatformID {
    get { return _RandallLastKnownPlatformID; }
    set { _RandallLastKnownPlatformID = value; }
  }

  public int CurrentPlatformId {
    get { return _currentPlatformId; }
    set { _currentPlatformId = value; }
  }

  /// <summary>
  /// Returns true once _isDead is set. Otherwise, if a LifeGauge exists, the enemy counts as dead
  /// when its CurrentValue is zero or below, and with no gauge it counts as alive.
  /// </summary>
  public bool IsEnemeyDead {
    get {
      if(_isDead) {
        return true;
      }

      if(LifeGauge != null) {
        if(LifeGauge.CurrentValue > 0) {
          return false;
        }

        return true;
      }

      return false;
    }
  }

  /// <summary>
  /// Clears only the dead flag here, and overrides can reset more stats.
  /// </summary>
  public virtual void initEnemyStats() {
    _isDead = false;
  }

  /// <summary>
  /// Scans the direct children in order and binds the first one that has a
  /// randallCharacterController, marking that body as an enemy, linking it back to this controller
  /// and turning off player control. If no child has one, bodyController stays null and body keeps
  /// its old value.
  /// </summary>
  public void LinkRandallEngine() {
    bodyController = null;
    
    
    for(int i = 0; i < transform.childCount; i++) {
      var child = transform.GetChild(i);
      // A GetComponent lookup by string gives null when the component is missing, so the null
      // check below moves the scan on to the next child.
      bodyController = child.GetComponent("randallCharacterController") as randallCharacterController;
      
      if(bodyController != null) {
        bodyController.ThisIsAnEnemy = true;
        bodyController.MyBotController = this;
        bodyController.PLAYERCONTROLLED = false;
        body = child.gameObject;
        break;
      }
    }
  }

  /// <summary>
  /// Casts a ray straight down from 0.55 above the body, at xPos units offset along the axis set by
  /// RandallRelativePosition. The ray is 3.55 long, so it reaches about 3 units below the body's y,
  /// and any collider hit counts as floor.
  /// </summary>
  private bool FloorExist(float xPos) {
    float rayLong = 3.55f;
    float dx = bodyController.transform.position.x + (xPos * -(int)RandallRelativePosition);
    Vector3 rayOrig = new Vector3(dx, bodyController.transform.position.y + 0.55f, 0);
    Vector3 rayDir = new Vector3(0f, -1, 0);
    RaycastHit hit;
    
    Ray ray = new Ray(rayOrig, rayDir);

    if(!Physics.Raycast(ray, out hit, rayLong)) {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Turns one high-level action into InputControlObject state and returns the resolved heading as
  /// a float. For example, with DireccionActual and a body direction of 1, dir becomes HeadingRight
  /// and its numeric value is returned.
  /// </summary>
  public float sendToInput(InputAction ActionType, float seconds = 0, bool _checkFloorInFront = false, ActionHeading direccionAccion = ActionHeading.HaciaRandall, int wonkieID = 0) {
    // The HaciaRandall default, and any heading not handled by the switch, keep the heading toward
    // the player.
    HeadingState dir = RandallRelativePosition;

    switch(direccionAccion) {
    case ActionHeading.Derecha:
      dir = HeadingState.HeadingRight;
      break;
    case ActionHeading.Izquierda:
      dir = HeadingState.HeadingLeft;
      break;
    // Only a body direction of exactly 1 counts as right, and any other direction value gives
    // left. DireccionOpuesta below uses the same test the other way round.
    case ActionHeading.DireccionActual:
      dir = HeadingState.HeadingLeft;

      if(bodyController.direction == 1) {
        dir = HeadingState.HeadingRight;
      }

      break;
    case ActionHeading.DireccionOpuesta:
      dir = HeadingState.HeadingRight;

      if(bodyController.direction == 1) {
        dir = HeadingState.HeadingLeft;
      }

      break;
    case ActionHeading.OpuestoARandall:
      dir = HeadingState.HeadingLeft;

      if(RandallRelativePosition == HeadingState.HeadingLeft) {
        dir = HeadingState.HeadingRight;
      }

      break;
    }

    float relativeMovement = (int)dir;
    InputControlObject iObj = bodyController.IObj;
    const float NoVertical = 0f;
    checkFloorInFront = _checkFloorInFront;
    float NoCumulative = 0f;

    // Held walk buttons stay pressed until released, so any non-walk action first lets go of Walk.
    // The check below does the same for BackWalk, so switching from walking to another action does
    // not leave the body still walking.
    if(ActionType != InputAction.Walk && ActionType != InputAction.WalkLeft && ActionType != InputAction.WalkRight) {
      bodyController.IObj.SetButtonStatus(InputAction.Walk, false, HeadingState.HeadingZero);
    }

    if(ActionType != InputAction.BackWalk) {
      bodyController.IObj.SetButtonStatus(InputAction.BackWalk, false, HeadingState.HeadingZero);
    }

    switch(ActionType) {
    case InputAction.BothAxisStop:
      iObj.SetAxisValue(HeadingState.HeadingZero);
      iObj.SetVerticalAxisValue(UpDownState.ZERO);
      break;
    case InputAction.MoveUpLeft:
      iObj.SetVerticalAxisValue(UpDownState.UP);
      iObj.SetAxisValue(HeadingState.HeadingLeft);
      break;
    case InputAction.MoveUpRight:
      iObj.SetVerticalAxisValue(UpDownState.UP);
      iObj.SetAxisValue(HeadingState.HeadingRight);
      break;
    case InputAction.MoveDownLeft:
      iObj.SetVerticalAxisValue(UpDownState.DOWN);
      iObj.SetAxisValue(HeadingState.HeadingLeft);
      break;
    case InputAction.MoveDownRight:
      iObj.SetVerticalAxisValue(UpDownState.DOWN);
      iObj.SetAxisValue(HeadingState.HeadingRight);
      break;
    case InputAction.VerticalAxisDown:
      iObj.SetVerticalAxisValue(UpDownState.DOWN);
      break;
    case InputAction.VerticalAxisUp:
      iObj.SetVerticalAxisValue(UpDownState.UP);
      break;
    case InputAction.VerticalAxisStop:
      iObj.SetVerticalAxisValue(UpDownState.ZERO);
      break;
    case InputAction.NoButton:
      iObj.SetAxisValue(HeadingState.HeadingZero);
      break;
    case InputAction.AxisMovementLeft:
      iObj.SetAxisValue(HeadingState.HeadingLeft);
      break;
    case InputAction.AxisMovementRight:
      iObj.SetAxisValue(HeadingState.HeadingRight);
      break;
    case InputAction.AxisMovementStop:
      iObj.SetAxisValue(HeadingState.HeadingZero);
      break;
    case InputAction.AxisMovement:
      iObj.SetAxisValue(dir);
      break;
    case InputAction.Walk:
      iObj.SetButtonStatus(InputAction.Walk, true, dir);
      break;
    case InputAction.WalkLeft:
      iObj.SetButtonStatus(InputAction.Walk, true, HeadingState.HeadingLeft);
      break;
    case InputAction.WalkRight:
      iObj.SetButtonStatus(InputAction.Walk, true, HeadingState.HeadingRight);
      break;
    // Back-walking presses the button pointing away from dir, so the body moves backwards while
    // still facing the resolved heading.
    case InputAction.BackWalk:
      if(dir == HeadingState.HeadingLeft) {
        iObj.SetButtonStatus(InputAction.BackWalk, true, HeadingState.HeadingRight);
      }
      else {
        iObj.SetButtonStatus(InputAction.BackWalk, true, HeadingState.HeadingLeft);
      }
      break;
    // Both axes are zeroed before the wonkie starts, so the body stands still while it plays for
    // the given seconds.
    case InputAction.Wonkie:
      iObj.SetAxisValue(HeadingState.HeadingZero);
      iObj.SetVerticalAxisValue(UpDownState.ZERO);
      bodyController.showWonkie(seconds, 0, wonkieID);
      break;      
    // A dash also sets AxisRawDash to 1 alongside the button press, which the default branch does
    // not do.
    case InputAction.DashButton:
        iObj.SetButtonDown(ActionType, 1, HeadingState.HeadingZero, UpDownState.ZERO);
        iObj.AxisRawDash = 1f;
        break;
    // Every other action is sent as a single button-down with neutral axes.
    default:
      iObj.SetButtonDown(ActionType, 1, HeadingState.HeadingZero, UpDownState.ZERO);
      break;
    }

    return relativeMovement;
  }

  public bool DoingStealthAwareness {
    get { return _doingStealthAwareness; }
    set { _doingStealthAwareness = value; }
  }

  /// <summary>
  /// Marks the enemy as busy and runs stealthAwarenessProcess by name, so StopCoroutine with the
  /// same name can cancel it.
  /// </summary>
  public void doStealthAwareness() {
    _doingStealthAwareness = true;
    StartCoroutine("stealthAwarenessProcess");
  }
  
  /// <summary>
  /// Takes input away from the player, freezes this enemy, waits 1.5 seconds, plays the configured
  /// wonkie for StealthAwarenessWonkieTime, then moves the player to the encounter's stealth
  /// position and ends the encounter before giving control back.
  /// </summary>
  private IEnumerator stealthAwarenessProcess() {
    EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
    EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
    EncounterController.Instance.ThePlayerController.IObj.ResetController();
    float seconds = 0f;
    sendToInput(InputAction.BothAxisStop);

    // Time is counted as fixed steps rather than read from a clock. With a 0.02 step, the 1.5
    // second wait takes 75 physics steps.
    while(true) {
      if(seconds >= 1.5f) {
        break;
      }

      yield return new WaitForFixedUpdate();
      seconds += Time.fixedDeltaTime;
    }

    sendToInput(InputAction.Wonkie, StealthAwarenessWonkieTime, false, ActionHeading.HaciaRandall, StealthAwarenessWonkieID);
    seconds = 0f;

    while(true) {
      if(seconds >= StealthAwarenessWonkieTime) {
        break;
      }

      yield return new WaitForFixedUpdate();
      seconds += Time.fixedDeltaTime;
    }

    // The player is moved before endEncounter runs and only gets device input back afterwards.
    // ResetController clears any input that was queued while control was off.
    EncounterController.Instance.ThePlayerController.transform.position = EncounterController.Instance.currentEncounterObject.StealthPositionForEncounter.position;
    EncounterController.Instance.endEncounter(EncounterController.Instance.currentEncounterObject.EncounterId, false, false);
    EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = true;
    EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = true;
    EncounterController.Instance.ThePlayerController.IObj.ResetController();
  }

  public int AccelerationToFrames(InputAction action) {
    float v = 0;
    float Deceleration = 0;

    // BackDash uses run speed with the jump deceleration. Any unlisted action leaves v at zero, so
    // the result is 0 frames.
    switch(action) {
    case InputAction.AxisMovement:
    case InputAction.AxisMovementLeft:
    case InputAction.AxisMovementRight:
      v = bodyController.MaxSpeed;
      Deceleration = bodyController.DecelerationRun;
      break;
    case InputAction.Walk:
    case InputAction.WalkLeft:
    case InputAction.WalkRight:
      v = bodyController.MaxSpeedWalk;
      Deceleration = bodyController.DecelerationWalk;
      break;
    case InputAction.BackWalk:
      v = bodyController.MaxSpeedBackWalk;
      Deceleration = bodyController.DecelerationBackWalk;
      break;
    case InputAction.BackDash:
      v = bodyController.MaxSpeed;
      Deceleration = bodyController.DecelerationJump;
      break;
    }

    // The speed cancels out, so this is 1 / (fixedDeltaTime * Deceleration) rounded up. For
    // example, a 0.02 s step with a deceleration of 5 gives 10 frames. Actions not listed do not
    // move the body and need no frames.
    int frames = v == 0 ? 0 : Mathf.CeilToInt(Mathf.Abs(-v / (v * Time.fixedDeltaTime) / Deceleration)); // N Frames que tarda en decelerar
    return frames;
  }

  /// <summary>
  /// Models stopping as a speed that drops by one equal step per frame over n frames, so the
  /// distance scales with the triangular number n(n+1)/2.
  /// </summary>
  public float DistanceForDeceleration(InputAction action) {
    float v = 0;
    float Deceleration = 0;
    int n = AccelerationToFrames(action);

    // For example, 10 frames becomes 55. The division is on integers, and n(n+1) is always even,
    // so nothing is lost.
    n = (n * (n + 1)) / 2;

    var delta = Time.fixedDeltaTime;
    float dist = 0f;

    switch(action) {
    case InputAction.AxisMovement:
    case InputAction.AxisMovementLeft:
    case InputAction.AxisMovementRight:
      v = bodyController.MaxSpeed;
      Deceleration = bodyController.DecelerationRun;
      break;
    case InputAction.Walk:
    case InputAction.WalkLeft:
    case InputAction.WalkRight:
      v = bodyController.MaxSpeedWalk;
      Deceleration = bodyController.DecelerationWalk;
      break;
    case InputAction.BackWalk:
      v = bodyController.MaxSpeedBackWalk;
      Deceleration = bodyController.DecelerationBackWalk;
      break;
    case InputAction.BackDash:
      v = bodyController.MaxSpeed;
      Deceleration = bodyController.DecelerationJump;
      break;
    }

    // Worked example: v 10, deceleration 5 and a step of 0.02 give 10 frames, then 55, then 10 × 5
    // × 0.02 × 55 × 0.02 = 1.1 units. Actions without a case give zero.
    dist = v * Deceleration * delta * n * delta;
    return dist;
  }

  /// <summary>
  /// Divides distance by run speed and rounds up, with no time step involved. For example, distance
  /// 7 at speed 3 gives 3.
  /// </summary>
  public int FramesForDistance(float distance) {
    float speed = bodyController.MaxSpeed;
    int frames = Mathf.CeilToInt(distance / speed);
    return frames;
  }

  /// <summary>
  /// Multiplies the action's top speed by the frame count. BackDash and other unlisted actions have
  /// no case here, so they give 0.
  /// </summary>
  public float DistanceForFrames(InputAction action, int frames) {
    float speed = 0;

    switch(action) {
    case InputAction.AxisMovement:
    case InputAction.AxisMovementLeft:
    case InputAction.AxisMovementRight:
      speed = bodyController.MaxSpeed;
      break;
    case InputAction.Walk:
    case InputAction.WalkLeft:
    case InputAction.WalkRight:
      speed = bodyController.MaxSpeedWalk;
      break;
    case InputAction.BackWalk:
      speed = bodyController.MaxSpeedBackWalk;
      break;
    }

    float dist = speed * frames;
    return dist;
  }

  /// <summary>
  /// For example, t = 0 gives b, t = d gives b + c, and t = d/2 gives about b + 0.707c.
  /// </summary>
  private float easeOutSine(float t, float b, float c, float d) {
    // sinusoidal easing out - decelerating to 0 velocity
    return c * Mathf.Sin(t / d * (Mathf.PI / 2)) + b;
  }

  /// <summary>
  /// Adds up the eased fall speed times one fixed step for each frame, so it gives the distance
  /// covered in the first frames of a downward jump. The speed rises from 0 toward DwSpeed over
  /// timeJumpDw.
  /// </summary>
  public float DistanceForFramesDown(int frames) {
    float dist = 0f;
    float currentTime = 0f;
    float start = 0f;
    float end = bodyController.DwSpeed;
    float total = bodyController.timeJumpDw;

    float value = 0f;

    // Time is advanced after each sample, so the first frame samples t = 0 and adds nothing. A
    // frames value of zero or less returns 0.
    for(int i = 1; i <= frames; i++) {
      value = easeOutSine(currentTime, start, end - start, total);
      value *= Time.fixedDeltaTime;
      dist += value;
      currentTime += Time.fixedDeltaTime;
    }

    return dist;
  }

  /// <summary>
  /// The climb lasts Partes frames, and each frame moves one distStep less than the frame before.
  /// The altitude after k frames is therefore distTotal minus distStep times the triangular number
  /// of the frames still left.
  /// </summary>
  public float AltitudeFromFramesOnJump(int frames) {
    float alt = 0;

    float step = Time.fixedDeltaTime;
    float velocity = bodyController.jumpSpeed;
    float Luz = bodyController.timeJumpUp;

    // The cast truncates. For example, a timeJumpUp of 0.09 with a 0.02 step gives 4 parts.
    int Partes = (int)(Luz / step);

    float distStep = velocity * step / Partes;
    float distTotal = distStep * ((Partes * (Partes + 1)) / 2);

    // A frame count above Partes skips the loop and returns 0.
    if(frames <= Partes) {
      for(int i = Partes; i >= 0; i--) {
        // Worked example: Partes 4 and distStep 1 give distTotal 10. For frames 1 the loop stops
        // at i = 3, so alt = 10 − 6 = 4. For frames 2 it stops at i = 2, so alt = 10 − 3 = 7,
        // showing each frame climbs less.
        alt = distStep * ((i * (i + 1)) / 2);
        alt = distTotal - alt;

        if(frames == Partes - i) {
          break;
        }
      }
    }

    return alt;
  }

  /// <summary>
  /// Gives the fewest climb frames whose height is strictly above altitude, and hands back the full
  /// climb length through totalFramesSalto. It uses the same model as AltitudeFromFramesOnJump.
  /// </summary>
  public int FramesToMantainJump(float altitude, ref int totalFramesSalto) {
    float step = Time.fixedDeltaTime;
    float velocity = bodyController.jumpSpeed;
    float Luz = bodyController.timeJumpUp;

    int Partes = (int)(Luz / step);
    totalFramesSalto = Partes;

    float distStep = velocity * step / Partes;
    float distTotal = distStep * ((Partes * (Partes + 1)) / 2);
    float totalDist = 0;

    int frames = 0;

    // If the whole climb cannot exceed altitude, the result stays 0. Worked example with Partes 4
    // and distStep 1: for altitude 5, i = 4 gives 0 and i = 3 gives 4, then i = 2 gives 7 > 5, so
    // the result is 2 frames.
    if(distTotal > altitude) {
      for(int i = Partes; i >= 0; i--) {
        totalDist = distStep * ((i * (i + 1)) / 2);
        totalDist = distTotal - totalDist;

        if(totalDist > altitude) {
          frames = Partes - i;
          break;
        }
      }
    }

    return frames;
  }

  public void CambiaZCajas(bool cambiaAHostil = false) {
    // The old z values are saved before any change. The hurt box parent's z goes into
    // InvertedHitBoxZ, and the hit box parent's z goes into InvertedHurtBoxZ.
    InvertedHitBoxZ = bodyController.myHurtBox.transform.parent.position.z;
    InvertedHurtBoxZ = bodyController.triggerHitBox.transform.parent.position.z;

    Vector3 tempHurt = bodyController.myHurtBox.transform.parent.position;
    Vector3 tempHit = bodyController.triggerHitBox.transform.parent.position;

    // With false, the boxes get the enemy tags and z depths, and the hit box reacts to the
    // player's hurt box.
    if(!cambiaAHostil) {
      tempHurt.z = -0.2f;
      tempHit.z = -0.6f;
      bodyController.myHurtBox.transform.parent.position = tempHurt;
      bodyController.triggerHitBox.transform.parent.position = tempHit;
      bodyController.myHurtBox.tag = "EnemyHurtBox";
      bodyController.triggerHitBox.tag = "EnemyHitBox";
      bodyController.triggerHitBox.GetComponent<hitBox_a_randall>().TagToReact = "hurtBoxRandall";
    }
    else {
      tempHurt.z = -0.6f;
      tempHit.z = -0.2f;
      bodyController.myHurtBox.transform.parent.position = tempHurt;
      bodyController.triggerHitBox.transform.parent.position = tempHit;
      bodyController.myHurtBox.tag = "hurtBoxRandall";
      bodyController.triggerHitBox.tag = "hitBoxRandall";
      bodyController.triggerHitBox.GetComponent<hitBox_a_randall>().TagToReact = "EnemyHurtBox";
    }
  }

  public bool InterrumpePosesionMental {
    set { _interrumpePosesionMental = value; }
  }

  public int currentTotalFrames {
    set { _currentTotalFrames = value; }
  }

  public int totalFrames {
    get { return _totalFrames; }
  }

  public Vector3 posInicialMareo0 {
    set { _posInicialMareo0 = value; }
  }

  public Vector3 posFinalMareo0 {
    set { _posFinalMareo0 = value; }
  }

  public bool MareoMentalPermanente {
    get { return _mareoMentalPermanente; }
    set { _mareoMentalPermanente = value; }
  }

  public bool BarraMentalPausada {
    get { return _barraMentalPausada; }
    set {
      if(_mareoMentalPermanente) {
        _barraMentalPausada = true;
      }
      else {
        _barraMentalPausada = value;
      }
    }
  }

  public bool MovingFromIdleToControlled {
    get { return _movingFromIdleToControlled; }
  }

  /// <summary>
  /// Runs a whole possession window. It activates an idle enemy first, moves it to the controlled
  /// list, fills the HUD bar with PosesionMaxFrames, disables the proximity sensors, and counts
  /// down one unit per unpaused physics step. It then hands over to the stun and returns the enemy
  /// to the normal list.
  /// </summary>
  private IEnumerator timerForMindControl() {

    // An idle enemy is first switched to EnemyActive and given one physics step to react.
    // Meanwhile MovingFromIdleToControlled reads true.
    if(generalState == AwarenessLevel.Idle) {
      _movingFromIdleToControlled = true;
      SetGeneralState(AwarenessLevel.EnemyActive);
      yield return new WaitForFixedUpdate();
    }

    EncounterController.Instance.MoveEnemyToControlledList(gameObject);
    SenialeticaMareo.SetActive(true);

    Vector3 posInicialMareo = _posInicialMareo0;
    Vector3 posFinalMareo = _posFinalMareo0;
    posInicialMareo.y += 0.4f;
    posFinalMareo.y += 0.5f;

    int framesMovMareo = 45;
    int i = 0;
    bool goingUp = false;
    Vector3 pos1 = new Vector3();
    Vector3 pos2 = new Vector3();

    _currentTotalFrames = 0;
    _interrumpePosesionMental = false;

    // The bar starts full, so possession lasts PosesionMaxFrames unpaused physics steps. For
    // example, 300 frames at a 0.02 step is 6 seconds.
    _barraControlMental = RandallHUDFrame.Instance.ObjetoBarras.BarraControlMental;
    _totalFrames = (int)RandallHUDFrame.Instance.ObjetoBarras.PosesionMaxFrames;
    _barraControlMental.MaxValue = _totalFrames;
    _barraControlMental.CurrentMaxValue = _totalFrames;
    _barraControlMental.CurrentValue = (int)RandallHUDFrame.Instance.ObjetoBarras.PosesionMaxFrames;

    RandallHUDFrame.Instance.ObjetoBarras.ShowPosesionBar();
    ControlledEnemyController.RegisterEnemy(this);
    _behaviourComponent.setEnemigoMareado(true);
    // Proximity sensors stay off while the enemy is stunned. wonkieRegresaMareo turns back on only
    // those flagged ActivarAlFinalizarComportamiento and not InterrumpirCombo.
    int totProx = _proximitySensorCollection.Count;

    for(int a = 0; a < totProx; a++) {
      _proximitySensorCollection[a].gameObject.SetActive(false);
    }

    _movingFromIdleToControlled = false;

    while(true) {
      yield return new WaitForFixedUpdate();

      // While paused, nothing advances: not the bar, the frame count or the marker, and the
      // interrupt flag is not checked either.
      if(!_barraMentalPausada) {
        _currentTotalFrames++;
        _barraControlMental.RemoveFromCurrentValue(1);

        if(_barraControlMental.CurrentValue <= 0 || _interrumpePosesionMental) {
          // If the player is driving this body, the behaviour component is stopped and direct
          // control released before FinishEnemy runs. The player is also dismounted if still
          // mounted.
          if(bodyController.PLAYERCONTROLLED) {
            _behaviourComponent.enabled = false;
            SetDirectControl(false);
            EncounterController.Instance.TheEnemyController = null;

            if(EncounterController.Instance.ThePlayerController.randyInPosesion) {
              EncounterController.Instance.ThePlayerController.Desmonta(4);
            }
          }

          ControlledEnemyController.FinishEnemy(this);
          _behaviourComponent.setEnemigoMareado(false);
          _canBeControlled = false;
          break;
        }

        // The stun marker is hidden while the enemy is under mind control.
        if(_enemyUnderMindControl && SenialeticaMareo.activeSelf) {
          SenialeticaMareo.SetActive(false);
        }

        // The marker bobs between the two heights. Each leg runs i from 0 to 45 inclusive, which
        // is 46 steps with lerp t going from 0 to 1, and then the direction flips.
        if(i == 0) {
          goingUp = !goingUp;

          if(goingUp) {
            pos1 = posInicialMareo;
            pos2 = posFinalMareo;
          }
          else {
            pos1 = posFinalMareo;
            pos2 = posInicialMareo;
          }
        }

        SenialeticaMareo.transform.localPosition = Vector3.Lerp(pos1, pos2, i / (float)framesMovMareo);
        i++;

        if(i > framesMovMareo) {
          i = 0;
        }
      }
    }

    // This cleanup runs only after the loop breaks. The enemy is moved back to the normal list
    // last, after the stun has started.
    SenialeticaMareo.SetActive(false);
    RandallHUDFrame.Instance.ObjetoBarras.HidePosesionBar();
    WonkieDespuesDeMareo();
    _enemyUnderMindControl = false;
    EncounterController.Instance.MoveEnemyToNormalList(gameObject);
  }

  /// <summary>
  /// Behaviour stays off until wonkieRegresaMareo finishes the stun.
  /// </summary>
  private void WonkieDespuesDeMareo() {
    _behaviourComponent.enabled = false;
    StartCoroutine("wonkieRegresaMareo");
  }

  private IEnumerator wonkieRegresaMareo() {
    float seconds = 0;
    int frames = 0;
    bodyController.cancelWonkie();

    // If a hit reaction is playing, the stun waits for it to end. Otherwise it waits exactly two
    // physics steps.
    if(bodyController.reactionActive) {
      while(bodyController.reactionActive) {
        yield return new WaitForFixedUpdate();
      }

      _behaviourComponent.enabled = false;
    }
    else {
      while(true) {
        if(frames == 2) {
          break;
        }

        yield return new WaitForFixedUpdate();
        frames++;
      }
    }

    sendToInput(InputAction.Wonkie, SegundosWonkie, false, ActionHeading.HaciaRandall, WonkieDespuesDeMareoID);

    // The wait stops early without turning behaviour back on if the enemy enters Reacting. After
    // SegundosWonkie have passed, it re-enables behaviour, restores the flagged proximity sensors
    // and sets EnemyActive.
    while(true) {
      if(generalState == AwarenessLevel.Reacting) {
        break;
      }

      if(seconds >= SegundosWonkie) {
        _behaviourComponent.enabled = true;
        int totProx = ProximitySensorCollection.Count;

        for(int a = 0; a < totProx; a++) {
          if(ProximitySensorCollection[a].ActivarAlFinalizarComportamiento && !ProximitySensorCollection[a].InterrumpirCombo) {
            ProximitySensorCollection[a].gameObject.SetActive(true);
          }
        }

        SetGeneralState(AwarenessLevel.EnemyActive);
        break;
      }

      yield return new WaitForFixedUpdate();
      seconds += Time.fixedDeltaTime;
    }
  }

  /// <summary>
  /// The guards are checked in order: a shielded or uncontrollable enemy ignores the call, a
  /// lavaman only raises LavamanAction, and an enemy set to die directly goes straight to Die. Only
  /// an enemy that passes all four starts the possession timer.
  /// </summary>
  public void StartTimerForControl(float SegundosMareo = 0) {
    if(EnemigoConEscudo) {
      return;
    }

    if(CantBeControlled) {
      return;
    }

    if(bodyController.isLavaman) {
      _lavamanAction = true;
      return;
    }

    if(DieDirectlyNoMindControl) {
      Die();
      return;
    }
    
    _canBeControlled = true;
    StartCoroutine("timerForMindControl");
  }

  /// <summary>
  /// An EnemigoRandallViejo enemy never dies through here. CanDie works as a latch: it is set as
  /// DieProcess starts, so repeated calls do nothing until DieProcess or RemoveFromEncounter clears
  /// it.
  /// </summary>
  public void Die() {
    if(MyClass == EnemyClass.EnemigoRandallViejo) {
      return;
    }

    if(!CanDie) {
      StartCoroutine("DieProcess");
      CanDie = true;
    }
  }

  /// <summary>
  /// Marks the enemy dead and removes it right away, with no death presentation and without
  /// DieProcess.
  /// </summary>
  public void DieSpecial() {
    _isDead = true;
    ControlledEnemyController.FinishEnemy(this);
    EncounterController.Instance.RemoveEnemyFromEncounter(gameObject);
  }

  public Vector3 MuerteAnimadaPosOriginal {
    set { _muerteAnimadaPosOriginal = value; }
  }

  public bool DyingProcessStarted {
    get { return _dyingProcessStarted; }
    set { _dyingProcessStarted = value; }
  }

  public bool OnDeathWaitForgrounded {
    set { _onDeathWaitForGrounded = value; }
  }

  /// <summary>
  /// The body is made invincible first so it cannot be hit again while the death sequence waits.
  /// </summary>
  private IEnumerator DieProcess() {
    bodyController.IsInvencible = true;
    int esperaEspecial = 0;

    // While a physics interaction angle is being chosen, death is held back for at most 6 physics
    // steps.
    if(bodyController.selecAngleInteraccionFisica) {
      while(esperaEspecial < 6) {
        // The wait ends early once selecAngleInteraccionFisica is cleared.
        if(!bodyController.selecAngleInteraccionFisica) {
          break;
        }

        yield return new WaitForFixedUpdate();
        esperaEspecial++;
      }
    }

    // A possessed body first dismounts the player, and the death waits until the dismount has
    // finished.
    if(bodyController.PLAYERCONTROLLED) {
      if(EncounterController.Instance.ThePlayerController.randyInPosesion) {
        EncounterController.Instance.ThePlayerController.Desmonta(4);
      }

      while(EncounterController.Instance.ThePlayerController.randyInPosesion) {
        yield return new WaitForFixedUpdate();
      }
    }

    // Before a presentation is picked, ResetDeathAnimations puts the animated death object back
    // under the body.
    _dyingProcessStarted = true;
    ResetDeathAnimations();

    // The explosion saves its parent and local position in ExplosionContenedor before moving under
    // EncounterController, so it can be put back later.
    if(ObjetoMuerteExplosion != null) {
      bodyController.audios.playSound(bodyController.audios._audioExplosionMuerte.nameAudio, true);
      Debug.Log(">>>>>>>>>>>>>>   HACIENDO EXPLOSION   <<<<<<<<<<<<<<<<<<<<");
      ObjetoMuerteExplosion.GetComponent<ExplosionContenedor>().OriginalParent = ObjetoMuerteExplosion.transform.parent;
      ObjetoMuerteExplosion.GetComponent<ExplosionContenedor>().OriginalPosition = ObjetoMuerteExplosion.transform.localPosition;
      ObjetoMuerteExplosion.gameObject.SetActive(true);
      ObjetoMuerteExplosion.transform.parent = EncounterController.Instance.transform;
      ObjetoMuerteExplosion.InitBreak();
    }
    else if(bodyController.isRecolector) {
      // The special death types move ObjetoMuerteAnimada under EncounterController and flip its x
      // scale against the body's direction. The carcelero, lavaman and punk variants also remove
      // the enemy from the encounter at once.
      ObjetoMuerteAnimada.transform.parent = EncounterController.Instance.transform;
      Vector3 _scale = new Vector3(bodyController.direction * -1, 1f, 1f);
      ObjetoMuerteAnimada.transform.localScale = _scale;
      ObjetoMuerteAnimada.SetActive(true);
    }
    else if(bodyController.isCarcelero) {
      ObjetoMuerteAnimada.transform.parent = EncounterController.Instance.transform;
      Vector3 _scale = new Vector3(bodyController.direction * -1, 1f, 1f);
      ObjetoMuerteAnimada.transform.localScale = _scale;
      ObjetoMuerteAnimada.SetActive(true);
      RemoveFromEncounter();
    }
    else if(bodyController.isLavaman) {
      ObjetoMuerteAnimada.transform.parent = EncounterController.Instance.transform;
      // The lavaman death object is drawn at 0.77 scale instead of 1.
      Vector3 _scale = new Vector3(bodyController.direction * 0.77f, 0.77f, 1);
      ObjetoMuerteAnimada.transform.localScale = _scale;
      ObjetoMuerteAnimada.SetActive(true);
      RemoveFromEncounter();
    }
    else if(bodyController.isChicaPunk) {
      ObjetoMuerteAnimada.transform.parent = EncounterController.Instance.transform;
      Vector3 _scale = new Vector3(bodyController.direction * -1f, 1f, 1f);
      ObjetoMuerteAnimada.transform.localScale = _scale;
      ObjetoMuerteAnimada.SetActive(true);
      RemoveFromEncounter();
    }
    else {
      // Every other body type plays its own death, waiting for ground contact only if
      // OnDeathWaitForgrounded was left true.
      bodyController.EnemyDies(_onDeathWaitForGrounded);
    }

    _isDead = true;
    ControlledEnemyController.FinishEnemy(this);

    // Recolector, volante and spider enemies are removed from the encounter. All others enter
    // Dying, have their input and behaviour shut down, lose every coroutine on this component, and
    // get CanDie reset.
    if(bodyController.isRecolector || bodyController.isVolante || bodyController.isSpider) {
      EncounterController.Instance.RemoveEnemyFromEncounter(gameObject);
    }
    else {
      SetGeneralState(AwarenessLevel.Dying);
      bodyController.IObj.StopBothAxis();
      bodyController.IObj.ResetController();
      BehaviourComponent.ShutDownSystems();
      StopAllCoroutines();
      CanDie = false;
    }

    yield return null;
  }

  /// <summary>
  /// Plays the death sound and shows a pooled EfectoMuerteAlma effect at the body's world position,
  /// set through localPosition.
  /// </summary>
  public void PlayDeathAnimation() {
    StartCoroutine(PlayDeathAnimationWait());
  }

  private IEnumerator PlayDeathAnimationWait() {
    bodyController.audios.playSound(bodyController.audios._audioExplosionMuerte.nameAudio, true);
    GameObject efecto = Singleton<PoolFXManager>.Instance.GetPooledObject("EfectoMuerteAlma");
    efecto.transform.localPosition = bodyController.transform.position;
    efecto.SetActive(true);
    yield return null;
  }

  /// <summary>
  /// Clearing CanDie lets Die start a new DieProcess if this enemy is reused.
  /// </summary>
  public void RemoveFromEncounter() {
    EncounterController.Instance.RemoveEnemyFromEncounter(gameObject);
    CanDie = false;
  }

  /// <summary>
  /// Undoes the re-parenting done in DieProcess, putting the animated death object back under the
  /// body's _randall transform at the saved local position.
  /// </summary>
  public void ResetDeathAnimations() {
    if(ObjetoMuerteAnimada != null) {
      ObjetoMuerteAnimada.SetActive(false);
      ObjetoMuerteAnimada.transform.parent = bodyController._randall.transform;
      ObjetoMuerteAnimada.transform.localPosition = _muerteAnimadaPosOriginal;
    }
  }
}
