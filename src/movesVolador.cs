/*
 * Steers a flying head-like body each physics step through the randallCharacterController on the
 * same GameObject; FixedUpdateCC must be called externally every fixed step. The joystick angle is
 * split into eight 45-degree sectors, each calling the left, right, up, down or release helpers.
 * These change SpeedX and SpeedY at acceleration or deceleration rates. Steering left or right
 * also tilts the model in proportion to SpeedX and starts a coroutine that turns the inner
 * transform between 0 and 120 degrees. When no Y input is active, moveAutomaticYVolante takes over
 * and drifts the body down and up on its own. Collision flags after the move turn into bounces
 * scaled by factorBounce, with a sound.
 */
using UnityEngine;
using System.Collections;

public class movesVolador : MonoBehaviour {
	
	private randallCharacterController ObjCharacterController;
	/// <summary>
	/// accY and acc are reset to MaxSpeedY and MaxSpeedX at the start of every FixedUpdateCC, so
	/// helpers always scale by the current maxima.
	/// </summary>
	private float accY;
	private float acc;
	
	public float MaxSpeedY;
	public float MaxSpeedX;	
	public float MaxSpeedControlledY;
	public float MaxSpeedControlledX;
	public float MaxSpeedAutomaticY;

	public float DecelerationRelease;
	public float DecelerationNormal;
	public float AccelerationNormal;
	/// <summary>
	/// Remembers the last manual vertical input; the automatic drift reads it to choose which way
	/// to move first. It starts as up, so the first drift goes down.
	/// </summary>
	private bool pressDirUp = true;
	private bool pressDirDw;
	
	public float timeMoveAutomaticVolante;
	private bool _colisionLateral;
	
	private RaycastHit hit;
	public float rayDistance = 0.1f;
	public float factorBounce = 0.5f;
	
	/// <summary>
	/// rotation is written to the animator's grandparent transform (tilt on z). rotationIn is
	/// written to its parent (turn on y). Both are pushed every FixedUpdateCC.
	/// </summary>
	private Vector3 rotation = Vector3.zero;
	private Vector3 rotationIn = Vector3.zero;
	private float virtualDir = 1;
	
	public float rotationFlipValue = 51;
	
	public float rotationVelocityMaxValue = 30;
	
	public float dirDesaceleracion = 1;
	
	private bool flipJump;
	private bool flipHalf;
	
	/// <summary>
	/// Target of the turn currently in progress, 0 or 120. A value matching the pressed side stops
	/// a new turn coroutine from being started on every step. -1 matches neither, so the next left
	/// or right input always starts one.
	/// </summary>
	private float angleToTranslate = -1;
	private bool cancelRotateRight;
	private bool cancelRotateLeft;
	private bool runningRight;
	private bool runningLeft;

	void Start () {
		// Awake has already fetched the controller by now; this copies MaxSpeedX into
		// MaxSpeedControlledX.
		MaxSpeedControlledX = MaxSpeedX;
	}
	
	void Awake () 
	{
		ObjCharacterController = GetComponent<randallCharacterController> ();
	}
	
	
	
	/// <summary>
	/// Snaps instantly to facing right: clears pending turn cancels, sets inner yaw and
	/// angleToTranslate to 0, zeroes tilt and applies both transforms at once.
	/// </summary>
	public void IntRight()
	{
		cancelRotateRight = false;
		cancelRotateLeft = false;
		runningRight = false;
		runningLeft = false;
		rotationIn.y = 0;
		angleToTranslate = 0;
		rotation.z = 0;
		dirDesaceleracion = 1;
		ObjCharacterController.direction = 1;
		ObjCharacterController.directionRandy = 1;
		ObjCharacterController.anim.transform.parent.parent.localEulerAngles = rotation;
		ObjCharacterController.anim.transform.parent.localEulerAngles = rotationIn;
	}
	
	
	
	/// <summary>
	/// Same as IntRight but for the left-facing yaw of 120 degrees and direction -1.
	/// </summary>
	public void IntLeft()
	{
		cancelRotateRight = false;
		cancelRotateLeft = false;
		runningRight = false;
		runningLeft = false;
		rotationIn.y = 120;
		angleToTranslate = 120;
		rotation.z = 0;
		dirDesaceleracion = -1;
		ObjCharacterController.direction = -1;
		ObjCharacterController.directionRandy = -1;
		ObjCharacterController.anim.transform.parent.parent.localEulerAngles = rotation;
		ObjCharacterController.anim.transform.parent.localEulerAngles = rotationIn;
	}
	
	/// <summary>
	/// Snaps the yaw opposite to dirRandy: 1 becomes 120, anything else becomes 0. It leaves
	/// angleToTranslate at -1, so the next steering input restarts a turn.
	/// </summary>
	public void rota(float dirRandy)
	{
		cancelRotateRight = false;
		cancelRotateLeft = false;
		runningRight = false;
		runningLeft = false;
		dirRandy *= -1;
		if (dirRandy == -1)
		{
			rotationIn.y = 120;
		}
		else 
		{
			rotationIn.y = 0;
		}
		angleToTranslate = -1;
		rotation.z = 0;
		ObjCharacterController.anim.transform.parent.parent.localEulerAngles = rotation;
		ObjCharacterController.anim.transform.parent.localEulerAngles = rotationIn;
	}
	
	/// <summary>
	/// Halts steering and stops the drift and both turn coroutines by name. Those coroutines are
	/// all started by name, so these calls can find them. It then faces the body away from
	/// dirRandy; dirRandy 1 ends facing left with yaw 120.
	/// </summary>
	public void flipCabeza(float dirRandy, bool noRotate)
	{
		ObjCharacterController.canMoveVolante = false;
		
		StopCoroutine ("moveAutomaticYVolante");
		StopCoroutine ("RotateContLeft");
		StopCoroutine ("RotateContRight");
		cancelRotateRight = false;
		cancelRotateLeft = false;
		runningRight = false;
		runningLeft = false;
		
		ObjCharacterController.runningAutomaticYVolante = false;
		ObjCharacterController.direction = dirRandy * -1;
		ObjCharacterController.directionRandy = dirRandy * -1;
		dirDesaceleracion = ObjCharacterController.direction;
		if (dirRandy == 1)
		{	
			IntLeft();
		}
		else 
		{
			IntRight();
			
		}
	}
	
	public void FixedUpdateCC()
	{
		acc = MaxSpeedX;
		accY = MaxSpeedY;
		
		// Manual steering needs movement allowed, an active stick, an empty FASE string and no
		// running DesplazaX interaction.
		if(ObjCharacterController.canMoveVolante && ObjCharacterController._axisAngleActive && ObjCharacterController.FASE == string.Empty && ! ObjCharacterController.doingDesplazaXinteraction)
		{
			// Angle 0 is up and grows clockwise: 45 is up-right, 90 right, 135 down-right, 180
			// down, -90 left. Pure vertical sectors also release X, and pure horizontal ones
			// release Y.
			if(ObjCharacterController._axisAngle >= -22.5f  && ObjCharacterController._axisAngle <= 22.5f)
			{
				joystickDirUpVolante(true);
				joystickDirNullVolante(true, false);
			}
			
			else if(ObjCharacterController._axisAngle > 22.5f  && ObjCharacterController._axisAngle <= 67.5f)
			{
				joystickDirRightVolante();
				joystickDirUpVolante(true);
			}
			
			else if(ObjCharacterController._axisAngle > 67.5f  && ObjCharacterController._axisAngle <= 112.5f)
			{
				joystickDirRightVolante();
				joystickDirNullVolante(false, true);
			}
			
			else if(ObjCharacterController._axisAngle > 112.5f  && ObjCharacterController._axisAngle <= 157.5f)
			{
				joystickDirRightVolante();
				joystickDirDwVolante(true);
			}
			
			
			
			else if((ObjCharacterController._axisAngle > 157.5f  && ObjCharacterController._axisAngle <= 180f) || (ObjCharacterController._axisAngle < -157.5f && ObjCharacterController._axisAngle > -180))
			{
				joystickDirDwVolante(true);
				joystickDirNullVolante(true, false);
			}
			
			else if(ObjCharacterController._axisAngle < -112.5f && ObjCharacterController._axisAngle > -157.5f)
			{
				joystickDirLeftVolante();
				joystickDirDwVolante(true);
			}
			
			
			
			else if(ObjCharacterController._axisAngle < -67.5f && ObjCharacterController._axisAngle > -112.5f)
			{
				joystickDirLeftVolante();
				joystickDirNullVolante(false, true);
			}
			
			else if(ObjCharacterController._axisAngle < -22.5f && ObjCharacterController._axisAngle > -67.5f)
			{
				joystickDirLeftVolante();
				joystickDirUpVolante(true);
			}
			
		}
		
		else if(ObjCharacterController.canMoveVolante)
		{
			// With movement allowed but no usable stick input, both axes decay toward zero.
			joystickDirNullVolante(true, true);
		}

		
		// The drift starts only when Y is neither accelerating nor decelerating and it is not
		// already running. The running flag keeps a second copy from starting.
		if(!ObjCharacterController.accActiveY && !ObjCharacterController.decActiveY && ObjCharacterController.canMoveVolante &&	!ObjCharacterController.doingDesplazaXinteraction && !ObjCharacterController.runningAutomaticYVolante) 
		{
			StartCoroutine ("moveAutomaticYVolante");
		}
		
		ObjCharacterController.anim.transform.parent.parent.localEulerAngles = rotation;
		ObjCharacterController.anim.transform.parent.localEulerAngles = rotationIn;
		
		// Collision checks use the speeds as they stand after this step's input, so bounces invert
		// the freshly updated values.
		collisionsCharacterController(ObjCharacterController.SpeedX, ObjCharacterController.SpeedY);
	}
	
	/// <summary>
	/// True only when the last collision check saw side contact alone. Side contact mixed with
	/// floor or ceiling leaves it false.
	/// </summary>
	public bool ColisionLateral
	{
		get
		{
			return _colisionLateral;
		}
	}
	
	
	private void collisionsCharacterController(float velX, float velY) 
	{
		bool audioBound = false;
		
		// An exact comparison, so only a pure side hit reverses and scales SpeedX. With velX 4 and
		// factorBounce 0.5 the new SpeedX is -2.
		if(ObjCharacterController.controller.collisionFlags ==  CollisionFlags.CollidedSides)  
		{
			ObjCharacterController.SpeedX = velX * -1 * factorBounce;
			ObjCharacterController.isGroudedVolante = false;
			audioBound = true;
			
			_colisionLateral = true;
		}
		else
		{
			_colisionLateral = false;
		}
		
		
		// Both this exact check and the bitwise one below compute from the velY argument rather
		// than the current SpeedY. When both fire, the result is the same single bounce, for
		// example velY -4 giving 2 with factor 0.5.
		if(ObjCharacterController.controller.collisionFlags ==  CollisionFlags.CollidedBelow) 
		{
			ObjCharacterController.SpeedY = velY * -1 * factorBounce;
			ObjCharacterController.isGroudedVolante = true;
			audioBound = true;
		}
		
		if(ObjCharacterController.controller.collisionFlags ==  CollisionFlags.CollidedAbove && ! pressDirDw) 
		{
			ObjCharacterController.SpeedY = velY * -1 * factorBounce;
			ObjCharacterController.isGroudedVolante = false;
			audioBound = true;
		}
		
		if((ObjCharacterController.controller.collisionFlags & CollisionFlags.CollidedBelow) != 0)
		{
			ObjCharacterController.SpeedY = velY * -1 * factorBounce;
			ObjCharacterController.isGroudedVolante = true;
			audioBound = true;
		}
		
		// Ceiling bounces are skipped while down is the last manual input, so pushing down along a
		// ceiling does not bounce.
		if((ObjCharacterController.controller.collisionFlags & CollisionFlags.CollidedAbove) != 0  && ! pressDirDw) 
		{
			ObjCharacterController.SpeedY = velY * -1 * factorBounce;
			ObjCharacterController.isGroudedVolante = false;
			audioBound = true;
		}
		
		if(ObjCharacterController.controller.collisionFlags == CollisionFlags.None) 
		{
			ObjCharacterController.isGroudedVolante = false;
		}
		
		
		// The sound plays at most once per step, however many bounce branches fired.
		if(audioBound && ObjCharacterController.audios != null && ObjCharacterController.audiosActive)
		{
			ObjCharacterController.audios.playSound(ObjCharacterController.audios._audioCollisionCabezita.nameAudio, true);
		}
	}

	private void rotationCabezita(float SpeedX, float SpeedMaxX, float direction)
	{
		// Tilt is the fraction of max speed times the maximum tilt angle. SpeedX 5 with max 10 and
		// rotationVelocityMaxValue 30 gives 15 degrees. Every caller here passes acc and 1.
		rotation.z =  SpeedX /  SpeedMaxX * (rotationVelocityMaxValue * direction);
	}
	
	
	
	public void endReactionCabezita(float vel = 0)
	{
	}
	
	/// <summary>
	/// Runs a four-phase drift using the automatic Y speed limit. First it pushes away from the
	/// last manual direction for timeMoveAutomaticVolante seconds. Then it releases Y until
	/// velocity.y reads exactly zero. Next it pushes toward that direction, or down if none is set,
	/// for the same time. Finally it releases again. Each loop exits early once a manual press
	/// clears runningAutomaticYVolante or movement is disabled. MaxSpeedY stays at the automatic
	/// value until a manual vertical press restores it.
	/// </summary>
	public IEnumerator moveAutomaticYVolante() 
	{
		float tStart = 0;
		float tEnd = timeMoveAutomaticVolante;
		
		ObjCharacterController.runningAutomaticYVolante = true;
		MaxSpeedY = MaxSpeedAutomaticY;
		while(tStart < tEnd  && ObjCharacterController.runningAutomaticYVolante && ObjCharacterController.canMoveVolante)
		{
			// Calls with false leave pressDirUp and pressDirDw alone, so the chosen direction
			// stays fixed for the whole drift.
			if(pressDirUp && ! pressDirDw)
			{
				joystickDirDwVolante(false);
			}
			else if(! pressDirUp && pressDirDw)
			{
				joystickDirUpVolante(false);
			}
			
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}
		
		
		joystickDirNullVolante( false, true);
		
		while(ObjCharacterController.velocity.y != 0f && ObjCharacterController.runningAutomaticYVolante && ObjCharacterController.canMoveVolante)
		{
			yield return new WaitForFixedUpdate ();
		}
		tStart = 0;
		tEnd = timeMoveAutomaticVolante;
		while(tStart < tEnd  && ObjCharacterController.runningAutomaticYVolante && ObjCharacterController.canMoveVolante)
		{
			
			if(pressDirUp && ! pressDirDw)
			{
				joystickDirUpVolante(false);
			}
			else if(! pressDirUp && pressDirDw)
			{
				joystickDirDwVolante(false);
			}
			else
			{
				joystickDirDwVolante(false);
			}
			
			
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}
		
		joystickDirNullVolante( false, true);
		
		while(ObjCharacterController.velocity.y != 0f && ObjCharacterController.runningAutomaticYVolante && ObjCharacterController.canMoveVolante)
		{
			yield return new WaitForFixedUpdate ();
		}
		
		ObjCharacterController.runningAutomaticYVolante = false;
	}
	
	
	
	
	/// <summary>
	/// With cancelAutomatic true, a manual press switches back to the controlled Y limit, stops the
	/// drift and records up as the last input. Each step moves SpeedY by accY times fixedDeltaTime
	/// times the chosen rate, for example 10 × 0.02 × 1 = 0.2. Only the release path clamps SpeedY.
	/// </summary>
	private void joystickDirUpVolante(bool cancelAutomatic = false)
	{
		if(cancelAutomatic)
		{
			MaxSpeedY = MaxSpeedControlledY;
			accY = MaxSpeedY;
			ObjCharacterController.runningAutomaticYVolante = false;
			pressDirUp = true;
			pressDirDw = false;
		}		
		
		// If the last Y direction was down or SpeedY is positive, the deceleration rate is used;
		// otherwise the acceleration rate is.
		if(ObjCharacterController.directionY == -1 || ObjCharacterController.SpeedY > 0) 
		{
			ObjCharacterController.SpeedY = ObjCharacterController.SpeedY - accY * Time.fixedDeltaTime * DecelerationNormal;
			ObjCharacterController.accActiveY = false;
			ObjCharacterController.decActiveY = true;
			
		}
		else 
		{
			ObjCharacterController.SpeedY = ObjCharacterController.SpeedY - accY * Time.fixedDeltaTime * AccelerationNormal;
			ObjCharacterController.accActiveY = true;
			ObjCharacterController.decActiveY = false;
		}
		
		
		
		ObjCharacterController.directionY = 1;
	}
	
	private void joystickDirDwVolante(bool cancelAutomatic = false)
	{
		if(cancelAutomatic)
		{
			MaxSpeedY = MaxSpeedControlledY;
			accY = MaxSpeedY;
			ObjCharacterController.runningAutomaticYVolante = false;
			pressDirUp = false;
			pressDirDw = true;
		}
		
		if(ObjCharacterController.directionY == 1 || ObjCharacterController.SpeedY > 0) 
		{
			ObjCharacterController.SpeedY = ObjCharacterController.SpeedY + accY * Time.fixedDeltaTime * DecelerationNormal;
			ObjCharacterController.accActiveY = false;
			ObjCharacterController.decActiveY = true;
		}
		
		else 
		{
			ObjCharacterController.SpeedY = ObjCharacterController.SpeedY + accY * Time.fixedDeltaTime * AccelerationNormal;
			ObjCharacterController.accActiveY = true;
			ObjCharacterController.decActiveY = false;
		} 
		
		ObjCharacterController.directionY = -1;
	}
	
	/// <summary>
	/// Turns the inner yaw back to 0. Duration scales with how far it has to go: from 120 it takes
	/// 1 second, from 60 it takes 0.5. Setting angleToTranslate before the first yield means later
	/// steering steps do not start it again.
	/// </summary>
	private IEnumerator RotateContRight(object[] parms)
	{
		float tStart = 0;
		float tEnd = 1;
		float valStart = rotationIn.y;
		float valChange = 0;
		angleToTranslate = valChange;
		
		tEnd = (rotationIn.y / 120) * tEnd;
		
		// If the yaw is already at 0, the duration is used up at once and the loop never runs.
		if(valChange == rotationIn.y)
		{
			tStart = tEnd;
		}
		
		runningRight = true;
		
		while(tStart < tEnd && !cancelRotateRight  && ObjCharacterController.canMoveVolante)
		{
			tStart += Time.fixedDeltaTime;
			// Each step passes the elapsed time, start value, total change and duration to the
			// controller's linearTween. The loop exits early when cancelled by the opposite input
			// or when movement is disabled.
			rotationIn.y = ObjCharacterController.easeTypes.linearTween (tStart, valStart, valChange - valStart, tEnd);
			yield return new WaitForFixedUpdate ();
		}
		
		cancelRotateRight = false;
		runningRight = false;
	}
	
	private IEnumerator RotateContLeft(object[] parms)
	{
		float tStart = 0;
		float tEnd = 1;
		float valStart = rotationIn.y;
		float valChange = 120;
		angleToTranslate = valChange;
		
		// Duration is the remaining share of the 120-degree turn; from 30 degrees it is (120 - 30)
		// / 120 = 0.75 seconds.
		float _time = ((120 - Mathf.Abs(rotationIn.y)) / 120) * tEnd;
		
		tEnd =_time;
		
		if(valChange == rotationIn.y)
		{
			tStart = tEnd;
		}
		
		runningLeft = true;
		
		while(tStart < tEnd && !cancelRotateLeft  && ObjCharacterController.canMoveVolante)
		{
			tStart += Time.fixedDeltaTime;
			rotationIn.y = ObjCharacterController.easeTypes.linearTween (tStart, valStart, valChange - valStart, tEnd);
			yield return new WaitForFixedUpdate ();
		}
		
		cancelRotateLeft = false;
		runningLeft = false;
		
	}
	
	private void joystickDirLeftVolante() 
	{	
		// Left input raises SpeedX. If SpeedX is still negative (moving the other way), the
		// deceleration rate is used; otherwise the acceleration rate is. Tilt is updated in both
		// cases.
		if(ObjCharacterController.SpeedX < 0)
		{
			ObjCharacterController.SpeedX = ObjCharacterController.SpeedX + acc * Time.fixedDeltaTime * DecelerationNormal;
			ObjCharacterController.accActive = false;
			ObjCharacterController.decActive = true;
			rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
			dirDesaceleracion = 1;
		}
		else 
		{
			flipHalf = false;
			ObjCharacterController.SpeedX = ObjCharacterController.SpeedX + acc * Time.fixedDeltaTime * AccelerationNormal;
			ObjCharacterController.accActive = true;
			ObjCharacterController.decActive = false;
			rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
			dirDesaceleracion = -1;
		
		}
		
		ObjCharacterController.direction = -1;
		ObjCharacterController.directionRandy = -1;
		
		
		
		// A turn to the right that is still running is flagged to stop on its next step, so the
		// left turn below does not compete with it.
		if(runningRight)
		{
			cancelRotateRight = true;
		}
		else
		{
			cancelRotateRight = false;
		}
		
		
		// A new turn to the left starts only if one is not already targeting 120. RotateContLeft
		// sets that target on its first run.
		if(angleToTranslate != 120)
		{
			object[] parms = new object[] {120};
			StartCoroutine ("RotateContLeft", parms);
		}
	}
	
	private void joystickDirRightVolante() 
	{	
		// Right input lowers SpeedX, mirroring the left helper: a positive SpeedX means the body
		// is still moving left in this sign convention, so it decelerates first.
		if(ObjCharacterController.SpeedX > 0) 
		{
			ObjCharacterController.SpeedX = ObjCharacterController.SpeedX - acc * Time.fixedDeltaTime * DecelerationNormal;
			ObjCharacterController.accActive = false;
			ObjCharacterController.decActive = true;
			rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
			dirDesaceleracion = -1;
		}
		
		else 
		{
			flipHalf = false;
			ObjCharacterController.accActive = true;
			ObjCharacterController.decActive = false;
			ObjCharacterController.SpeedX = ObjCharacterController.SpeedX - acc * Time.fixedDeltaTime * AccelerationNormal;
			rotationCabezita(ObjCharacterController.SpeedX, acc, 1); 
			dirDesaceleracion = 1;
		}
		
		ObjCharacterController.direction = 1;
		ObjCharacterController.directionRandy = 1;
		
		if(runningLeft)
		{
			cancelRotateLeft = true;
		}
		
		else
		{
			cancelRotateLeft = false;
		}
		
		if(angleToTranslate != 0)
		{
			object[] parms = new object[] {0};
			StartCoroutine ("RotateContRight", parms);
		}
	}
	
	/// <summary>
	/// On a hit, vertical speed and velocity are zeroed and both axes get one release step. That
	/// step does nothing if a reaction or grab is active.
	/// </summary>
	public void cancelByGolpe()
	{
		ObjCharacterController.SpeedY = 0;
		ObjCharacterController.velocity.y = 0;
		ObjCharacterController.accActive = false;
		ObjCharacterController.decActive = true;
		joystickDirNullVolante (true, true);
	}
	
	private void joystickDirNullVolante(bool nullX, bool nullY) 
	{	
		
		// While a reaction or grab is active, speeds are left entirely to other code.
		if(ObjCharacterController.reactionActive || ObjCharacterController.inGrabOfChango)
		{	
			return;
		}
		
		if(nullX)
		{
			if(ObjCharacterController.SpeedX > 0)
			{
				ObjCharacterController.SpeedX = ObjCharacterController.SpeedX - MaxSpeedX * DecelerationRelease * Time.fixedDeltaTime;
				// The clamp stops the decay at zero instead of overshooting. With SpeedX 0.1,
				// MaxSpeedX 10, DecelerationRelease 1 and dt 0.02, 0.1 - 0.2 gives -0.1, which is
				// clamped to 0. A positive value never reaches the negative branch in the same
				// call.
				ObjCharacterController.SpeedX = Mathf.Clamp(ObjCharacterController.SpeedX, 0, MaxSpeedX);
				rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
				ObjCharacterController.accActive = false;
				ObjCharacterController.decActive = true;
			}
			
			if(ObjCharacterController.SpeedX < 0) 
			{
				ObjCharacterController.SpeedX = ObjCharacterController.SpeedX + MaxSpeedX * DecelerationRelease * Time.fixedDeltaTime;
				ObjCharacterController.SpeedX = Mathf.Clamp(ObjCharacterController.SpeedX, -MaxSpeedX, 0);
				rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
				ObjCharacterController.accActive = false;
				ObjCharacterController.decActive = true;
			}
		}
		
		// Y decays at a rate based on MaxSpeedY, which is either the controlled or the automatic
		// limit depending on who last set it.
		if(nullY)
		{
			if(ObjCharacterController.SpeedY > 0)
			{
				ObjCharacterController.SpeedY = ObjCharacterController.SpeedY - MaxSpeedY * DecelerationRelease * Time.fixedDeltaTime;
				ObjCharacterController.SpeedY = Mathf.Clamp(ObjCharacterController.SpeedY, 0f, MaxSpeedY);
				ObjCharacterController.accActiveY = false;
				ObjCharacterController.decActiveY = true;
			}
			
			if(ObjCharacterController.SpeedY < 0) 
			{
				ObjCharacterController.SpeedY = ObjCharacterController.SpeedY + MaxSpeedY * DecelerationRelease * Time.fixedDeltaTime;
				ObjCharacterController.SpeedY = Mathf.Clamp(ObjCharacterController.SpeedY, -MaxSpeedY, 0f);
				ObjCharacterController.accActiveY = false;
				ObjCharacterController.decActiveY = true;
			}
		}
	}
	
}
