/*
 * Holds the state of one character behaviour: progression switches, references to scene objects
 * and gauges, flags that mark it as an enemy, a boss or one of several enemy kinds, and tunable
 * speeds, timers and frame counts for running, jumping, dashing, ledge grabs, wall runs, grabs and
 * hit reactions, plus many per-frame flags. Nearly every member is a field. The members with
 * bodies are property wrappers over those fields, the grab-flag pair and Awake. Awake only runs
 * asignacionObjetos, so that routine runs when Unity first wakes the component, before its Start.
 * For serialized public fields, values saved in the Inspector replace the initializers written
 * here, while [NonSerialized] fields keep their code defaults.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System;

public partial class randallCharacterController : MonoBehaviour {
	
	#region --------------------
	#region Variables para el progreso del juego
	//Scripted progress variables
	[Header("---------------------")]
	[Header("Variables para el progreso del juego")]
	public bool 	hasWallCollision;  //Wall Jump
	/// <summary>
	/// Like hasWallCollision, these are plain public bools, so the Inspector or any script holding
	/// this component can switch each ability on its own.
	/// </summary>
	public bool 	hasMentalPunch;    //Mind Control
	public bool 	hasPuppet;         //Possession
	public bool 	hasSpecials;       //Special Commands

	//Is it a simple enemy? 
	private bool			_thisIsAnEnemy;
	//Is it a boss?	
	private EnemyStateControllerBase _myBotController;
	#endregion
	#endregion

#region --------------------
    #region Objetos Autoasignados
	//Busqueda de componentes automatica
	[Header("Objetos Autoasignados")]
	[Header("---------------------")]
    private fight _fightComponent;
    public GameObject _randall; //Randy's Object (?)
    public GameObject animaPosesion;


    //Effects of the receiving the effect of the referenced elements
    public List<GameObject> reaccion_electricidad_FX;
    /// <summary>
    /// The reaction effects are declared in pairs: an object list and a float list for each of
    /// electricity, poison, fire and smoke. The two lists of a pair are separate objects, so
    /// editing one leaves its partner unchanged.
    /// </summary>
    public List<float> reaccion_electricidad_FX_rate;
    public List<GameObject> reaccion_veneno_FX;
    public List<float> reaccion_veneno_FX_rate;
    public List<GameObject> reaccion_fuego_FX;
    public List<float> reaccion_fuego_FX_rate;
    public List<GameObject> reaccion_humo_FX;
    public List<float> reaccion_humo_FX_rate;


    //Front Objects
    public GameObject limitArea;
    /// <summary>
    /// limitArea and limitAreaPasive are two independent references, and neither is set in this
    /// class's declarations. Both stay null until the Inspector or code assigns them.
    /// </summary>
    public GameObject limitAreaPasive;
    public GameObject randyLuz;
    public GameObject efectoRayosStun;
    public GameObject hitterWall;
    public GameObject hitterInteraccionFisica;
    public GameObject triggerHitBox;
    public GameObject triggerHitBoxPound;
    public Animator anim;	
    //FX Object for Ledge Grab and Jump
    public GameObject hitterLedge;
    //Hurt Box
    public GameObject myHurtBox;   
    public GameObject FXGolpes;

    //Links to Health and Ignore Plats Bars
    public Barra LifeGauge;
    /// <summary>
    /// This field is public and is also wrapped by the MentalGauge property, so writes through
    /// either name change the same gauge reference.
    /// </summary>
    public Barra _mentalGauge;


    public bool recolector;
    public GameObject _AreaWallCollsion;
    public CharacterController controller;

    public GameObject AnimationObject;
	public GameObject MindFxReaction;
    private GameObject hurtA;
	private GameObject triggerHurtBox;
    public hitBox_a_randall triggerhitBoxCode;






    //Boss Objects
	public bool isBoss;
	/// <summary>
	/// myBossReaction is private and has no initializer, so it stays null until code in this class
	/// assigns it, whatever isBoss is set to.
	/// </summary>
	private bossReactionController myBossReaction;



    //Movimientos--
    public bool CanDoubleJump;
    /// <summary>
    /// JumpCounter has no initializer and starts at 0 for each new component.
    /// </summary>
    private int JumpCounter;
	private bool superMaxSpeed;
	/// <summary>
	/// MaxSpeedNeg and MaxSpeedPos are public but [NonSerialized], so Unity neither shows nor saves
	/// them. They start at 0 on every load and hold a value only after code assigns one.
	/// </summary>
	[NonSerialized]
	public float MaxSpeedNeg;
	 [NonSerialized]
	public float MaxSpeedPos;
	#endregion
	#endregion

#region -------------------- OLD VARIABLES (?)
    #region "Nuevas velocidades"
    #region -------------------
    #region Velocidades / Aceleraciones / Desaceleraciones
	
	[Header("Velocidades / Aceleraciones / Desaceleraciones")]
	[Header("---------------------")]
	public float MaxSpeed;


	//Dash
    private bool recoveryNoCancelable;
    private float currentTimeToCancelRecovery;
    /// <summary>
    /// timeToCancelRecovery defaults to 3 and is serialized. currentTimeToCancelRecovery is private
    /// with no initializer, so it starts at 0.
    /// </summary>
    public float timeToCancelRecovery = 3f;
    public float timeDashRecovery;
    public float DashCancelTimePenal;
    public bool dashSostenido;
    public float minTimeDash;
    public bool cancelDashIfHitAnEnemy;
    #endregion
	#endregion
    #endregion
    #region "Enemigos"
    #region -------------------
    #region "Diferencias para enemigos"
    //Mutually exclusive.
    //Types of Enemy
    [Header("Diferencias para enemigos")]
    [Header("---------------------")]
    public bool isLavaman;
    /// <summary>
    /// Each enemy kind is an independent bool. The exclusivity stated above is not enforced by
    /// these declarations, so several can be ticked at once in the Inspector.
    /// </summary>
    public bool isVolante;
    public bool isMinero;    
    public bool isGroudedVolante;
	public bool isSpider;
    public bool isRecolector;
	public bool isMino;
    public bool isCarcelero;
 	public bool isTribal;
    public bool spiderUnderGround;
    public bool isChangoProyectil;
    public bool isChicaPunk;
 
    #endregion
    #endregion
    #endregion

#endregion

#region --------------------
    #region Reacciones
    /// - Golpes en TIEMPO DE HITSTOP
    [NonSerialized]
    [Header("---------------------")]
    public bool hitStop;
    /// <summary>
    /// hitStop and preHitStop are [NonSerialized] and always start false. hitGrab and the two side
    /// flags are serialized, so a value saved in the Inspector becomes their starting state. The
    /// side flags keep their names as written, hitOtherGuyLeft and hitOtherGuiRight.
    /// </summary>
    public bool hitGrab;
    public bool hitOtherGuyLeft;
    public bool hitOtherGuiRight;
    [NonSerialized]
    public bool preHitStop;

    public PeleaReacciones peleaReaccion;

    /// <summary>
    /// MaxVelRunOriginal is private and read only through getMaxVelRunOriginal. Until code assigns
    /// it, that getter returns 0.
    /// </summary>
    private float MaxVelRunOriginal;
    private int delayToStand;

    private bool changeDirectionResbalonActive;
    #endregion
    #endregion

	#region --------------------
	#region "Inputs Y Bools Frame a Frame(Pon bools privadas vez que funcione)"
	public float directionRandy;
	public InputControlObject IObj = new InputControlObject();
	/// <summary>
	/// velMaxFrenado is negative by default (-30), unlike the positive maximum speeds declared
	/// elsewhere. Any code that swaps the sign or compares magnitudes must keep this in mind.
	/// </summary>
	public float velMaxFrenado = -30f;


    /// <summary>
    /// keys is a non-generic ArrayList, so its elements come back typed as object and need casts
    /// when read.
    /// </summary>
    public ArrayList keys = new ArrayList();

    /// <summary>
    /// ListaGolpes is created with exactly 21 slots. If it is serialized, a length saved in the
    /// Inspector replaces that size.
    /// </summary>
    public AnimasFrames[] ListaGolpes = new AnimasFrames[21];

    public bool jumpActive;
    public bool releaseJumpActive;
    public bool jumpFalling;

    /// <summary>
    /// isGrounded and isGroundedInverted are two separate public flags. Neither is computed from
    /// the other here, so whatever sets them has to keep them consistent.
    /// </summary>
    public bool isGrounded;
    public bool isGroundedInverted;
    public bool jumpParkour;
    public bool jumpParkourVertical;
    public bool ledgeGrabbed;
    public bool parkoursActive;
	/// <summary>
	/// CanParkour is public and is also wrapped by the lowercase canParkour property. Both names
	/// read and write this same bool.
	/// </summary>
	public bool CanParkour;
    public bool canParkourRise;
    public bool notCanParkour;



    private bool cancelLoopFrame;
    private float countInvokeFrame;
    private float timeElapsed;

    /// <summary>
    /// Acceleration and Deceleration are generic values with no initializer, so they start at 0.
    /// The run, jump, walk and back-walk variants further down are separate fields with their own
    /// defaults.
    /// </summary>
    public float Acceleration;
    public float Deceleration;

    private string collisionType;
	
    private bool canParkourTime;
	private float accumulatedTime;

    #endregion
	#endregion
	#region --------------------
	#region "Variables de movimiento"

    public float acc;
    public float accY;
    /// <summary>
    /// SpeedX and SpeedY share one declaration but are independent public floats, both starting at
    /// 0.
    /// </summary>
    public float SpeedX, SpeedY;
    public float SpeedXGolpes;


    private bool _hitSides;
    private bool _newHitSides;

    private string nameCollision;






    private bool stopUpJump;

    private bool noMinJump;

    private int countPV;
    
    /// <summary>
    /// LedgeActive is a private Collider reference that stays null until code stores a ledge in it.
    /// </summary>
    private Collider LedgeActive;
    private bool HitterLedgeLive;
    private bool HitterLedgeDead;
    private hitterLedgeScript hitterLedgeCode; //Activates collision with a ledge
    public bool pauseGravity;


    private bool cancelDirection;
    private bool ledgeGrabbedTime;


    private float _axisHorizontal;
	private float _AxisVertical;
	/// <summary>
	/// _AxisVertical is also reached through the private _axisVertical property, so the two names
	/// refer to the same stored value.
	/// </summary>
	public float _axisAngle;
    private bool startAxis;


    private int statusRun;



    public bool accActive;
    public bool decActive;
    public bool accActiveY;
    public bool decActiveY;


    private bool preventLedge;


    /// <summary>
    /// The combo counters are private ints with no initializer, so each starts at 0 for every new
    /// component.
    /// </summary>
    private int countJabs;
    private int countJabsLow;
    private int countFierce;
    private int countFierceLow;
    private int countAirJabs;


    private bool jabsActive;



    private int countRNeutral;
    private int countRLow;
    private int countRU;



    /// <summary>
    /// The repeat permissions all default to false.
    /// </summary>
    private bool canRepeatJabLows;
    private bool canRepeatJabNeutrals;
    private bool canRepeatFierceLows;
    private bool canRepeatFierceNeutrals;


    public bool animaPreventMultiple;



    public bool changeAnima;

    public bool hitStrike;



    private int catTemp;


    #endregion
	#endregion
	#region --------------------
	#region "Dashs"
    private bool dashDwRecovery;
    /// <summary>
    /// timeDashDwNoGravity is set explicitly to 0, which is also the default for a float field.
    /// </summary>
    private float timeDashDwNoGravity = 0;


    private CameraSmoothFollow2D controlCam;

    public bool canLinkDash;
	public float startPosHop;


	public float currFrame;


    public Collider PisoDashExtra;

    private bool btnFierceActive;
    private bool btnUppercutActive;

    private bool limitHopY;

    /// <summary>
    /// The two intensity counters start at 0. LimiteIntensidadFUppercut and LimiteIntensidadLongRF,
    /// both 16 by default, are separate inspector values declared further down.
    /// </summary>
    private int intensidadFUppercut;
    private int intensidadLongRF;

    public bool rebotePorDash;
    private bool reboteX;
    private float dirTemp;
   

    // -Randy camina al primer piso si esta de plataforma
    private bool randyMoveToFloor;
    // -Randy se mueve a la pared si esta arriba del piso-
    private bool randyMovingToCorner;
    // -Cancelar Dasheo si Randy toca la pared

    private bool cancelCurrentDash;

    /// <summary>
    /// timeActivity and restartTime are public and serialized, so values saved in the Inspector
    /// become their starting state.
    /// </summary>
    public float timeActivity;
    public bool restartTime;
	public float timeDashActive;	
	public float timeDashDwActive;
    
#endregion
	#endregion
	#region --------------------
	#region "Wall Collision"
	private bool pushWall;
	private float dirPushWall;
	private bool pushAndPullActive;
	private bool pushAndPullRunning;
	private Transform objPushPull;
	private Rigidbody objPushOn;
    private bool timerCanParkourNoX;


    private bool timerVertical;


    //ledgeGrabType a publico para el control de animaciones segun si subes o bajas
    public float ledgeGrabType;

    public bool flipStand;
    private bool flipJump;
    private bool flipCrouch;

    /// <summary>
    /// axisDash is public while its companion newAxisDash and the fire-button flags below are
    /// private, so only axisDash can be set from the Inspector.
    /// </summary>
    public bool axisDash;

    private bool newAxisDash;

    private bool newAxisHop;

    private bool axisFire1;

    private bool newAxisFire1;

    private bool newAxisFire1Release;

    private bool crouchActive;

    private bool jumpOpuesto;


    private bool releasingLedge;

    #endregion
	#endregion
	#region --------------------
	#region "Impulsos"
	[Header("---------------------")]
	[Header("Impulsos")]
	public float jumpSpeed = 37f;
    /// <summary>
    /// The jump impulse speeds differ by style: 37 for jumpSpeed, 30 for parkour, 35 for vertical
    /// and impulse jumps, 25 for hops and 45 for the spider interaction. Each is serialized, so
    /// Inspector values override these numbers.
    /// </summary>
    public float jumpSpeedParkour = 30f;
    public float jumpSpeedVert = 35f;
	public float jumpSpeedImpul = 35f;
	public float jumpSpeedHop = 25f;
    public float jumpSpeedInteracionFisicaSpider = 45f;

	public bool _axisAngleActive;
	/// <summary>
	/// Each of these declarations creates two independent public bools, all starting false.
	/// </summary>
	public bool canVertImpulse, canParkImpulse;
	public bool vertImpulse, parkImpulse;
	private bool someJumpVert;

	/// <summary>
	/// _time and _oldTime are private floats that both start at 0.
	/// </summary>
	private float _time;
	private float _oldTime;



	public bool colisionUp, colisionDw;

	private bool movingToLedgePos;

	private bool cancelGrabbedTime;

	public bool _newHitSidesFull;

	private bool slopeHardActive;

    private bool _hitSlope;

    private bool notCanParkVert;
    private bool colWall;
    private bool colWallRise;
    private bool bufferNewJump, _dispatchNewJump, _stopDispatchJump;
    /// <summary>
    /// TimeBufferNewJump defaults to 0.3. The three buffer flags on the previous line are private
    /// and start false.
    /// </summary>
    public float TimeBufferNewJump = 0.3f;

    private bool changeDirInFrenado;
    private float DirInFrenado;
    private bool DirInFrenadoActive;
    private bool uploadToFloorLedgeActive;
    public bool reactionActive;
    private bool inFrenado;
    private int _runAnima;
    /// <summary>
    /// hitStopTime is an int, unlike the float second-based timers elsewhere in the class.
    /// </summary>
    private int hitStopTime;
    private bool stopMyAnima;
    private float xSpeedAnima;

    #endregion
	#endregion
	#region --------------------
	#region "Saltos"
    /// <summary>
    /// With the defaults, timeJumpRelease is 0.06 and factorJumpRelease is 0.2, a fifth.
    /// </summary>
    public float timeJumpRelease = 0.06f;
    public float factorJumpRelease = 0.2f;
    public float timeJumpDw = 0.4f;
    /// <summary>
    /// The rebound pair for a normal jump (0.55, 37) is separate from the parkour rebound pair
    /// (0.4, 30) declared just below.
    /// </summary>
    public float timeJumpUpRebote = 0.55f;
    public float jumpSpeedUpRebote = 37;
    public float timeJumpParkourUpRebote = 0.4f;
    public float jumpSpeedParkourRebote = 30;

    public float timeCanParkour = 0.1f;

    public float timeJumpUpVert = 0.4f;
    public float timeJumpUpImpul = 0.4f;
    /// <summary>
    /// 0.01667 is one sixtieth of a second, the duration of one frame at the FPS value of 60
    /// declared below.
    /// </summary>
    public float timeMinJumpParkourUp = 0.01667f;

    public float SpeedXRebote = 10; 
	#endregion
	#endregion
	#region --------------------
	#region "Other"

    #endregion
	#endregion
	#region "Variables Privadas"
	#region --------------------
	#region "Fijas" //En sí es decir que la velocidad es igual en la consola que en la computadora, no que dependa del juego.
    /// <summary>
    /// FPS is 60 while fixedFrameTime is 0.02, which is a 50-per-second step. The two values are
    /// independent, so changing one does not adjust the other.
    /// </summary>
    private float FPS = 60;
    private ArrayList Golpes = new ArrayList();
	public bool followCamera = true;

	/// <summary>
	/// Each move family lists three names in the same order, starter then follow-up then ender.
	/// LedgeJab holds one name. AirJabs is the only public array of these, so only its contents can
	/// be overridden from the Inspector.
	/// </summary>
	private string[] Jabs = { "jab", "jabFollowup", "jabEnder" };

    private string[] JabsLows = { "jabLow", "jabLowFollowup", "jabLowEnder" };

    private string[] Fierce = { "fierce", "fierceFollowup", "fierceEnder" };

    private string[] FierceLows = { "fierceLow", "fierceLowFollowup", "fierceLowEnder" };

    private string[] JabExtras = { "JabExtra1", "JabExtra2", "JabExtra3" };

    public string[] AirJabs = { "Airjab", "AirjabFollowUp", "AirjabEnder" };

    private string[] LedgeJab = { "ledgeKick" };



    public LexVector3 velocity = new LexVector3(0, 0, 0);
    private float fixedFrameTime = 0.02f;

    /// <summary>
    /// direction and directionY both default to 1, while dirParkour below defaults to -1.
    /// </summary>
    public float directionY = 1;

    public float direction = 1;

	private float dirParkour = -1;

	/// <summary>
	/// velYinGround is negative (-10) and velYUpMineroRevez is positive (4.5). The signs are part
	/// of their defaults.
	/// </summary>
	public float velYinGround = -10F;

	public float velYUpMineroRevez = 4.5f;

	/// <summary>
	/// The three axis thresholds share 0.70 but are separate fields, so changing one leaves the
	/// others as they are.
	/// </summary>
	private float minAxisHorizontal = 0.70f;
	private float minAxisVertical = 0.70f;
	private float minAxisRun = 0.70f;

	#region Variables de String va vez
	/// <summary>
	/// These strings start as string.Empty rather than null. For the private ones this means string
	/// comparisons and Length work before any assignment.
	/// </summary>
	public string ANIM = string.Empty, FASE_Value = string.Empty, FASE_CANCEL = string.Empty, ANIM_NAME = string.Empty;
	private string bridgeCategoria = string.Empty, prioridadJabs = string.Empty, prioridadAirJab = string.Empty, prioridadFierce = string.Empty;
	#endregion

	/// <summary>
	/// cJabs, cAirJab, cFierce and cat all start at 1, not 0.
	/// </summary>
	private int cJabs = 1, cAirJab = 1, cFierce = 1, cat = 1;
	#endregion
	#endregion
	#region --------------------
	#region "Dashes"
    [Header("---------------------")]
    [Header("Dash / Hop")]
    public float timeDashNoGravity = 0.02f;
    public float timeDashNoMove = 0.1f;
    public float timeDashMove = 0.7f;
    public float timeDashLink = 0.1f;
    public float xSpeedDash = 20f;
    public float xSpeedHopStart = 5f;
    public float xSpeedHopContinue = 15f;

    public float timeDashDwNoMove = 0.1f;
    public float timeDashDwMove = 0.5f;
    public float timeDashDwRecovery = 0.1f;

    /// <summary>
    /// xSpeedDashDw defaults to 20, equal to xSpeedDash, but it is a separate field that can be
    /// tuned apart.
    /// </summary>
    public float xSpeedDashDw = 20;

    //El currFrameActive y toFrame se manejan en automático ahorita.
    public float currFrameActive = -1;
    public float totFrame = 1;

    /// <summary>
    /// Each line declares three ints. Both the pound and long-fierce sets default to the pattern
    /// 15, 10, 10.
    /// </summary>
    public int fierceAirPoundFE = 15, fierceAirPoundFS = 10, fierceAirPoundFF = 10;
    public int LongFierceFE = 15, LongFierceFS = 10, LongFierceFF = 10;

    public int LimiteIntensidadFUppercut = 16;
    public int LimiteIntensidadLongRF = 16;
    #endregion
	#endregion
	#region --------------------
	#region "LedgeGrab"
	#region "Tipos de Ledge"
	/*
	NORMAL--
		Estático
		Dinámico
			PARKOUR VERTICAL
			PARKOUR ENEMY
			PARKOUR HORIZONTAL (Está en normal)
	ESPECIAL--
    */
	#endregion
	#region "BloqueadoresAccion"
	private float timeCrouch = 1;
	public string tipoLedge = string.Empty;
    public float timeDelayReleaseLedge = 1;


    /// <summary>
    /// Each ledge type has its own penalty time and its own penalty impulse, all 0.2 by default, so
    /// they can be tuned per type.
    /// </summary>
    public float penaNormalTime = 0.2f;
    public float penaParkourHorTime = 0.2f;
    public float penaParkourVerTime = 0.2f;
    public float penaParkourEnemyTime = 0.2f;


    public float penaNormalImpulse = 0.2f;
    public float penaParkourHorImpulse = 0.2f;
    public float penaParkourVerImpulse = 0.2f;
    public float penaParkourEnemyImpulse = 0.2f;


    /// <summary>
    /// Default ledge timings rise in steps: 0.5 to move into position, 1 before a grab can be
    /// cancelled, and 2 for a full cancel.
    /// </summary>
    public float timeMoveToLedgePosition = 0.5f;
    public float timeBeforeCancelGrabLedge = 1f;
    public float timeFullCancelGrabLedge = 2f;

    //Presets de velocidades
    public float timeMoveYLedgePlatformSlow = 0.4f;
    /// <summary>
    /// The fast presets are half the slow ones: Y goes from 0.4 to 0.2 and X from 0.2 to 0.1.
    /// </summary>
    public float timeMoveXLedgePlatformSlow = 0.2f;
    public float timeMoveYLedgePlatformFast = 0.2f;
    public float timeMoveXLedgePlatformFast = 0.1f;

    /// <summary>
    /// All three Y trends are negative. The parkour trend (-20) is twice the normal one (-10),
    /// which is twice the vertical one (-5).
    /// </summary>
    public float trendYNormal = -10f;
    public float trendYVerticals = -5f;
    public float trendYParkour = -20f;

    private string typeOfJump = string.Empty;

    #endregion
	#endregion
	#endregion
	#region --------------------
	#region "State Randy"
    private string colisionNameUp = string.Empty;
	private string colisionNameDw = string.Empty;
    private string tendenciaVelY = string.Empty;
    private string typeLedgeClimb = string.Empty;
	#endregion
    #endregion
	#region --------------------
	#region "Permissions"
	/// <summary>
	/// The vertical-parkour wall timer defaults to 3, while the enemy-wall and normal-wall timers
	/// default to 1.
	/// </summary>
	public float timerInEnemyWall = 1f;
    public float timerInWallNormal = 1f;
    public float timerInWallParVertical = 3f;
    public float distanceRaysWall = 1.3f;
    /// <summary>
    /// canColWithEnemy is private and starts true.
    /// </summary>
    private bool canColWithEnemy = true;

    /// <summary>
    /// _currentPlatformID starts at -1. It is public and also wrapped by currentPlatformID, so both
    /// names change the same value.
    /// </summary>
    public int _currentPlatformID = -1;
    private int _currentEncounterID = -1;

    /// <summary>
    /// 22.5 and 67.5 bound a 45-degree band centred on 45 degrees.
    /// </summary>
    public float angleParkVer_LI = 22.5f;
    public float angleParkVer_LS = 67.5f;

    /// <summary>
    /// 157.5 is 180 minus 22.5.
    /// </summary>
    public float angleLedgeRelease_L = 157.5f;

    /// <summary>
    /// Run frame counts default to 17 start, 33 loop and 8 end, which is 58 frames in total. These
    /// are counts of frames, not seconds.
    /// </summary>
    public int framesStartRun = 17;
    public int framesLoopRun = 33;
    public int framesEndRun = 8;

    /// <summary>
    /// Wall-run frame counts default to 14, 30 and 14, which is 58 frames in total, the same as the
    /// ground run.
    /// </summary>
    public int framesStartWallRun = 14;
    public int framesLoopWallRun = 30;
    public int framesEndWallRun = 14;
    #endregion
	#endregion



	//Lista con tiempo para evitar agarres percepción de múltiples agarres por fracciones de segundo a reconexión de código y sistema de grab erroneo.
	private float grabInmuneTime = -1f;

	/// <summary>
	/// _reaccionesFrames starts as an empty list. If it is serialized, the Inspector's contents
	/// replace it.
	/// </summary>
	public List<reaccionesFrames> _reaccionesFrames = new List<reaccionesFrames>();

    public float WallRunMaxSpeed = 20f;
    public float WallRunAcceleration = 4f;
    public float WallRunDeceleration = 4f;

    /// <summary>
    /// factorInteraccionFisicaVolante is private and fixed at 0.5 unless code changes it.
    /// </summary>
    private float factorInteraccionFisicaVolante = 0.5f;
    #endregion

	#region "Variables Primordiales"
	#region --------------------
	#region "Movimiento Random"
	private string stateMovement = string.Empty;
    #endregion
    #endregion
	#region --------------------
	#region "Plats Moviles"
	#region "Levels Con Movimiento X"
	//Restricción de movimiento en plataformas Dinámicas
    public bool canMoveLimitRight = true;
    /// <summary>
    /// Both movement limits start true.
    /// </summary>
    public bool canMoveLimitLeft = true;


    //Rays Para restricción de movimientos de giro en Plats Dinamicas
    public float raysLimitBase = 1;
	private bool canDrawRays = true;

    /// <summary>
    /// numRays is 2, and the three ray lists below all start empty.
    /// </summary>
    private int numRays = 2;

    /// <summary>
    /// The floor-ray defaults are 0.19 for the minimum distance, 1 for ray length and 0.3 for the
    /// base Y offset. All three are private, so they cannot be tuned from the Inspector.
    /// </summary>
    private float minDistRF = 0.19f;
    private float distRayRF = 1f;
    private float posYRFBase = 0.3f;

    private Vector3 directionRaysFloor = Vector3.zero;

    private float extraRF = 1;

    private List<float> posRaysListRF = new List<float>();
    private List<int> hitsListRF = new List<int>();
    private List<float> posListRF = new List<float>();
    #endregion
	#region "Levels Con Movimiento Y"
	/// <summary>
	/// idListControlled starts at -1.
	/// </summary>
	private int idListControlled = -1;

    /// <summary>
    /// cdLedge is 0.5 and canLedge starts true.
    /// </summary>
    private float cdLedge = 0.5f;
    private bool canLedge = true;
    #region "Paredes de Intercepción por Rays Dynamic Platforms"
    #endregion
    #endregion
    #endregion

	#region "Reaccion Minero Boss"
	//Minero Boss Think
    private string suelo = string.Empty;
    #endregion
    #endregion
	#endregion
	
	
	#region "---------------------"
	#region "Variables específicas de enemigos"
	#region "Spider Single & Multiple Jump"
	#region --------------------
	#region "Dig"

    //Dig Single Jump Player Controlled
    private int faseDig = 1;
    #endregion
    #endregion
	#region --------------------
	#region "Punch Charging"

    /// <summary>
    /// endFase0 and endFase1 both start true.
    /// </summary>
    public bool endFase0 = true;
    public bool endFase1 = true;

    /// <summary>
    /// The charge-level times shrink from 1.5 to 1 to 0.5, which is 3 seconds in total with the
    /// defaults.
    /// </summary>
    public float TimeChargeLevel1 = 1.5f;
    public float TimeChargeLevel2 = 1f;
    public float TimeChargeLevel3 = 0.5f;

    public float TimeMinChargePunch = 1f;

    /// <summary>
    /// The level-3 shake default (0.1) is twice the level-2 default (0.05).
    /// </summary>
    public float ShakeChargeLevel2 = 0.05f;
    public float ShakeChargeLevel3 = 0.1f;
    #endregion
	#endregion
	#endregion

	public float DecelerationInt = 8f;
	public float timeJumpInteraccionFisicaChango = 0.5f;
	public float timeJumpFrenoInteraccionFisicaChango = 0.2f;
	public float timeJoystickInteraction = 1;
	public float timeFrenadoPared = 0.5f;
	public float timeNoGolpeInAir = 0.5f;

	[Header("Rebotes En Reaccion")]
	public float factorCollisionInReactionY = 0.3f;
	public float factorCollisionInReactionX = 0.3f;
	public float minVelYBounce = -10f;
	/// <summary>
	/// timeVelYBounce is private (0.3), unlike the public bounce factors and minVelYBounce above
	/// it.
	/// </summary>
	private float timeVelYBounce = 0.3f;


	/// <summary>
	/// jumpsDisponibles and percentDecVelMultiplesJumps both default to 1. valPercentJumpCounter is
	/// private and also starts at 1.
	/// </summary>
	public int jumpsDisponibles = 1;
	public float percentDecVelMultiplesJumps = 1;
	private float valPercentJumpCounter = 1;
	/// <summary>
	/// Run and jump acceleration both default to 2. Their decelerations differ: 5 for running and
	/// 15 for jumping.
	/// </summary>
	public float AccelerationRun = 2f;
	public float DecelerationRun = 5f;
	public float AccelerationJump = 2f;
	public float DecelerationJump = 15f;



	public float MaxSpeedWalk = 5;
    public float AccelerationWalk = 2;
    public float DecelerationWalk = 5;


    /// <summary>
    /// The back-walk maximum (1) is a fifth of the forward walk maximum (5), while their
    /// accelerations and decelerations match. toStandInWalkAndBackWalk is an int count, 30 by
    /// default.
    /// </summary>
    public float MaxSpeedBackWalk = 1;
    public float AccelerationBackWalk = 2;
    public float DecelerationBackWalk = 5;
    public int toStandInWalkAndBackWalk = 30;


    public float timeChangeDirectionInResbalon = 0.5f;


	/// <summary>
	/// MaxSpeedY starts equal to MaxSpeedYAutomatic (3), while MaxSpeedYControlled is four times
	/// that (12).
	/// </summary>
	public float MaxSpeedY = 3f;
	public float MaxSpeedYAutomatic = 3f;
	public float MaxSpeedYControlled = 12f;
	
	/// <summary>
	/// AceleracionGeneral defaults to 10 and factorReleaseAceleracion to 2.
	/// </summary>
	public float AceleracionGeneral = 10f;

	public float factorReleaseAceleracion = 2f;

    #region "Temp moving"
    public float timeMoveAutomaticVolante = 0.5f;
    #endregion
	#endregion
	#region --------------------
	#region "Jumps"
	/// <summary>
	/// The default parkour jump-up time (0.4) is half of timeJumpUp (0.8).
	/// </summary>
	public float timeJumpUp = 0.8f;
    public float timeJumpParkourUp = 0.4f;
    public float timeJumpInteraccionFisicaSpider = 1.2f;


    public float BackDashTimeUp = 0.2f;
    public float BackDashJumpSpeed = 30;
    public float BackDashVelX = 20;

	/// <summary>
	/// minJump is 0.5 and timeMinJumpUp is 0.3.
	/// </summary>
	public float minJump = 0.5f;
    public float timeMinJumpUp = 0.3f;
	#endregion
	#endregion
	#region "Dashes Específicos"
	#region --------------------
	#region "DashDw Enemigos"

    /// <summary>
    /// DwSpeed defaults to 37, the same number as jumpSpeed. The slam variant is 80.
    /// </summary>
    public float DwSpeed = 37;
    public float DwSpeedGolpesAzotones = 80f;
    #endregion
    #endregion
	#region --------------------
	#region "Dash LavaMan"

    #region "Interacción Fisica Volante"
    //para desplazamiento en interaccion fisica volante
    public float speedYInteracionChango = 40f;
    /// <summary>
    /// The X speed (20) is half of speedYInteracionChango (40).
    /// </summary>
    public float speedXInteracionChango = 20f;
    #endregion
	#endregion
	#endregion
	#endregion
	#endregion
	#region --------------------
	#region "Wall Collision y Object Interation"
	#region "WallCollision"

	//Ignora plataformas cuando suba o baje de alguna de ellas.
	private bool ignorePlats = false;

    #region "Trigger Levels Press Crouch"

    #region "Levels Con Movimiento X"
    /// <summary>
    /// HasLevelStarted is private and starts false.
    /// </summary>
    private bool HasLevelStarted = false;
    #endregion
    #region "Levels Con Movimiento Y"
    public bool runningAutomaticYVolante = false;
    #endregion
    #endregion

    #region "Levels Floor Limit"

    #region "Levels Con Movimiento X"
    /// <summary>
    /// The four frame markers are public ints that start at 0 unless set in the Inspector.
    /// </summary>
    public int _frameIn;
    public int _frameOut;
    public int _frameLoop;
    public int _frameLoopPelea;


    //Ignored Platforms In Crouching
    public Transform papaPlataforma;
    /// <summary>
    /// papaPlataforma is public, while papaPlataforma2 and plataformContainer are private and start
    /// null.
    /// </summary>
    private Transform papaPlataforma2;

    //for use with trigger in crouch
    private Transform plataformContainer;
    #endregion
    #endregion
	#endregion
	#region "Minero"

    public bool endDown = false;
    /// <summary>
    /// jumpDown holds a Coroutine handle, which lets a specific running coroutine be stopped with
    /// StopCoroutine. It starts null.
    /// </summary>
    private Coroutine jumpDown = null;
    private bool colTecho = false;

    /// <summary>
    /// ParedPlataformaIgnore is a private int that starts at 0.
    /// </summary>
    private int ParedPlataformaIgnore; 
    public Transform _platformTransform;
    #endregion
	#region "Spider"

    public bool btnJabActive;
    private bool digActive;

    public GameObject effectSpiderPoundOut;
    public GameObject effectSpiderDigIn;
    public GameObject effectSpiderDigOut;
    public GameObject effectSpiderUnderGround;
    /// <summary>
    /// effectSpiderUnderGround and _effectSpiderUnderGround are two separate public fields whose
    /// names differ only by the underscore.
    /// </summary>
    public GameObject _effectSpiderUnderGround;


    /// <summary>
    /// newAxisRaw and oldAxisRaw both start at 0.
    /// </summary>
    private float newAxisRaw;
    private float oldAxisRaw;


    #region "Punch Charging"
    private bool buttonCharge;
    public bool chargingPunchActive;
    #endregion


    #endregion
    #region "Chango Proyectil"
    public bool inGrabOfChango;
    public GameObject circuloInteraccionChango;
    /// <summary>
    /// Fx_circuloInteraccionChango is private, unlike the public circuloInteraccionChango above. It
    /// stays null until code assigns it.
    /// </summary>
    private GameObject Fx_circuloInteraccionChango;
    public bool selecAngleInteraccionFisica;
    #endregion
    #region "Recolector"
    private GameObject mochila;
    #endregion
    #region "Tribal"
    public bool CAN_PAUSE;
    public bool doingDesmontada;
    /// <summary>
    /// idEnemy is a public int that starts at 0 unless set in the Inspector.
    /// </summary>
    public int idEnemy;
    private bool jumpUpShared;
    private float percentJumpUpShared;
    private bool firstPosesionCabeza;


    public ConveracionTrigger _ConveracionTrigger;
    #endregion
	#region "LavaMan Dash Extra"
	public bool doingDesplazaXinteraction;
	#endregion
	#region "Possesion Change"
    #region "WallCollision"
    #region "Spider"
    public bool inGrabOfSpider;
    /// <summary>
    /// Spider is private and of this same class, so it refers to another character controller
    /// instance.
    /// </summary>
    private randallCharacterController Spider;
	#endregion
	#endregion
	#endregion
	#region "Parry"

	/// <summary>
	/// EnemyInPosesion is also typed as this class, so possession links one controller instance to
	/// another.
	/// </summary>
	private randallCharacterController EnemyInPosesion;
	public bool randyIsSpider;

    public GameObject tope;
    private GameObject objTope;


    public bool IsInvencible;
    /// <summary>
    /// timeHisStopParry has no initializer. initParry is set to false explicitly, which is also a
    /// bool's default.
    /// </summary>
    public float timeHisStopParry;
    public bool initParry = false;
    #endregion
	#region "Dash Move"
	private bool dashMoving;
	public float newTimeDashMove;
	#endregion
	#endregion

	public bool cancelHop;
	
    public bool returnGravity;
	
	/// <summary>
	/// hop stores a Coroutine handle so a specific hop run can be stopped. It starts null.
	/// </summary>
	private Coroutine hop;

    public float currTimeAnima;
    public float currF;
	/// <summary>
	/// currentGolpe uses the nested ClassGolpe type of PeleaReacciones.
	/// </summary>
	public PeleaReacciones.ClassGolpe currentGolpe;
    public bool NoGolpeInAir;


    private bool _cancelHitToRecovery = false;
    private bool _cancelAnima = false; //Para cuando Randy recibe un golpe mientras hace otro movimiento



    public bool noActionInJumpIn = false;


    public bool ControllingSomething;
	#endregion
	#region --------------------
	#region "Variables de Fases y divisiones"
	public bool endActiveGolpe;

    public bool canCancelHop;
    #endregion
    #endregion
	#region --------------------
	#region "Variables temporales"
    public GameObject effectDoingMindControl;
    public GameObject effectMind;

    public GameObject _fxVisualMind;
    /// <summary>
    /// The public effect fields sit next to private counterparts (_fxVisualDoingMindControl,
    /// effectMindExist) that start null and false.
    /// </summary>
    private GameObject _fxVisualDoingMindControl;

    private bool effectMindExist = false;

    #endregion
    #endregion
    #region "---------------------"
    #region "Variables relacionadas con la tienda"
	[Header("Variables relacionadas con la tienda")]
	[Header("---------------------")]
	public float BuyedPhysicalStrengthBoost = 2;
	/// <summary>
	/// The physical boost defaults to 2, while the mental, ally and endurance boosts default to 1.
	/// </summary>
	public float BuyedMentalStrengthBoost = 1;
	public float BuyedAllyStrenghtBoost = 1;
	public float BuyedEnduranceBoost = 1;

    /// <summary>
    /// SegundosPosesionPorPiezaMental defaults to 4.
    /// </summary>
    public float SegundosPosesionPorPiezaMental = 4;
    #endregion
    #region "Variables Del Respawn"
    public float SecondsToDie = 2;

    //Profile Settings
    public float bloom_intensity = 1.5f;
    /// <summary>
    /// bloom_intensity defaults to 1.5 and motionBlur_amount to 0.8.
    /// </summary>
    public float motionBlur_amount = .8f;

    public bool audiosActive = true;
    /// <summary>
    /// playerControlled starts true and is also exposed as PLAYERCONTROLLED. Both names reach the
    /// same bool.
    /// </summary>
    public bool playerControlled = true;

    public bool runningHS = false;//HitStop
    public bool runningSTUN = false; 
    public bool runningBounce = false; 
    public bool cancelOldReaction = false;//Para cancelar a la vieja reaccion y recibir la nueva q llegue. Con raycast ledges hit update
    public bool hitGolpeInAir;//Despegue si me pegaron en el aire

    public bool runningSharedFreeze = false; //Freeze por UPPERCUT aliado
    public PeleaReacciones.reactionObject reactionAttacker;
	/// <summary>
	/// Both freeze timers are public floats that start at 0.
	/// </summary>
	public float currTimeFreeze, totalTimeFreeze;

    



    public PeleaReacciones.reactionObject ReactionDead;
    public PeleaReacciones.reactionObject ReactionRocks;


    public bool usePauseStatesInReaction = false;
    public bool pauseStateByReaction = false;

    public bool underMentalReaction = false;
    /// <summary>
    /// inGrabAirReactionDown is private and starts false.
    /// </summary>
    private bool inGrabAirReactionDown;


    public PeleaReacciones.reactionObject currentReaction;

    /// <summary>
    /// CurrentIdInfoReaccion is a private int that starts at 0.
    /// </summary>
    private int  CurrentIdInfoReaccion;


    public int attackerAction;
        

    public bool RandallHasEscapedDashAttack = false;

	public bool pauseVelocityReactionStun;
	
	/// <summary>
	/// ResultFactorVelY and ResultFactorTimeUp have no access modifier, so C# makes them private.
	/// </summary>
	float ResultFactorVelY = 0.0f;
	float ResultFactorTimeUp = 0.0f;

	public bool poundPosibilty = false;


	private bool cancelGolpeByInterruption;

	public bool randyInPosesion = false;

    #endregion
    #endregion

#region --------------------
    #region Animaciones
    #region Lista Animaciones
    #endregion
    #region Variables de ayuda en animación
    /// <summary>
    /// FramesLedgeTriggerActive defaults to 11 frames.
    /// </summary>
    public int FramesLedgeTriggerActive = 11;
	
    #endregion
    #endregion
#endregion

#region "Variables Publicas BUSCAR AUTOMÁTICAS"
	#region Acciones
	public bool canWalk;
    public bool canRun;
		

	/// <summary>
	/// DecelerationCancelableRun is [NonSerialized], so it starts true on every load, whatever the
	/// Inspector shows for neighbouring fields.
	/// </summary>
	[System.NonSerialized]
	public bool DecelerationCancelableRun = true;
	#endregion
	#region Entrada Periscopio
	#endregion
	#region Interacciones Especificas
	#region Reboteos de salida de agarre de ledge en Parkour Horizontal (Pertenece a normal en estados finitos)
	public bool jumpParkour_rebote;
    #endregion
	#region Reboteo de rojos por el lado Y Proyectiles
	public bool doReboteVerticalRandyEnemy = false;
	public bool doReboteHorizontalRandyEnemy = false;
	#endregion
	#endregion
	#region Animaciones Especiales
	#region Golpes Pound y Extra Time Fe
	//Variable temporal (una para cada personaje / no total)
    public bool canPound;
	public faseAnimaGolpe _faseAnimaGolpe;
    #endregion

	
	
	#endregion

	#region Estrategias
	public State stateRandall;//Estado actual

	
	public GameObject iconNoAction;
	public GameObject iconExAction;

	public easeEquations easeTypes;

	#endregion
	#region Variables que no son preset por el usuario pero son usadas como variable genérica para uso en objetos filos
	public bool GolpeAirWithChangeDir;
	#endregion

	#endregion
	#region "Variables Inspector"
	#region Variables genericas
	//Varibles relacionadas con el respawn y OnTriggerEnter en limites con retorno en posiciones fijadas por el usuario.
	//bool ControladorGuardado y OnTriggerExit2D.
	private bool _canSaveSpawnPosition = false;
	/// <summary>
	/// This read-only property returns _canSaveSpawnPosition, which starts false. Callers outside
	/// the class can read it but not set it.
	/// </summary>
	public bool CanSaveSpawnPosition {
		get {
			return _canSaveSpawnPosition;
		}
	}
	#endregion

	#region Variables Caminar
	public float timehitStopGolpe;

	/// <summary>
	/// The walk and back-walk frame counts have no initializers, so they are 0 until the Inspector
	/// sets them.
	/// </summary>
	public int framesStartWalk;
	public int framesLoopWalk;
	public int framesEndWalk;

	public int framesStartBackWalk;
	public int framesLoopBackWalk;
	public int framesEndBackWalk;
	#endregion

	#region Variables relacionadas con el cambio de Sprite por el bug con los limites de cámara ya sea en el aire o de cabeza al techo.
	//Variables que x el frame size vertical y horizontal a cambiado pero se vuelve a lo anterior en Update al bajar la cabeza
	#endregion
	#region Variables Para condiciones del ejecutable
	#region --------------------
	#region Variables relacionadas con dash post-extratime
	#region "Dash Extra"
	public bool extraTimePoundActive;
	#endregion
	#endregion
	#endregion
	#region --------------------
	#region "Reacciones"
	public Reacciones _reaccionesFramesScript;

    /// <summary>
    /// backDashRunning is private and starts false.
    /// </summary>
    private bool backDashRunning = false;

    public bool respawnActive; //Controlador personal de respawn. Respawn == true, No hay nada que le pueda bajar vida
	
	public PeleaReacciones.reactionObject.GolpeType stateRandy;
	public PeleaReacciones.reactionObject.GolpeType stateFirstGolpe;

    #endregion
    #endregion
    #region --------------------
    #region "Paredes de intercepción"
    #endregion
    #endregion
	#endregion
	#region "Muerte"
	/// <summary>
	/// timeJumpDwOriginal and DwSpeedOriginal are separate fields from timeJumpDw and DwSpeed, so
	/// changing one of a pair does not change the other.
	/// </summary>
	public float timeJumpDwOriginal;
	public float DwSpeedOriginal;
	public Barra stunReleaseBarra;
	#endregion
	#region "Cuantificadores de material"
	public audiosLista audios;
	public FxAccionesLista fxLista;
	/// <summary>
	/// Vulnerability and resistance each have a list of attack types plus a float modifier. The
	/// lists have no initializer and rely on serialization or code to be created.
	/// </summary>
	public List<TipoAtaque> VulnerabilityCollection;
    public List<TipoAtaque> ResistanceCollection;
	public float VulnerabilityModifier;
	public float ResistanceModifier;

    private bool _flotarEnOrillaAntesDeCaer;
    #endregion
    #endregion
    #region "------ HUD -------"
    #region "------- Reacciones -------"

    [Header("------ HUD -------")]
    public Sprite hudIcon;
    public bool bUseHitCount = false;
    /// <summary>
    /// hitCount is a public int that starts at 0. bUseHitCount defaults to false.
    /// </summary>
    public int hitCount;

	//This is for bosses that have special reactions that are cancelled via grab.
	[Space]
	public bool bDenyGrabReaction = false;
	/// <summary>
	/// lastGrabChar starts null and refers to another controller of this same class.
	/// </summary>
	public randallCharacterController lastGrabChar = null;



    private bool bIsBeingGrabbed;
	/// <summary>
	/// Returns the flag that StartGrabAction sets.
	/// </summary>
	public bool IsBeingGrabbed() {  return bIsBeingGrabbed; }

	/// <summary>
	/// Marks this character as grabbed and sets grabInmuneTime to 1.5. Calling it again resets the
	/// time to 1.5 rather than adding to it, so the time never grows past 1.5 this way.
	/// </summary>
	public void StartGrabAction() 
	{
		this.bIsBeingGrabbed = true;
		// grabInmuneTime starts at -1. After the first call it holds 1.5.
		grabInmuneTime = 1.5f;
	}

	private bool _bIsRestarting = false;
	/// <summary>
	/// bIsRestarting is a plain wrapper. Reads and writes go straight to _bIsRestarting, which
	/// starts false.
	/// </summary>
	public bool bIsRestarting
	{
		get{return _bIsRestarting;}
		set{_bIsRestarting = value;}
	}

	private bool _reaccionandoUppercutEnemigo;
	public bool ReaccionandoUppercutEnemigo
	{
		get{return _reaccionandoUppercutEnemigo;}
		set{_reaccionandoUppercutEnemigo = value;}
	}


	/// <summary>
	/// LayerCC is a public int that starts at 0 unless set in the Inspector.
	/// </summary>
	public int LayerCC;
	#endregion
	#endregion
	#region "---------- Otros --------------"
	//Personal Random Variables
	private float _currentSecondsToDie;
	#endregion
	#region "---------- Idle ---------"

    public bool useAutomaticWonkies;

	/// <summary>
	/// wonkiesActive is private and starts false. useAutomaticWonkies is the serialized switch next
	/// to it.
	/// </summary>
	private bool wonkiesActive = false;
	#endregion
	#region "Pared de intercepción"
	#region "Rays"
	#region "Platform en movimiento x"
	#endregion

	#endregion
	#region "Camera Child Edd"
	#endregion
	#endregion
	#region "------------------------"
	#region "Otros"
	#region "Wall Run"
	/// <summary>
	/// _frameRunWall starts at 0. The wall-run flags beside it start false.
	/// </summary>
	private int _frameRunWall = 0;
    private bool RunningOnWall;
    private bool DesacelerarRunningOnWall;
	#endregion
	#region "Caminar & Walk"
	
	private bool backWalkPress;


	/// <summary>
	/// canBackWalk is serialized and defaults to false. The three framesToUse counters are private
	/// ints that start at 0.
	/// </summary>
	public bool canBackWalk = false;
	private int framesToUseStart;
	private int framesToUseLoop;
	private int framesToUseEnd;
	#endregion
	#region "Autocrosing Enemies"
	public bool canMoveVolante;
	public bool canMoveSpider;
    #endregion
    #region "Dash Recovery"
    private bool bRecoverFromDashCrouched;
    #endregion
	#endregion
	#endregion
	#region "Platform & Enemy attachment"
	#region "General"
	//ONLY IN PLATFORMS
	#endregion
	#region "Rays Mien"
	#region "Floor Limit"

	private bool hitSomeRay = false;

    /// <summary>
    /// oldDistanceHitRay and newDistanceHitRay are private floats that both start at 0.
    /// </summary>
    private float oldDistanceHitRay;
    private float newDistanceHitRay;


    #region "Level Plat Movimiento X"

    private bool randallInPlatf = false;

    private bool fallingPlatfom;

    private bool _fallingPlatformCrouch;

    /// <summary>
    /// joystickRightActive and joystickLeftActive are two independent flags, so both can be true at
    /// once.
    /// </summary>
    private bool joystickRightActive;
    private bool joystickLeftActive;

    #endregion
    #region "Levels Con Movimiento Y"
    #endregion
    #endregion
    #region "Rays Curves, Wall Slope"


	public bool endLimitRight;
	public bool endLimitLeft;

	/// <summary>
	/// The wall-collision and end-limit flags are public, one per side, and all start false.
	/// </summary>
	public bool collisionWallRight;
	public bool collisionWallLeft;


	private bool raysCurvesHit;
	private float rayCurveHitPos;
	#endregion
	#endregion
	#region "Boy Movement"
	private bool colDerechaRay;
	private bool colIzquierdaRay;

    #region "Platform Dinamica X"
    /// <summary>
    /// The floor-ray values all start at 0 or false. rayFloorHitPos and rayFloorHitLastPos are
    /// stored separately.
    /// </summary>
    private bool raysFloorHit = false;
    private bool raysFloorHitUp = false;
    private float rayFloorHitVel = 0;
    private float rayFloorHitPos = 0;
    private float rayFloorHitLastPos = 0;
    #endregion
    #endregion
    #region "Minigame Chango"
    //Floor
    public bool useLimitFloor = false;
	#endregion
	#region "boy or mino|"

    //Platiforms With Name==ChangingFloor. Don't Update PosRay And LastPosRay Equal values, is for no discard plat move y in Floor Update
    //Platform Ignored in Crouching Change
    private int platIgnoringInCrouch = 0;
	#endregion
	#region "Floor"

	private bool raysHitWIthPlatform;
    #endregion
	#endregion
	#region "------------------------"
	#region "Minero"

    private bool isMineroUp;
    private int countRaysActive;

    /// <summary>
    /// distRFByVelocityY, spaceXRFDistance, posXRFBase and posCCRF are private floats that start at
    /// 0.
    /// </summary>
    private float distRFByVelocityY;
    private float spaceXRFDistance;

    private float posXRFBase;
    private float posCCRF;
	#endregion
	#endregion
	#region "------------------------"
	#region "Possesion"
    private bool activePuppet;

    #region "Change Of Enemy Possesion"
    #endregion
	#endregion
	#endregion
	#region "------------------------"
	#region "grab interaction"
	#region "Ledge Grab"
	/// <summary>
	/// The grab-input edge flags are private and all start false.
	/// </summary>
	private bool newAxisFire1Grab;
	private bool axisFire1Grab;
	private bool HitterGrabLive;
	private bool HitterGrabDead;
	private bool newAxisFire1ReleaseGrab;

	#endregion
	#endregion
	#endregion
	#region "------------------------"
	#region "Change Of Enemy Possesion"
    public bool quitNoActionActive = false;
    #endregion

	#region "Personales"
	#region "Mino Loop SFX"
	private GameObject _fxDeLista;
	#endregion
	#region "Mino Puppet" //Interacción física con Mino
	private float desfaceYMinero;
	#endregion
	#endregion
	#endregion
	#region "------------------------"
		#region "Possesion"

        //Variable de reseteo para bolos físicos |ALTERNARIO|
        private bool isJumpFromLedgeSolo = false;
		#endregion
		#endregion
	#region "------------------------"
	#region "Collisions With Boss Enemies"
    /// <summary>
    /// ledgeEnabled is private and starts false.
    /// </summary>
    private bool  ledgeEnabled;
    #endregion
	#endregion
	#region "------------------------"
	#region "Possesion"

    private bool AcomodoInWallAnimaActive = false;
    #endregion
	#endregion
	#region "Personal Information"
	#region "Rebotes Horizontales y Verticales para R. Enemies"

    #endregion
    #endregion
	#region "Propiedades Publicas De Variables Privadas"
	/// <summary>
	/// canParkour and CanParkour name the same stored value. Only the letter case tells them apart.
	/// </summary>
	public bool canParkour {
		get{ return CanParkour; }
		set {CanParkour = value; }
	}

	/// <summary>
	/// The property is private, so only this class reaches _AxisVertical through this second name.
	/// </summary>
	private float _axisVertical{
		get{return _AxisVertical;}
		set{_AxisVertical = value;}
	}

	/// <summary>
	/// FASE and the public FASE_Value field share one string, so writes through either are visible
	/// through the other.
	/// </summary>
	public string FASE
	{
		get { return FASE_Value; }
		set { FASE_Value = value; }
	}

    /// <summary>
    /// ColWall is read-only and returns the private colWall, so callers outside the class cannot
    /// change it through this property.
    /// </summary>
    public bool ColWall
    {
        get { return colWall; }
    }

    /// <summary>
    /// currentPlatformID forwards to the public _currentPlatformID. Both start at -1 and always
    /// agree.
    /// </summary>
    public int currentPlatformID
    {
        get { return _currentPlatformID; }
        set { _currentPlatformID = value; }
    }

    /// <summary>
    /// currentEncounterID is the only outside access to the private _currentEncounterID, which
    /// starts at -1.
    /// </summary>
    public int currentEncounterID
    {
        get { return _currentEncounterID; }
        set { _currentEncounterID = value; }
    }

    /// <summary>
    /// This property wraps _flotarEnOrillaAntesDeCaer, which starts false.
    /// </summary>
    public bool FlotarEnOrillaAntesDeCaer
    {
        get { return _flotarEnOrillaAntesDeCaer; }
        set { _flotarEnOrillaAntesDeCaer = value; }
    }

    /// <summary>
    /// This property is the only outside access to the private _thisIsAnEnemy, which starts false.
    /// </summary>
    public bool ThisIsAnEnemy
    {
        get{ return _thisIsAnEnemy; }
        set{ _thisIsAnEnemy = value; }
    }

	/// <summary>
	/// MyBotController gets and sets the private _myBotController, which stays null until something
	/// assigns it.
	/// </summary>
	public EnemyStateControllerBase MyBotController
	{
		get {	return _myBotController;	}
		set {	_myBotController = value;	}
	}

    /// <summary>
    /// MentalGauge and the public _mentalGauge field share the same Barra reference.
    /// </summary>
    public Barra MentalGauge
    {
        get { return _mentalGauge; }
        set { _mentalGauge = value; }
    }

    /// <summary>
    /// PLAYERCONTROLLED reads and writes playerControlled, which defaults to true.
    /// </summary>
    public bool PLAYERCONTROLLED
    {
        get { return playerControlled; }
        set { playerControlled = value; }
    }

    /// <summary>
    /// getMaxVelRunOriginal has no setter, so outside code can read MaxVelRunOriginal but not
    /// change it.
    /// </summary>
    public float getMaxVelRunOriginal
    {
        get
        {
            return MaxVelRunOriginal;
        }
    }
    #endregion

	//Private Methods:
	private void Awake() {
		// Unity calls Awake once per instance when its GameObject becomes active, before Start,
		// even if this component is disabled. asignacionObjetos therefore runs before any Start of
		// this component.
		asignacionObjetos();
	}
}
